/*
 * Drives the game's real scenes with text commands sent to Program.Command and checks the active
 * scene, which windows are open and what the managers hold. Press asserts that each command was
 * accepted, then lets two seconds of host time pass so scene loads and window changes finish
 * before the next check. StartAtMenu registers the scenes and loads the menu. StartInLevel also
 * starts a new game and skips the opening cutscene, which the tests expect to end in
 * Level_A_AkoCastle. Window state is read from private fields by name through Host.Get, so
 * renaming such a field in a UI class breaks these tests.
 */
using System.Linq;
using Facebook.Unity;
using Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The level flow, the pause and the main menu, through the example's scenes as the game joins them.</summary>
public class FlowTests : TestBase
{
    /// <summary>
    /// Unity's FindObjectOfType returns null when no active object of the type exists, and several
    /// asserts rely on that to check that a window was destroyed.
    /// </summary>
    static T Find<T>() where T : Component => Object.FindObjectOfType<T>();
    /// <summary>
    /// The named field must hold a GameObject: the cast throws on any other value, and a null field
    /// throws when activeSelf is read.
    /// </summary>
    static bool Open(Component c, string field) => ((GameObject)Host.Get(c, field)).activeSelf;

    static void Press(string command)
    {
        // Press fails the test at once if the command is not recognised, rather than letting a
        // later assert fail for an unrelated reason.
        Assert.True(Program.Command(command));
        Host.Wait(2f);
    }

