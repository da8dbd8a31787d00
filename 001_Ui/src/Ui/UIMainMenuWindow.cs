/*
 * The main menu window forwards each button click to its matching public Action, and only when
 * that Action is set, so all menu behaviour lives with whoever assigns them. The show and close
 * helpers switch child objects on or off directly. They do not use the base Show or Close, so
 * panel alpha and InteractionEnabled stay as they are.
 */
using System;
using UnityEngine;

namespace Ui
{
	/// <summary>
	/// Main menu: game-start, cutscenes, options and social buttons, version text, the sign-in prompt and
	/// the exit dialog.
	/// </summary>
	public class UIMainMenuWindow : UIBaseWindow
	{
		[SerializeField]
		private UIButton buttonContinue;

		[SerializeField]
		private UIButton buttonNewGame;

		[SerializeField]
		private UILabel versionLabel;

		[SerializeField]
		private UILabel facebookButtonLabel;

		[SerializeField]
		private GameObject fbLikeButton;

		[SerializeField]
		private GameObject cutscenesContainer;

		[SerializeField]
		private GameObject facebookSignInWindow;

		[SerializeField]
		private GameObject exitDialogWindow;

		/// <summary>
		/// These are public fields, so assigning one with = replaces any earlier subscriber; an
		/// unset Action makes its click do nothing.
		/// </summary>
		public Action OnOutsideButtonContinueClick;
		public Action OnOutsideButtonNewGameClick;
		public Action OnOutsideButtonGodNewGameClick;
		public Action OnOutsideButtonArenaClick;
		public Action OnOutsideButtonCutscenesClick;
		public Action OnOutsideButtonOptionsClick;
		public Action OnFacebookButtonClick;
		public Action OnFbLikeButtonClick;
		public Action OnOutsideFBSignInYesButtonClick;
		public Action OnOutsideFBSignInNoButtonClick;
		public Action OnOutsideExitYesButtonClick;
		public Action OnOutsideExitNoButtonClick;

		public void DisableContinueButton()
		{
			// Disabling is one-way here; no method in this class turns the button back on.
			buttonContinue.isEnabled = false;
		}

		public void DisableNewGameButton()
		{
			buttonNewGame.isEnabled = false;
		}

		public void SetVersion(string version, bool isBeta, string date)
		{
			// SetVersion("1.0", true, "d") gives "1.0 beta d"; when isBeta is false the parts are
			// joined by a single space: "1.0 d".
			versionLabel.text = version + (isBeta ? " beta " : " ") + date;
		}

		public void ChangeFacebookButton(bool loggedIn)
		{
			// The label names the action the button will take: when the user is logged in, it
			// reads "Logout".
			facebookButtonLabel.text = loggedIn ? "Logout" : "Login";
		}

		public void ShowCutscenes()
		{
			// The cutscenes container is only ever shown here; no method hides it.
			cutscenesContainer.SetActive(true);
		}

		public void CloseFbLikeButton()
		{
			fbLikeButton.SetActive(false);
		}

		public void ShowFacebookSignInWindow()
		{
			facebookSignInWindow.SetActive(true);
		}

		public void CloseFacebookSignInWindow()
		{
			facebookSignInWindow.SetActive(false);
		}

		public void ShowExitDialogWindow()
		{
			exitDialogWindow.SetActive(true);
		}

		public void CloseExitDialogWindow()
		{
			exitDialogWindow.SetActive(false);
		}

		/// <summary>
		/// Each click handler checks its Action for null before invoking it, so an unwired click is
		/// simply ignored.
		/// </summary>
		public void ButtonContinueOnClick()
		{
			if (OnOutsideButtonContinueClick != null)
			{
				OnOutsideButtonContinueClick();
			}
		}

		public void ButtonNewGameOnClick()
		{
			if (OnOutsideButtonNewGameClick != null)
			{
				OnOutsideButtonNewGameClick();
			}
		}

		public void ButtonGodNewGameOnClick()
		{
			if (OnOutsideButtonGodNewGameClick != null)
			{
				OnOutsideButtonGodNewGameClick();
			}
		}

		public void ButtonArenaOnClick()
		{
			if (OnOutsideButtonArenaClick != null)
			{
				OnOutsideButtonArenaClick();
			}
		}

		public void ButtonCutscenesOnClick()
		{
			if (OnOutsideButtonCutscenesClick != null)
			{
				OnOutsideButtonCutscenesClick();
			}
		}

		public void ButtonOptionsOnClick()
		{
			if (OnOutsideButtonOptionsClick != null)
			{
				OnOutsideButtonOptionsClick();
			}
		}

		public void ButtonFacebookOnClick()
		{
			if (OnFacebookButtonClick != null)
			{
				OnFacebookButtonClick();
			}
		}

		public void ButtonFbLikeOnClick()
		{
			if (OnFbLikeButtonClick != null)
			{
				OnFbLikeButtonClick();
			}
		}

		/// <summary>
		/// The yes and no handlers do not close the sign-in window themselves;
		/// CloseFacebookSignInWindow has to be called to hide it.
		/// </summary>
		public void ButtonFBSignInYesOnClick()
		{
			if (OnOutsideFBSignInYesButtonClick != null)
			{
				OnOutsideFBSignInYesButtonClick();
			}
		}

		public void ButtonFBSignInNoOnClick()
		{
			if (OnOutsideFBSignInNoButtonClick != null)
			{
				OnOutsideFBSignInNoButtonClick();
			}
		}

		/// <summary>
		/// The exit dialog works the same way: it stays open until CloseExitDialogWindow is called.
		/// </summary>
		public void ButtonExitYesOnClick()
		{
			if (OnOutsideExitYesButtonClick != null)
			{
				OnOutsideExitYesButtonClick();
			}
		}

		public void ButtonExitNoOnClick()
		{
			if (OnOutsideExitNoButtonClick != null)
			{
				OnOutsideExitNoButtonClick();
			}
		}
	}
}
