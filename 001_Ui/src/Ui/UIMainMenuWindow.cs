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

		public override void Initialize()
		{
			DisableInteraction();

			Panel.alpha = 0f;

			Deactivate();
		}

		public override void Show()
		{
			Activate();
			Panel.alpha = 1f;

			EnableInteraction();
		}

		public override void Close()
		{
			DisableInteraction();

			Panel.alpha = 0f;

			Deactivate();
		}

		public void DisableContinueButton()
		{
			this.buttonContinue.isEnabled = false;
		}

		public void DisableNewGameButton()
		{
			this.buttonNewGame.isEnabled = false;
		}

		public void SetVersion(string version, bool isBeta, string date)
		{
			this.versionLabel.text = version + (isBeta ? " beta " : " ") + date;
		}

		public void ChangeFacebookButton(bool loggedIn)
		{
			this.facebookButtonLabel.text = loggedIn ? "Logout" : "Login";
		}

		public void ShowCutscenes()
		{
			this.cutscenesContainer.SetActive(true);
		}

		public void CloseFbLikeButton()
		{
			this.fbLikeButton.SetActive(false);
		}

		public void ShowFacebookSignInWindow()
		{
			this.facebookSignInWindow.SetActive(true);
		}

		public void CloseFacebookSignInWindow()
		{
			this.facebookSignInWindow.SetActive(false);
		}

		public void ShowExitDialogWindow()
		{
			this.exitDialogWindow.SetActive(true);
		}

		public void CloseExitDialogWindow()
		{
			this.exitDialogWindow.SetActive(false);
		}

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
