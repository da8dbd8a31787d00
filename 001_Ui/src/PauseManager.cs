/*
 * Pauses and resumes gameplay through one pause window, which opens from the HUD pause button, the
 * back button, or when the app loses focus or comes back from pause. ShowPauseWindow attaches the
 * window's button and volume callbacks, fills in mission and timed-task progress, and pauses time.
 * ClosePauseWindow resumes time and detaches the button callbacks. Master volume lives in one
 * field that is restored from loaded state data and written back when state is saved. Restart and
 * main-menu choices go through ForfeitManager: they act at once when there is nothing to forfeit,
 * and otherwise wait for the confirmation event.
 */
using Ui;
using UnityEngine;

public class PauseManager : MonoBehaviour
{
	/// <summary>
	/// Awake assigns this only while it is null, so the first PauseManager to wake keeps it unless
	/// the public setter replaces it.
	/// </summary>
	private static PauseManager instance;

	private UIPauseWindow uiPauseWindow;

	private float currentMasterVolume;

	/// <summary>
	/// Besides tracking the window, this blocks the focus and pause handlers from opening a second
	/// pause window over an open one.
	/// </summary>
	private bool isPauseWindowOpen;

	/// <summary>
	/// True only when focus loss or resume opened the window, so ClosePauseWindow knows it must
	/// remove the extra back-button callback.
	/// </summary>
	private bool isFocusOffPause;

	/// <summary>
	/// Set from outside this class; while true, losing focus or resuming does not open the pause
	/// window.
	/// </summary>
	private bool isShopWindowOpen;

	public static PauseManager Instance
	{
		get
		{
			return instance;
		}
		set
		{
			instance = value;
		}
	}

	public bool IsPauseWindowOpen
	{
		get
		{
			return isPauseWindowOpen;
		}
		set
		{
			isPauseWindowOpen = value;
		}
	}

