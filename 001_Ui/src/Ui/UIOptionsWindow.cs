using System;
using UnityEngine;

namespace Ui
{
	/// <summary>
	/// Options window: new game, close, and the social button's logged-in state.
	/// </summary>
	public class UIOptionsWindow : UIBaseWindow
	{
		[SerializeField]
		private UILabel facebookButtonLabel;

		public Action OnOutsideNewGameClick;

		public Action OnOutsideCloseClick;

		public void ChangeFacebookButton(bool loggedIn)
		{
			facebookButtonLabel.text = loggedIn ? "Logout" : "Login";
		}

		public void ButtonNewGameOnClick()
		{
			if (OnOutsideNewGameClick != null)
			{
				OnOutsideNewGameClick();
			}
		}

		public void ButtonCloseOnClick()
		{
			if (OnOutsideCloseClick != null)
			{
				OnOutsideCloseClick();
			}
		}
	}
}
