using System;
using System.Collections;
using UnityEngine;

namespace Ui
{
	/// <summary>
	/// Always-on overlay for every notification kind: forfeit, centre, custom, top, push and rate.
	/// </summary>
	public class UINotifyWindow : UIBaseWindow
	{
		[SerializeField]
		private GameObject forfeitContainer;

		[SerializeField]
		private UILabel forfeitItemsLabel;

		[SerializeField]
		private GameObject centerContainer;

		[SerializeField]
		private UILabel centerTitleLabel;

		[SerializeField]
		private UILabel centerTextLabel;

		[SerializeField]
		private GameObject customContainer;

		[SerializeField]
		private UILabel customTitleLabel;

		[SerializeField]
		private UILabel customTextLabel;

		[SerializeField]
		private UITexture customImage;

		[SerializeField]
		private GameObject topContainer;

		[SerializeField]
		private UILabel topTextLabel;

		[SerializeField]
		private UISimplePushNotification simplePushNotification;

		[SerializeField]
		private float simplePushNotificationTime = 2f;

		[SerializeField]
		private GameObject rateContainer;

		public Action<bool> OnForfeitPopUpResponse;
		public Action OnCenterScrollOKButtonClick;
		public Action OnCustomScrollOKButtonClick;
		public Action OnSimplePushNotificationEnd;
		public Action OnOutsideRateYesButtonClick;
		public Action OnOutsideRateNoButtonClick;

		/// <summary>
		/// Hides every part but leaves the window on, so a Show made before this still holds.
		/// </summary>
		public override void Initialize()
		{
			this.forfeitContainer.SetActive(false);
			this.centerContainer.SetActive(false);
			this.customContainer.SetActive(false);
			this.topContainer.SetActive(false);
			this.simplePushNotification.Close();
			this.rateContainer.SetActive(false);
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

		/// <summary>
		/// One line per item, "id xQuantity : price", prices in the order of data.items.
		/// </summary>
		public void ShowForfeitPopUp(ForfeitManager.ForfeitDataStruct data, int[] prices)
		{
			string text = string.Empty;
			for (int i = 0; i < data.items.Count; i++)
			{
				ItemData itemData = data.items[i].ItemData;
				int quantity = itemData.Stackable ? data.itemsDictionary[itemData.Id] : itemData.Quantity;
				text += itemData.Id + " x" + quantity + " : " + prices[i] + "\n";
			}
			this.forfeitItemsLabel.text = text.TrimEnd('\n');
			this.forfeitContainer.SetActive(true);
		}

		public void CloseForfeitPopUp()
		{
			this.forfeitContainer.SetActive(false);
		}

		public void ShowCenterNotification(string text, bool haveTitle, string titleText)
		{
			this.centerTextLabel.text = text;
			this.centerTitleLabel.text = titleText;
			this.centerTitleLabel.gameObject.SetActive(haveTitle);
			this.centerContainer.SetActive(true);
		}

		public void CloseCenterNotification()
		{
			this.centerContainer.SetActive(false);
		}

		public void ShowCustomNotification(string text, bool haveTitle, string titleText, UITexture customNotificationResourceImage)
		{
			this.customTextLabel.text = text;
			this.customTitleLabel.text = titleText;
			this.customTitleLabel.gameObject.SetActive(haveTitle);
			this.customImage.mainTexture = customNotificationResourceImage.mainTexture;
			this.customContainer.SetActive(true);
		}

		public void CloseCustomNotification()
		{
			this.customContainer.SetActive(false);
		}

		public void ShowTopNotification(string text)
		{
			this.topTextLabel.text = text;
			this.topContainer.SetActive(true);
		}

		public void CloseTopNotification()
		{
			this.topContainer.SetActive(false);
		}

		public void ShowSimplePushNotification(string text, UISimplePushNotification.SimpleNotificationStartPosition sideOffView)
		{
			StartCoroutine(SimplePushNotificationCoroutine(text, sideOffView));
		}

		private IEnumerator SimplePushNotificationCoroutine(string text, UISimplePushNotification.SimpleNotificationStartPosition sideOffView)
		{
			this.simplePushNotification.Show(text, sideOffView);
			yield return new BushidoWaitForRealTimeSeconds(this.simplePushNotificationTime);
			this.simplePushNotification.Close();

			if (OnSimplePushNotificationEnd != null)
			{
				OnSimplePushNotificationEnd();
			}
		}

		public void ShowRateNotification()
		{
			this.rateContainer.SetActive(true);
		}

		public void CloseRateNotification()
		{
			this.rateContainer.SetActive(false);
		}

		public void OnForfeitYesButtonClick()
		{
			if (OnForfeitPopUpResponse != null)
			{
				OnForfeitPopUpResponse(true);
			}
		}

		public void OnForfeitNoButtonClick()
		{
			if (OnForfeitPopUpResponse != null)
			{
				OnForfeitPopUpResponse(false);
			}
		}

		public void OnCenterOkButtonClick()
		{
			if (OnCenterScrollOKButtonClick != null)
			{
				OnCenterScrollOKButtonClick();
			}
		}

		public void OnCustomOkButtonClick()
		{
			if (OnCustomScrollOKButtonClick != null)
			{
				OnCustomScrollOKButtonClick();
			}
		}

		public void OnRateYesButtonClick()
		{
			if (OnOutsideRateYesButtonClick != null)
			{
				OnOutsideRateYesButtonClick();
			}
		}

		public void OnRateNoButtonClick()
		{
			if (OnOutsideRateNoButtonClick != null)
			{
				OnOutsideRateNoButtonClick();
			}
		}
	}
}
