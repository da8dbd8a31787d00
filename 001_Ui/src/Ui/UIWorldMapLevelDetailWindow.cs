/*
 * Detail dialog for a world-map level. It shows a title, subtitle and description, plus an
 * optional block with challenge rating, player level and XP adjustment, and it forwards Fast
 * Travel and Cancel clicks to callbacks while interaction is enabled. Initialize and Close both
 * hide the XP block, so it appears only if SetXpAjustment is called after the window was last
 * reset.
 */
using System;
using UnityEngine;

namespace Ui
{
	public class UIWorldMapLevelDetailWindow : UIBaseWindow
	{
		[Header("References:")]

		[SerializeField]
		private UILabel labelTitle;

		[SerializeField]
		private UILabel labelSubTitle;

		[SerializeField]
		private UILabel labelDescription;

		[SerializeField]
		private UIButton buttonFastTravel;

		[SerializeField]
		private UIButton buttonCancel;

		[SerializeField]
		private GameObject xpAjustmentContainer;

		[SerializeField]
		private UILabel xpAjustmentLabel;

		[SerializeField]
		private UILabel playerLevelLabel;

		[SerializeField]
		private UILabel challengeRatingLabel;

		private Collider buttonFastTravelCollider;
		private Collider buttonCancelCollider;

		public Action OnOutsideButtonTravelClick;
		public Action OnOutsideButtonFastTravelClick;
		public Action OnOutsideButtonCancelClick;

		/// <summary>
		/// Colliders are cached so that DisableButtons can switch off click input on both buttons
		/// without changing the interaction flag.
		/// </summary>
		void Awake()
		{
			buttonFastTravelCollider = buttonFastTravel.GetComponent<Collider>();
			buttonCancelCollider = buttonCancel.GetComponent<Collider>();
		}

		public override void Initialize()
		{
			DisableInteraction();

			Panel.alpha = 0f;

			Deactivate();

			xpAjustmentContainer.SetActive(false);

			// Placeholder texts stay until SetDetailTexts is called with the level's texts.
			SetDetailTexts("Title", "Subtitle", "Description");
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

			xpAjustmentContainer.SetActive(false);
		}

		public void SetDetailTexts(String title, String subtitle, String description)
		{
			labelTitle.text = title;
			labelSubTitle.text = subtitle;
			labelDescription.text = description;
		}

		public void SetXpAjustment(int challengeRating, int playerLevel, int xpAjustment)
		{
			xpAjustmentContainer.SetActive(true);
			challengeRatingLabel.text = challengeRating.ToString();
			playerLevelLabel.text = playerLevel.ToString();
			// For example, rating 5, level 3 and adjustment 150 show "5", "3" and "150%".
			xpAjustmentLabel.text = (xpAjustment + "%");
		}

		public void DisableButtons()
		{
			buttonFastTravelCollider.enabled = false;
			buttonCancelCollider.enabled = false;
		}

		public void ButtonFastTravelOnClick()
		{
			if (InteractionEnabled)
			{
				if (OnOutsideButtonFastTravelClick != null)
				{
					OnOutsideButtonFastTravelClick();
				}
			}
		}

		public void ButtonCancelOnClick()
		{
			if (InteractionEnabled)
			{
				if (OnOutsideButtonCancelClick != null)
				{
					OnOutsideButtonCancelClick();
				}
			}
		}
	}
}
