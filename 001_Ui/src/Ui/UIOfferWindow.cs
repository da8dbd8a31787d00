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

		public void OnOfferPopupShow()
		{
			offerPopup.SetActive(true);
		}
	}
}
