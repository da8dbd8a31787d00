/*
 * Runs a console loop over the game. It registers the scenes built in code, loads the menu and
 * lets the host run frames, then reads one command per line. Each known command presses the
 * matching button on whichever window exists, found with FindObjectOfType, and is followed by two
 * seconds of frames and a status print; unknown input prints the help again. The loop ends on end
 * of input, "quit" or a quit request from the game, and Status reads private widget fields through
 * Host.Get.
 */
using System;
using System.Linq;
using Ui;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game at its menu and does Unity's part: frames, and the buttons a player presses, typed as commands.
/// </summary>
public static class Program
{
    private const string Help = "commands: new, continue, god, arena, options, close, signin, like, yes, no, back, pause, resume, restart, menu, skip, coin, exit, replay, wait, status, quit";

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(GameState.STATE.Menu.ToString());
        // Lets a tenth of a second of frames run so the menu scene is set up before the first
        // status print.
        Host.Wait(0.1f);
        Console.WriteLine(Help);
        Status();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit" && !Application.QuitRequested)
        {
            if (!Command(line.Trim()))
            {
                Console.WriteLine(Help);
                continue;
            }
            Host.Wait(2f);
            Status();
        }
    }

    private static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>Presses the button that the command names, on whichever window shows it.</summary>
    public static bool Command(string command)
    {
        UIMainMenuWindow menu = Find<UIMainMenuWindow>();
        UIPauseWindow pause = Find<UIPauseWindow>();
        // Read before the switch, so "yes" and "no" answer the exit dialog when it is open and the
        // sign-in dialog otherwise.
        bool exitDialog = menu != null && ((GameObject)Host.Get(menu, "exitDialogWindow")).activeSelf;
        switch (command)
        {
            // A command shared by several windows calls every one of them that exists; the
            // null-conditional calls skip absent windows.
            case "new": menu?.ButtonNewGameOnClick(); Find<UIOptionsWindow>()?.ButtonNewGameOnClick(); break;
            case "continue": menu?.ButtonContinueOnClick(); Find<UIVictoryWindow>()?.ButtonContinueOnClick(); break;
            case "replay": Find<UIVictoryWindow>()?.ButtonReplayOnClick(); break;
            case "god": menu?.ButtonGodNewGameOnClick(); break;
            case "arena": menu?.ButtonArenaOnClick(); break;
            case "options": menu?.ButtonOptionsOnClick(); break;
            case "close": Find<UIOptionsWindow>()?.ButtonCloseOnClick(); break;
            case "signin": menu?.ButtonFacebookOnClick(); break;
            case "like": menu?.ButtonFbLikeOnClick(); break;
            // The forfeit pop-up's handler is called as well, whatever the menu did.
            case "yes": if (exitDialog) menu.ButtonExitYesOnClick(); else menu?.ButtonFBSignInYesOnClick(); Find<UINotifyWindow>()?.OnForfeitYesButtonClick(); break;
            case "no": if (exitDialog) menu.ButtonExitNoOnClick(); else menu?.ButtonFBSignInNoOnClick(); Find<UINotifyWindow>()?.OnForfeitNoButtonClick(); break;
            // Escape reaches UIManager.Update, which runs the back callback registered last.
            case "back": Host.PressKey(KeyCode.Escape); break;
            case "pause": HudManager.Instance?.OnPauseButtonClicked(); break;
            case "resume": pause?.ButtonResumeOnClick(); break;
            case "restart": pause?.ButtonRestartOnClick(); break;
            case "menu": pause?.ButtonMainMenuOnClick(); break;
            // Both commands imitate the player entering the portal's trigger, so they need a
            // GameObject tagged Player that has a Collider.
            case "skip": case "exit": Find<PortalToNextSceneComponent>()?.SendMessage("OnTriggerEnter", GameObject.FindGameObjectWithTag("Player").GetComponent<Collider>()); break;
            case "coin": PlayerController.Instance?.GetCharacterComponent().Backpack.Pack(ItemsManager.Instance.InstantiateItem("Coin")); break;
            // Nothing to press; the wait and status print after the switch still run.
            case "wait": case "status": break;
            default: return false;
        }
        return true;
    }

    /// <summary>Prints the scene, the windows and dialogs on screen, and the player.</summary>
    public static void Status()
    {
        // A window is listed only while its InteractionEnabled is true.
        string shown = string.Join(", ", UnityEngine.Object.FindObjectsOfType<UIBaseWindow>().Where(w => w.InteractionEnabled).Select(w => w.GetType().Name));
        Console.WriteLine($"[{SceneManager.GetActiveScene().name}] state {GameState.state}; windows: {shown}");
        UIMainMenuWindow menu = Find<UIMainMenuWindow>();
        if (menu != null)
        {
            var dialogs = new[] { "facebookSignInWindow", "exitDialogWindow", "cutscenesContainer" }.Where(d => ((GameObject)Host.Get(menu, d)).activeSelf);
            Console.WriteLine($"  menu: continue {(((UIButton)Host.Get(menu, "buttonContinue")).isEnabled ? "on" : "off")}, new game {(((UIButton)Host.Get(menu, "buttonNewGame")).isEnabled ? "on" : "off")}, " +
                $"{((UILabel)Host.Get(menu, "versionLabel")).text}; open: {string.Join(", ", dialogs)}");
        }
        UINotifyWindow notify = Find<UINotifyWindow>();
        // The Where runs lazily and is first evaluated at parts.Any(), which comes after the null
        // check, so Host.Get never receives a null window.
        var parts = new[] { "forfeitContainer", "centerContainer", "customContainer", "topContainer", "rateContainer" }.Where(p => ((GameObject)Host.Get(notify, p)).activeSelf);
        if (notify != null && parts.Any()) Console.WriteLine($"  notifications: {string.Join(", ", parts)}");
        if (PlayerController.Instance != null) Console.WriteLine($"  player at {PlayerController.Instance.transform.position}, time scale {Time.timeScale}");
        if (Application.QuitRequested) Console.WriteLine("  the game quits");
    }
}
