/*
 * Runs the main menu scene. On Start, when a UI manager exists, it checks the saved state data,
 * shows the main menu window, wires the window's buttons to the handlers here, and asks DeltaDNA
 * to upload queued events if the analytics bridge works. The options window, the first-run
 * Facebook sign-in prompt and the exit dialog all follow the same pattern: opening one registers
 * an Android back-button callback and subscribes to the window's events, and closing it undoes
 * both. The scene-changing handlers clear their button callbacks first, then delete or keep the
 * saved state and move to another scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


using Ui;

using DeltaDNA;

using Facebook.Unity;

public class MenuSceneManager : MonoBehaviour {

    private UIMainMenuWindow uiMainMenuWindow;
    private UIOptionsWindow uiOptionsWindow;

    /// <summary>
    /// PlayerPrefs key for the first-run Facebook prompt: a missing key reads as 1, meaning not yet
    /// dealt with, and every way out of the prompt writes 0.
    /// </summary>
    private static readonly string PF_KEY_FIRST_RUN = "DDSDK_FIRST_RUN";



    /// <summary>
    /// When UIManager.Instance is null, neither the menu nor the DeltaDNA upload happens.
    /// </summary>
    private void Start() {
        if(UIManager.Instance != null) {
            ShowMainMenuWindow();

            if(DeltaDnaBridge.Instance.IsAnalyticsBridgeWorking) {
                DDNA.Instance.Upload();
            }
        }
    }

    private void ShowMainMenuWindow() {
        if(PersistenceManager.Instance.LoadedStateDataVersion < 1) {
            // STATE_DATA STORED WITH THE OLD SYSTEM WHERE KEEPING THE REFERENCES
            // IS NOT NEEDED, SO WE NEED TO RELOAD IT LOSING THE OLD DATA BUT
            // PREVENTING IT TO FAIL WHEN LOADING
            PersistenceManager.DeleteStateData();

            // Reloading right after the delete means IsDefaultStateData below sees freshly loaded
            // data rather than the old-format state.
            PersistenceManager.Instance.LoadStateData();
        }

        // WE REGISTER THE ANDROID BACK BUTTON CALLBACK //
        UIManager.Instance.RegisterOnBackButtonCallback(OnBackButtonClickAtMenu);

        AnalyticsManager.Instance.TrackInitialCodeFlow(7, "7) MenuSceneManager Start, showing the menu UI.");

        uiMainMenuWindow = UIManager.Instance.ShowWindow(UIEnumIdentifier.UIMainMenuWindow) as UIMainMenuWindow;

        // A default state has nothing to continue, so Continue is disabled; saved progress
        // disables New Game instead, and a new game can then only be started from the options
        // window.
        if(PersistenceManager.Instance.IsDefaultStateData()) {
            uiMainMenuWindow.DisableContinueButton();
        } else {
            uiMainMenuWindow.DisableNewGameButton();
        }

        uiMainMenuWindow.SetVersion(VersionController.Instance.BundleVersion, VersionController.Instance.BundleIdentifierIsBeta(), VersionController.Instance.Date);

        uiMainMenuWindow.ChangeFacebookButton(FacebookIntegrationManager.Instance.IsLoggedIn());

        // These are assignments, not +=, so each replaces any earlier handler; DisableButtons
        // later sets the first four back to null.
        uiMainMenuWindow.OnOutsideButtonContinueClick = ContinueGame;
        uiMainMenuWindow.OnOutsideButtonNewGameClick = CreateNewGame;
        uiMainMenuWindow.OnOutsideButtonGodNewGameClick = GodNewGame;
        uiMainMenuWindow.OnOutsideButtonArenaClick = Arena;
        uiMainMenuWindow.OnOutsideButtonCutscenesClick = OnCutscenesClick;
        uiMainMenuWindow.OnOutsideButtonOptionsClick = OnOptionsClick;
        uiMainMenuWindow.OnFacebookButtonClick = OnFacebookButtonClick;
        uiMainMenuWindow.OnFbLikeButtonClick = OnFbLikeButton;

        // FirstFacebookLogin also removes itself from OnStateDataLoadFinish; here it is called
        // directly.
        FirstFacebookLogin();

        // The key reads as 1 when missing; OnFbLikeButton writes 0, so once the page has been
        // opened the like button is closed on every later menu start.
        if(PlayerPrefs.GetInt(FacebookIntegrationManager.PfFanpageLikeDone, 1) == 0) {
            uiMainMenuWindow.CloseFbLikeButton();
        }

    }

    private void OnBackButtonClickAtMenu() {
        ShowExitDialog();
    }

    /// <summary>
    /// Reached from both the main menu and the options window; saved state is deleted only when it
    /// is not already the default, then the loading window heads for the opening cutscene.
    /// </summary>
    public void CreateNewGame() {
        // LOADING SCREEN, JUMP TO CUTSCENE LOAD SCENE SINCE WE DO NOT KEEP ANY STATE!
        AnalyticsManager.Instance.TrackInitialCodeFlow(11, "11) MenuSceneManager, new game getting started! Going to Load Cutscene.");

        DisableButtons();

        if(!PersistenceManager.Instance.IsDefaultStateData()) {
            PersistenceManager.DeleteStateData();
        }



        LoadingWindowManager.StartLoadingWindow(GameState.STATE.Cutscene_1_Opening);
    }

    /// <summary>
    /// UseGodStateData is set before the delete and reload, so LoadStateData runs with the flag on;
    /// the world map then loads directly, without the loading window.
    /// </summary>
    public void GodNewGame() {
        // SCENE/STATE LOADING
        DisableButtons();

        PersistenceManager.Instance.UseGodStateData = true;

        PersistenceManager.DeleteStateData();
        PersistenceManager.Instance.LoadStateData();

        WorldMapManager.Instance.LoadWorldMapScene();
    }

    /// <summary>
    /// Saved state is kept; the loading window targets Level_A_AkoCastle.
    /// </summary>
    public void ContinueGame() {
        // LOADING SCREEN, JUMP TO THE SCENE AND STATE STORED WHAT CAN BE AT THE WORLD MAP SCENE OR MAIN MENU SCENE
        AnalyticsManager.Instance.TrackInitialCodeFlow(21, "21) MenuSceneManager, On to continue game. About to Load World Map scene.");

        DisableButtons();

        if(AnalyticsManager.Instance != null) {
            AnalyticsManager.Instance.MenuContinueGame();
        }

        LoadingWindowManager.StartLoadingWindow(GameState.STATE.Level_A_AkoCastle);
    }

    /// <summary>
    /// Loads the scene by the enum member's name, so a scene named exactly like
    /// GameState.STATE.Ako_Dojo must exist.
    /// </summary>
    public void Arena() {
        // SCENE LOADING
        DisableButtons();

        PersistenceManager.DeleteStateData();

        SceneManager.LoadScene(GameState.STATE.Ako_Dojo.ToString());
    }

    /// <summary>
    /// Only the four scene-changing callbacks are cleared; the cutscenes, options, Facebook and
    /// like handlers stay set.
    /// </summary>
    public void DisableButtons() {
        if(uiMainMenuWindow != null) {
            uiMainMenuWindow.OnOutsideButtonContinueClick = null;
            uiMainMenuWindow.OnOutsideButtonNewGameClick = null;
            uiMainMenuWindow.OnOutsideButtonGodNewGameClick = null;
            uiMainMenuWindow.OnOutsideButtonArenaClick = null;
        }
    }

    private void OnCutscenesClick() {
        ShowCutscenes();
    }

    private void ShowCutscenes() {
        uiMainMenuWindow.ShowCutscenes();
    }

    private void OnOptionsClick() {
        ShowOptionsWindow();
    }

    /// <summary>
    /// Handlers are added with +=, so CloseOptionsWindow has to run before the window is shown
    /// again or each click fires twice.
    /// </summary>
    public void ShowOptionsWindow() {
        // WE REGISTER THE ANDROID BACK BUTTON CALLBACK //
        UIManager.Instance.RegisterOnBackButtonCallback(OnBackButtonClickAtOptions);

        uiOptionsWindow = UIManager.Instance.ShowWindow(UIEnumIdentifier.UIOptionsWindow) as UIOptionsWindow;

        uiOptionsWindow.ChangeFacebookButton(FacebookIntegrationManager.Instance.IsLoggedIn());

        uiOptionsWindow.OnOutsideNewGameClick += CreateNewGame;
        uiOptionsWindow.OnOutsideCloseClick += OnOptionsCloseButtonClick;
    }

    /// <summary>
    /// The main menu's Facebook button is refreshed at the end because the login state may have
    /// changed while options was open.
    /// </summary>
    public void CloseOptionsWindow() {
        // WE UNREGISTER THE ANDROID BACK BUTTON CALLBACK //
        UIManager.Instance.UnregisterOnBackButtonCallback(OnBackButtonClickAtOptions);

        uiOptionsWindow.OnOutsideNewGameClick -= CreateNewGame;
        uiOptionsWindow.OnOutsideCloseClick -= OnOptionsCloseButtonClick;

        UIManager.Instance.CloseWindow(UIEnumIdentifier.UIOptionsWindow);

        uiMainMenuWindow.ChangeFacebookButton(FacebookIntegrationManager.Instance.IsLoggedIn());
    }

    private void OnBackButtonClickAtOptions() {
        CloseOptionsWindow();
    }

    private void OnOptionsCloseButtonClick() {
        CloseOptionsWindow();
    }

    /// <summary>
    /// The prompt shows only when the integration exists, the first-run flag is still above 0, the
    /// SDK is initialized and nobody is logged in; otherwise the flag is written as 0 so later
    /// starts skip the prompt.
    /// </summary>
    private void FirstFacebookLogin() {
        PersistenceManager.Instance.OnStateDataLoadFinish -= FirstFacebookLogin;

        if(
            FacebookIntegrationManager.Instance != null &&
            PlayerPrefs.GetInt(PF_KEY_FIRST_RUN, 1) > 0 &&
            FB.IsInitialized &&
            !FB.IsLoggedIn
        ) {
            UIManager.Instance.RegisterOnBackButtonCallback(OnBackButtonClickAtFacebookSignIn);
            uiMainMenuWindow.ShowFacebookSignInWindow();

            uiMainMenuWindow.OnOutsideFBSignInYesButtonClick += OnOutsideFbSignInYesButtonClick;
            uiMainMenuWindow.OnOutsideFBSignInNoButtonClick += OnOutsideFbSignInNoButtonClick;
        } else {
            PlayerPrefs.SetInt(PF_KEY_FIRST_RUN, 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Shared close path for the No button and the back button; it marks the first-run prompt as
    /// answered.
    /// </summary>
    private void CloseFacebookSignInWindow() {
        UIManager.Instance.UnregisterOnBackButtonCallback(OnBackButtonClickAtFacebookSignIn);
        uiMainMenuWindow.CloseFacebookSignInWindow();

        uiMainMenuWindow.OnOutsideFBSignInYesButtonClick -= OnOutsideFbSignInYesButtonClick;
        uiMainMenuWindow.OnOutsideFBSignInNoButtonClick -= OnOutsideFbSignInNoButtonClick;

        PlayerPrefs.SetInt(PF_KEY_FIRST_RUN, 0);
        PlayerPrefs.Save();
    }

    private void OnOutsideFbSignInYesButtonClick() {
        // Closes the window without CloseFacebookSignInWindow, which would mark the first run as
        // answered before the check below.
        UIManager.Instance.UnregisterOnBackButtonCallback(OnBackButtonClickAtFacebookSignIn);
        uiMainMenuWindow.CloseFacebookSignInWindow();

        uiMainMenuWindow.OnOutsideFBSignInYesButtonClick -= OnOutsideFbSignInYesButtonClick;
        uiMainMenuWindow.OnOutsideFBSignInNoButtonClick -= OnOutsideFbSignInNoButtonClick;

        // The same four conditions are checked again because the SDK state may have changed while
        // the prompt was open; if they no longer hold, the flag is only cleared.
        if(
            FacebookIntegrationManager.Instance != null &&
            PlayerPrefs.GetInt(PF_KEY_FIRST_RUN, 1) > 0 &&
            FB.IsInitialized &&
            !FB.IsLoggedIn
        ) {
            // Whichever of the two events fires, its handler removes both subscriptions and clears
            // the first-run flag.
            FacebookIntegrationManager.Instance.OnFacebookLogin += OnFirstFacebookLogin;
            FacebookIntegrationManager.Instance.OnFacebookLoginCancelled += OnFirstFacebookLoginCancelled;

            FacebookIntegrationManager.Instance.Login();
        } else {
            PlayerPrefs.SetInt(PF_KEY_FIRST_RUN, 0);
            PlayerPrefs.Save();
        }
    }

    private void OnOutsideFbSignInNoButtonClick() {
        CloseFacebookSignInWindow();
    }

    private void OnBackButtonClickAtFacebookSignIn() {
        CloseFacebookSignInWindow();
    }

    private void OnFirstFacebookLogin() {
        FacebookIntegrationManager.Instance.OnFacebookLogin -= OnFirstFacebookLogin;
        FacebookIntegrationManager.Instance.OnFacebookLoginCancelled -= OnFirstFacebookLoginCancelled;

        PlayerPrefs.SetInt(PF_KEY_FIRST_RUN, 0);
        PlayerPrefs.Save();
    }

    private void OnFirstFacebookLoginCancelled() {
        FacebookIntegrationManager.Instance.OnFacebookLogin -= OnFirstFacebookLogin;
        FacebookIntegrationManager.Instance.OnFacebookLoginCancelled -= OnFirstFacebookLoginCancelled;

        PlayerPrefs.SetInt(PF_KEY_FIRST_RUN, 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Toggles the login: when logged out it starts a login and listens for its outcome; when
    /// logged in it logs out and shows the logged-out button at once.
    /// </summary>
    private void OnFacebookButtonClick() {
        if(!FacebookIntegrationManager.Instance.IsLoggedIn()) {
            FacebookIntegrationManager.Instance.Login();

            FacebookIntegrationManager.Instance.OnFacebookLogin += OnFacebookLogin;
            FacebookIntegrationManager.Instance.OnFacebookLoginCancelled += OnFacebookLoginCancelled;
        } else {
            FacebookIntegrationManager.Instance.Logout();
            uiMainMenuWindow.ChangeFacebookButton(false);
        }
    }

    /// <summary>
    /// The button follows the integration's actual state after the login event rather than assuming
    /// success.
    /// </summary>
    private void OnFacebookLogin() {
        uiMainMenuWindow.ChangeFacebookButton(FacebookIntegrationManager.Instance.IsLoggedIn());

        FacebookIntegrationManager.Instance.OnFacebookLogin -= OnFacebookLogin;
        FacebookIntegrationManager.Instance.OnFacebookLoginCancelled -= OnFacebookLoginCancelled;
    }

    private void OnFacebookLoginCancelled() {
        FacebookIntegrationManager.Instance.OnFacebookLoginCancelled -= OnFacebookLoginCancelled;
        FacebookIntegrationManager.Instance.OnFacebookLogin -= OnFacebookLogin;
    }

    /// <summary>
    /// Writing 0 to the like key makes ShowMainMenuWindow close the button on later visits, and the
    /// call at the end closes it now.
    /// </summary>
    public void OnFbLikeButton() {
        Application.OpenURL("https://fanpage.example/game-page");

        PlayerPrefs.SetInt(FacebookIntegrationManager.PfFanpageLikeDone, 0);
        PlayerPrefs.Save();

        uiMainMenuWindow.CloseFbLikeButton();
    }

    /// <summary>
    /// Opened by the Android back button on the menu; CloseExitDialog undoes each of these steps.
    /// </summary>
    private void ShowExitDialog() {
        UIManager.Instance.RegisterOnBackButtonCallback(OnBackButtonClickAtExitDialog);
        uiMainMenuWindow.ShowExitDialogWindow();

        uiMainMenuWindow.OnOutsideExitYesButtonClick += OnExitDialogYesButton;
        uiMainMenuWindow.OnOutsideExitNoButtonClick += OnExitDialogNoButton;
    }

    private void OnBackButtonClickAtExitDialog() {
        CloseExitDialog();
    }

    private void OnExitDialogNoButton() {
        CloseExitDialog();
    }

    /// <summary>
    /// Yes quits the application without unregistering anything.
    /// </summary>
    private void OnExitDialogYesButton() {
        Application.Quit();
    }

    private void CloseExitDialog() {
        UIManager.Instance.UnregisterOnBackButtonCallback(OnBackButtonClickAtExitDialog);
        uiMainMenuWindow.CloseExitDialogWindow();

        uiMainMenuWindow.OnOutsideExitYesButtonClick -= OnExitDialogYesButton;
        uiMainMenuWindow.OnOutsideExitNoButtonClick -= OnExitDialogNoButton;
    }
}