	public bool IsShopWindowOpen
	{
		get
		{
			return isShopWindowOpen;
		}
		set
		{
			isShopWindowOpen = value;
		}
	}

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		// Because these handlers are attached in Awake, a later load restores both the stored
		// volume and AudioListener.volume.
		PersistenceManager.Instance.OnStateDataLoaded += OnStateDataLoaded;
		PersistenceManager.Instance.OnWillSaveStateData += OnWillSaveStateData;
	}

	private void Start()
	{
		// The back button toggles the window, closing it when open and opening a normal pause when
		// closed.
		UIManager.Instance.RegisterOnBackButtonCallback(OnBackButtonAtPause);
		HudManager.Instance.OnPauseButtonClick += ShowPauseWindow;
	}

	private void OnBackButtonAtPause()
	{
		if (isPauseWindowOpen)
		{
			ClosePauseWindow();
		}
		else
		{
			ShowPauseWindow(false);
		}
	}

	private void OnBackButtonAtFocusOffPause()
	{
		ClosePauseWindow();
	}

	private void OnWillSaveStateData(PersistenceStateData data)
	{
		data.CurrentMasterVolumeValue = currentMasterVolume;
	}

	private void OnStateDataLoaded(PersistenceStateData data)
	{
		currentMasterVolume = data.CurrentMasterVolumeValue;
		AudioListener.volume = currentMasterVolume;
	}


	/// <summary>
	/// focus false means the app lost focus, so the window opens in focus-off mode.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		if (!focus && !isPauseWindowOpen && !isShopWindowOpen)
		{
			ShowPauseWindow(true);
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// pauseStatus false means the app is resuming, so the window opens in focus-off mode on
		// return.
		if (!pauseStatus && !isPauseWindowOpen && !isShopWindowOpen)
		{
			ShowPauseWindow(true);
		}
	}

	/// <summary>
	/// This parameterless overload matches the HUD event, which opens a normal pause.
	/// </summary>
	private void ShowPauseWindow()
	{
		ShowPauseWindow(false);
	}

	private void ShowPauseWindow(bool isFocusOff)
	{
		// The window is kept so that ClosePauseWindow can clear the callbacks on the same
		// instance.
		uiPauseWindow = UIManager.Instance.ShowWindow(UIEnumIdentifier.UIPauseWindow) as UIPauseWindow;
		uiPauseWindow.OnOutsideButtonMainMenuClick = PauseMainMenuClickAction;
		uiPauseWindow.OnOutsideButtonRestartClick = PauseRestartClickAction;
		uiPauseWindow.OnOutsideButtonResumeClick = PauseResumeClickAction;
		uiPauseWindow.OnOutsideButtonHelpClick = PauseHelpClickAction;
		uiPauseWindow.SetCurrentMasterVolume(currentMasterVolume);
		uiPauseWindow.OnOutsideMasterVolumeChange = OnMasterVolumeChange;
		// Mission data is looked up by GameState.state, and it is shown only when statistics exist
		// for that state. Otherwise the section is hidden.
		if (StatisticsManager.Instance.HasGameStateStatistics(GameState.state))
		{
			uiPauseWindow.PopulateMissionChallengeData(StatisticsManager.Instance.BasisStatistics[GameState.state], WorldMapManager.Instance.MapPoints[GameState.state], StatisticsManager.Instance.FirstStarReached(), StatisticsManager.Instance.SecondStarReached(), StatisticsManager.Instance.ThirdStarReached());
		}
		else
		{
			uiPauseWindow.DeactivateMissionChallengesInfo();
		}
		isFocusOffPause = isFocusOff;
		// In focus-off mode a second back-button callback is registered on top of the one from
		// Start.
		if (isFocusOffPause)
		{
			UIManager.Instance.RegisterOnBackButtonCallback(OnBackButtonAtFocusOffPause);
		}

		// Display the current TimedRewardManager Task
		uiPauseWindow.UpdateTaskProgress(TimedRewardManager.Instance.CurrentTask,
			TimedRewardManager.Instance.CurrentTaskDifficulty,
			TimedRewardManager.Instance.CompletedTaskSteps);

		isPauseWindowOpen = true;
		// Time is paused only after every window field and flag is set.
		TimeScaleManager.Instance.Pause(true);
	}

	/// <summary>
	/// Slider changes take effect live and are stored, so the next save persists them.
	/// </summary>
	private void OnMasterVolumeChange(float volume)
	{
		AudioListener.volume = volume;
		currentMasterVolume = volume;
	}

	private void ClosePauseWindow()
	{
		// The callback is removed only if it was registered, and the flag is then reset.
		if (isFocusOffPause)
		{
			UIManager.Instance.UnregisterOnBackButtonCallback(OnBackButtonAtFocusOffPause);
		}
		isFocusOffPause = false;
		isPauseWindowOpen = false;
		TimeScaleManager.Instance.Pause(false);
		UIManager.Instance.CloseWindow(UIEnumIdentifier.UIPauseWindow);
		// Only the four button actions are detached. The volume callback stays until the next
		// ShowPauseWindow reassigns it.
		uiPauseWindow.OnOutsideButtonMainMenuClick = null;
		uiPauseWindow.OnOutsideButtonRestartClick = null;
		uiPauseWindow.OnOutsideButtonResumeClick = null;
		uiPauseWindow.OnOutsideButtonHelpClick = null;
	}

	private void PauseResumeClickAction()
	{
		ClosePauseWindow();
	}

	private void PauseRestartClickAction()
	{
		ForfeitManager.ForfeitDataStruct forfeitDataStruct = ForfeitManager.Instance.GenerateForfeitData();
		// isEmpty means there is nothing to forfeit, so the restart goes ahead with no
		// confirmation popup.
		if (forfeitDataStruct.isEmpty)
		{
			ClosePauseWindow();
			// Called without a target state, unlike the main-menu path, which passes
			// GameState.STATE.Menu.
			LoadingWindowManager.StartLoadingWindow();
			ForfeitManager.Instance.CloseForfeitWindow();
			if (AnalyticsManager.Instance != null)
			{
				AnalyticsManager.Instance.PlayerAbandonedLevel(AnalyticsManager.AbandonedLevelReasonEnum.Restart);
			}
		}
		else
		{
			ForfeitManager.Instance.ShowForfeitWindow(forfeitDataStruct);
			// The answer comes back later through this event. The handler is attached here and
			// detached in both response paths.
			ForfeitManager.Instance.OnForfeitPopUpResponse += OnForfeitRestartResponseRecive;
		}
	}

	/// <summary>
	/// A confirmed restart reloads the persisted state data before the loading window starts. A
	/// decline only closes the pause and forfeit windows.
	/// </summary>
	private void OnForfeitRestartResponseRecive(bool confirme)
	{
		if (confirme)
		{
			ClosePauseWindow();
			PersistenceManager.Instance.LoadStateData();
			LoadingWindowManager.StartLoadingWindow();
			ForfeitManager.Instance.CloseForfeitWindow();
			ForfeitManager.Instance.OnForfeitPopUpResponse -= OnForfeitRestartResponseRecive;
			if (AnalyticsManager.Instance != null)
			{
				AnalyticsManager.Instance.PlayerAbandonedLevel(AnalyticsManager.AbandonedLevelReasonEnum.Restart);
			}
		}
		else
		{
			ClosePauseWindow();
			ForfeitManager.Instance.CloseForfeitWindow();
			ForfeitManager.Instance.OnForfeitPopUpResponse -= OnForfeitRestartResponseRecive;
		}
	}

	private void PauseMainMenuClickAction()
	{
		ForfeitManager.ForfeitDataStruct forfeitDataStruct = ForfeitManager.Instance.GenerateForfeitData();
		if (forfeitDataStruct.isEmpty)
		{
			LoadingWindowManager.StartLoadingWindow(GameState.STATE.Menu);
			ClosePauseWindow();
			ForfeitManager.Instance.CloseForfeitWindow();
			ForfeitManager.Instance.OnForfeitPopUpResponse -= OnForfeitMainMenuResponseRecive;
			if (AnalyticsManager.Instance != null)
			{
				AnalyticsManager.Instance.PlayerAbandonedLevel(AnalyticsManager.AbandonedLevelReasonEnum.MainMenu);
			}
		}
		else
		{
			ForfeitManager.Instance.ShowForfeitWindow(forfeitDataStruct);
			ForfeitManager.Instance.OnForfeitPopUpResponse += OnForfeitMainMenuResponseRecive;
		}
	}

	/// <summary>
	/// This mirrors the restart response, except that a confirmed choice loads
	/// GameState.STATE.Menu.
	/// </summary>
	private void OnForfeitMainMenuResponseRecive(bool confirme)
	{
		if (confirme)
		{
			ClosePauseWindow();
			PersistenceManager.Instance.LoadStateData();
			LoadingWindowManager.StartLoadingWindow(GameState.STATE.Menu);
			ForfeitManager.Instance.CloseForfeitWindow();
			ForfeitManager.Instance.OnForfeitPopUpResponse -= OnForfeitMainMenuResponseRecive;
			if (AnalyticsManager.Instance != null)
			{
				AnalyticsManager.Instance.PlayerAbandonedLevel(AnalyticsManager.AbandonedLevelReasonEnum.MainMenu);
			}
		}
		else
		{
			ClosePauseWindow();
			ForfeitManager.Instance.CloseForfeitWindow();
			ForfeitManager.Instance.OnForfeitPopUpResponse -= OnForfeitMainMenuResponseRecive;
		}
	}

	private void PauseHelpClickAction()
	{
		// The help tutorial is shown first, and then ClosePauseWindow unpauses time.
		TutorialManager.Instance.ShowHelpTutorial();
		ClosePauseWindow();
	}
}
