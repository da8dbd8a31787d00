using UnityEngine;

namespace Ui
{
	/// <summary>
	/// Limited-time offer window; OnOfferPopupShow turns its pop-up on.
	/// </summary>
	public class UIOfferWindow : UIBaseWindow
	{
		[SerializeField]
		private GameObject offerPopup;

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

		public void OnOfferPopupShow()
		{
			offerPopup.SetActive(true);
		}
	}
}