    static void StartAtMenu()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        // The short wait lets the menu scene start up before the first command is sent.
        Host.Wait(0.1f);
    }

    static void StartInLevel()
    {
        StartAtMenu();
        // Here "new" reaches the opening cutscene and "skip" leaves it for the first level, as the
        // next two tests confirm.
        Press("new");
        Press("skip");
    }

    [Fact]
    public void TheExampleStartsAtTheMenuAndANewGameReachesTheFirstScene()
    {
        StartAtMenu();
        Assert.True(Find<UIMainMenuWindow>().InteractionEnabled);
        Press("new");
        // Both the loaded scene and GameState.state must name the cutscene, so the scene change
        // and the state change are checked together.
        Assert.Equal("Cutscene_1_Opening", SceneManager.GetActiveScene().name);
        Assert.Equal(GameState.STATE.Cutscene_1_Opening, GameState.state);
    }

    [Fact]
    public void ThePlayerIsPlacedAtTheSavedSpawnPointOnceTheStateLoads()
    {
        StartInLevel();
        Assert.Equal("Level_A_AkoCastle", SceneManager.GetActiveScene().name);
        // Before the saved index changes, the player stands at the level's default spawn, (12, 0,
        // 4).
        Near(new Vector3(12, 0, 4), PlayerController.Instance.transform.position);
        SpawnManager.Instance.SetSpawnPositionIndex(GameState.STATE.Level_A_AkoCastle, 5);
        // The index is saved before the loading window starts, so that the load after it reads the
        // new index and not the one saved earlier.
        PersistenceManager.Instance.SaveStateData();
        LoadingWindowManager.StartLoadingWindow();
        Host.Frame();
        // One frame after the loading window starts is enough for the player to stand at the
        // position for index 5.
        Near(Vector3.zero, PlayerController.Instance.transform.position);
    }

    [Fact]
    public void ThePortalAsksTheForfeitQuestionThenCompletesTheLevelAndGoesToTheWorldMap()
    {
        StartInLevel();
        // The coin gives the forfeit question something to ask about, and the five hits feed the
        // statistics behind the victory total of 100 XP checked below.
        PlayerController.Instance.GetCharacterComponent().Backpack.Pack(ItemsManager.Instance.InstantiateItem("Coin"));
        for (int i = 0; i < 5; i++)
        {
            PlayerController.Instance.GetCharacterComponent().RegisterAttackHit();
        }
        Press("exit");
        var notify = Find<UINotifyWindow>();
        Assert.True(Open(notify, "forfeitContainer"));
        Press("no");
        // Answering no closes the question and puts the player back at (0, 0, -2), off the portal.
        Assert.False(Open(notify, "forfeitContainer"));
        Near(new Vector3(0, 0, -2), PlayerController.Instance.transform.position);
        Press("exit");
        Press("yes");
        var victory = Find<UIVictoryWindow>();
        Assert.True(victory.InteractionEnabled);
        Assert.Equal("100", ((UILabel)Host.Get(victory, "totalXpLabel")).text);
        MapPointDomain point = WorldMapManager.Instance.MapPoints[GameState.STATE.Level_A_AkoCastle];
        // After the first completion the castle point has one replay and two stars.
        Assert.Equal((1, 2), (point.Replay, point.Stars));
        var portal = Find<PortalToNextSceneComponent>();
        // SendMessage reaches the private gizmo method; Gizmos.Draws records each draw in order.
        portal.SendMessage("OnDrawGizmosSelected");
        // The red draw sits at (0, 0.2, -2), above the point the player was sent back to after
        // answering no; the green one sits above the portal's own origin.
        Assert.Equal(new[] { (new Vector3(0, 0.2f, 0), Color.green), (new Vector3(0, 0.2f, -2), Color.red) }, Gizmos.Draws.Select(d => (d.center, d.color)));
        Press("replay");
        Assert.Equal("Level_A_AkoCastle", SceneManager.GetActiveScene().name);
        // Replaying destroys the victory window, so no instance of it is left to find.
        Assert.Null(Find<UIVictoryWindow>());
        Press("exit");
        Press("continue");
        Assert.Equal("WorldMap", SceneManager.GetActiveScene().name);
        // Completing the level again after the replay raises Replay from 1 to 2.
        Assert.Equal(2, WorldMapManager.Instance.MapPoints[GameState.STATE.Level_A_AkoCastle].Replay);
    }

    [Fact]
    public void PauseOpensFromTheHudTheBackButtonAndFocusLossAndResumes()
    {
        StartInLevel();
        Press("pause");
        var pause = Find<UIPauseWindow>();
        Assert.True(pause.InteractionEnabled);
        // Pausing stops game time and switches touch movement off together.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(InputManager.Instance.TouchForMovementOn);
        Press("resume");
        Assert.False(pause.InteractionEnabled);
        Assert.Equal(1f, Time.timeScale);
        // With the game running, the back button opens the pause window, and a second press closes
        // it.
        Press("back");
        Assert.True(pause.InteractionEnabled);
        Press("back");
        Assert.False(pause.InteractionEnabled);
        Host.Focus(false);
        Assert.True(pause.InteractionEnabled);
        // A second focus loss while already paused does not add a second pause: one back press is
        // enough to close the window and restore a time scale of 1.
        Host.Focus(false);
        Press("back");
        Assert.False(pause.InteractionEnabled);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseSavesTheVolumeShowsHelpAndRestartsOrLeavesWithTheForfeitQuestion()
    {
        StartInLevel();
        Press("pause");
        var pause = Find<UIPauseWindow>();
        ((UISlider)Host.Get(pause, "masterVolumeSlider")).value = 0.3f;
        // Setting the slider's value does not apply the volume by itself; the change handler is
        // called so the new volume is applied before it is saved.
        pause.OnMasterVolumeSliderChange();
        PersistenceManager.Instance.SaveStateData();
        pause.ButtonHelpOnClick();
        Assert.True(Open(Find<TutorialManager>(), "helpTutorial"));
        // Opening help from the pause window resumes game time.
        Assert.Equal(1f, Time.timeScale);
        PlayerController.Instance.GetCharacterComponent().Backpack.Pack(ItemsManager.Instance.InstantiateItem("Coin"));
        Press("pause");
        Press("restart");
        Assert.True(Open(Find<UINotifyWindow>(), "forfeitContainer"));
        // Program.Command is used here instead of Press so the next assert runs before the
        // two-second wait, showing that the forfeit callback is cleared as soon as the answer is
        // given.
        Program.Command("yes");
        Assert.Null(ForfeitManager.Instance.OnForfeitPopUpResponse);
        Host.Wait(2f);
        Assert.Equal("Level_A_AkoCastle", SceneManager.GetActiveScene().name);
        // The volume saved earlier survives the restart, and the coin packed before it is gone.
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Empty(PlayerController.Instance.GetCharacterComponent().Backpack.Items);
        Press("pause");
        Program.Command("menu");
        // The abandon event is queued as soon as the command runs, before the menu scene has
        // loaded.
        Assert.Contains(DeltaDNA.DDNA.Instance.QueuedEvents, e => e.name == "playerAbandonedLevel");
        Host.Wait(2f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuPromptsSignInOnceAndTheBackButtonClosesTheOpenDialog()
    {
        StartAtMenu();
        var menu = Find<UIMainMenuWindow>();
        // On a first menu visit the sign-in prompt is open.
        Assert.True(Open(menu, "facebookSignInWindow"));
        Press("back");
        Assert.False(Open(menu, "facebookSignInWindow"));
        Press("options");
        Assert.True(Find<UIOptionsWindow>().InteractionEnabled);
        Press("back");
        // Back destroys the options window rather than hiding it, so no instance is left to find.
        Assert.Null(Find<UIOptionsWindow>());
        // With no dialog open, back opens the exit question; answering yes asks the application to
        // quit.
        Press("back");
        Assert.True(Open(menu, "exitDialogWindow"));
        Press("no");
        Assert.False(Open(menu, "exitDialogWindow"));
        Press("back");
        Press("yes");
        Assert.True(Application.QuitRequested);

        SceneManager.LoadScene("Menu");
        Host.Wait(0.1f);
        // Loading the menu again does not show the sign-in prompt a second time.
        Assert.False(Open(Find<UIMainMenuWindow>(), "facebookSignInWindow"));
    }

    [Fact]
    public void MenuSignInLikeCutscenesAndContinueAfterASave()
    {
        StartAtMenu();
        // "no" dismisses the sign-in prompt so the other buttons can be used.
        Press("no");
        var menu = Find<UIMainMenuWindow>();
        // The next Facebook login is made to succeed, so the sign-in button logs in and its label
        // changes to Logout.
        FB.AnswerNextLogin(true);
        Press("signin");
        Assert.True(FacebookIntegrationManager.Instance.IsLoggedIn());
        Assert.Equal("Logout", ((UILabel)Host.Get(menu, "facebookButtonLabel")).text);
        Press("like");
        // Like opens exactly one URL and then hides its own button.
        Assert.Single(Application.OpenedUrls);
        Assert.False(Open(menu, "fbLikeButton"));
        menu.ButtonCutscenesOnClick();
        Assert.True(Open(menu, "cutscenesContainer"));
        // Continue stays disabled until a game has been saved.
        Assert.False(((UIButton)Host.Get(menu, "buttonContinue")).isEnabled);

        Press("new");
        Press("skip");
        Press("pause");
        Press("menu");
        menu = Find<UIMainMenuWindow>();
        // After a game has been played, the new game button is disabled, the like button stays
        // hidden and continue returns to the level.
        Assert.False(((UIButton)Host.Get(menu, "buttonNewGame")).isEnabled);
        Assert.False(Open(menu, "fbLikeButton"));
        Press("continue");
        Assert.Equal("Level_A_AkoCastle", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NewGameGodNewGameAndArenaEachStartFromTheirOwnState()
    {
        StartInLevel();
        Press("exit");
        Press("continue");
        SceneManager.LoadScene("Menu");
        Host.Wait(0.1f);
        // Even after the castle has been completed, a new game started with the options window
        // open resets the data to its defaults, castle replays included.
        Press("options");
        Press("new");
        Assert.Equal("Cutscene_1_Opening", SceneManager.GetActiveScene().name);
        Assert.True(PersistenceManager.Instance.IsDefaultStateData());
        Assert.Equal(0, WorldMapManager.Instance.MapPoints[GameState.STATE.Level_A_AkoCastle].Replay);

        SceneManager.LoadScene("Menu");
        Host.Wait(0.1f);
        Press("god");
        Assert.Equal("WorldMap", SceneManager.GetActiveScene().name);
        // A god new game skips to the world map with data that is not the default.
        Assert.False(PersistenceManager.Instance.IsDefaultStateData());
        SpawnManager.Instance.SetSpawnPositionIndex(GameState.STATE.Level_A_AkoCastle, 1);
        PersistenceManager.Instance.SaveStateData();
        SceneManager.LoadScene("Menu");
        Host.Wait(0.1f);
        Press("god");
        // A second god new game resets the spawn index that was saved as 1 back to 0, so god data
        // does not keep progress saved since.
        Assert.Equal(0, SpawnManager.Instance.GetSpawnPositionIndex(GameState.STATE.Level_A_AkoCastle));
        SceneManager.LoadScene("Menu");
        Host.Wait(0.1f);
        Press("options");
        Press("new");
        Press("skip");
        // A plain new game started after god games begins with no money.
        Assert.Equal(0, PlayerComponent.Instance.GetMon());

        SceneManager.LoadScene("Menu");
        Host.Wait(0.1f);
        Press("arena");
        // The arena command loads the dojo scene straight from the menu.
        Assert.Equal("Ako_Dojo", SceneManager.GetActiveScene().name);
    }
}
