/*
 * Drives one overlay with five toggled parts and a sliding push notification. Each Show method
 * fills its labels and activates its container, each Close deactivates it, and each button handler
 * raises its public Action only when a listener is set. The push notification is timed by a
 * coroutine that shows it, waits simplePushNotificationTime seconds of real time, closes it and
 * raises OnSimplePushNotificationEnd. Forfeit text is built from the item list and a parallel
 * price array.
 */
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

		/// <summary>
		/// Seconds the push notification stays visible, counted in real time, so pausing does not
		/// stretch it.
		/// </summary>
		[SerializeField]
		private float simplePushNotificationTime = 2f;

		[SerializeField]
		private GameObject rateContainer;

		/// <summary>
		/// Receives true from the forfeit yes button and false from the no button.
		/// </summary>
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
			forfeitContainer.SetActive(false);
			centerContainer.SetActive(false);
			customContainer.SetActive(false);
			topContainer.SetActive(false);
			simplePushNotification.Close();
			rateContainer.SetActive(false);
		}

		/// <summary>
		/// One line per item, "id xQuantity : price", prices in the order of data.items.
		/// </summary>
		public void ShowForfeitPopUp(ForfeitManager.ForfeitDataStruct data, int[] prices)
		{
			string text = string.Empty;
			// prices is indexed in step with data.items, so it needs at least as many entries as
			// there are items.
			for (int i = 0; i < data.items.Count; i++)
			{
				ItemData itemData = data.items[i].ItemData;
				// Stackable items show the merged count stored under their id in itemsDictionary;
				// other items show their own Quantity. Example: a stackable Coin with dictionary
				// entry 10 and prices[0] of 2 gives the line "Coin x10 : 2".
				int quantity = itemData.Stackable ? data.itemsDictionary[itemData.Id] : itemData.Quantity;
				text += itemData.Id + " x" + quantity + " : " + prices[i] + "\n";
			}
			// Drops the final newline so the label ends on its last item; an empty item list
			// leaves empty text.
			forfeitItemsLabel.text = text.TrimEnd('\n');
			forfeitContainer.SetActive(true);
		}

		public void CloseForfeitPopUp()
		{
			forfeitContainer.SetActive(false);
		}

		public void ShowCenterNotification(string text, bool haveTitle, string titleText)
		{
			centerTextLabel.text = text;
			centerTitleLabel.text = titleText;
			// The title text is set either way; haveTitle only decides whether the title is
			// visible.
			centerTitleLabel.gameObject.SetActive(haveTitle);
			centerContainer.SetActive(true);
		}

		public void CloseCenterNotification()
		{
			centerContainer.SetActive(false);
		}

		public void ShowCustomNotification(string text, bool haveTitle, string titleText, UITexture customNotificationResourceImage)
		{
			customTextLabel.text = text;
			customTitleLabel.text = titleText;
			customTitleLabel.gameObject.SetActive(haveTitle);
			// Only the texture is taken from the passed widget; the passed widget itself is not
			// placed in the window.
			customImage.mainTexture = customNotificationResourceImage.mainTexture;
			customContainer.SetActive(true);
		}

		public void CloseCustomNotification()
		{
			customContainer.SetActive(false);
		}

		public void ShowTopNotification(string text)
		{
			topTextLabel.text = text;
			topContainer.SetActive(true);
		}

		public void CloseTopNotification()
		{
			topContainer.SetActive(false);
		}

		public void ShowSimplePushNotification(string text, UISimplePushNotification.SimpleNotificationStartPosition sideOffView)
		{
			// Each call starts its own coroutine and none is stopped, so when calls overlap, each
			// one closes the notification and raises the end callback when its own timer runs out.
			StartCoroutine(SimplePushNotificationCoroutine(text, sideOffView));
		}

		private IEnumerator SimplePushNotificationCoroutine(string text, UISimplePushNotification.SimpleNotificationStartPosition sideOffView)
		{
			simplePushNotification.Show(text, sideOffView);
			yield return new BushidoWaitForRealTimeSeconds(simplePushNotificationTime);
			simplePushNotification.Close();

			// Raised after Close, once for each ShowSimplePushNotification call.
			if (OnSimplePushNotificationEnd != null)
			{
				OnSimplePushNotificationEnd();
			}
		}

		public void ShowRateNotification()
		{
			rateContainer.SetActive(true);
		}

		public void CloseRateNotification()
		{
			rateContainer.SetActive(false);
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
