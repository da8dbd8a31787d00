/*
 * Shows one reward card in one of three states: SetCardState toggles the mystery and revealed
 * objects, and NotShowing hides both. UpdateSlot fills the item labels whatever the state. A click
 * only acts on a mystery card, flipping it to revealed before raising OnMysteryCardClicked, so
 * repeated clicks raise the event once.
 */
using System;
using UnityEngine;

namespace Ui
{
	/// <summary>
	/// One reward card; a tapped mystery card reveals its item and raises OnMysteryCardClicked.
	/// </summary>
	public class UITimedRewardItem : MonoBehaviour
	{
		public enum CardState
		{
			NotShowing,
			MysteryCard,
			Revealed
		}

		[SerializeField]
		private GameObject mysteryCard;

		[SerializeField]
		private GameObject revealedCard;

		[SerializeField]
		private UILabel itemLabel;

		[SerializeField]
		private UILabel quantityLabel;

		private CardState cardState;

		public Action OnMysteryCardClicked;

		public void SetCardState(CardState cardState)
		{
			this.cardState = cardState;
			mysteryCard.SetActive(cardState == CardState.MysteryCard);
			revealedCard.SetActive(cardState == CardState.Revealed);
		}

		public void UpdateSlot(Item item)
		{
			itemLabel.text = item.ItemData.Id;
			quantityLabel.text = item.ItemData.Quantity.ToString();
		}

		public void OnCardClick()
		{
			if (cardState == CardState.MysteryCard)
			{
				SetCardState(CardState.Revealed);
				if (OnMysteryCardClicked != null)
				{
					OnMysteryCardClicked();
				}
			}
		}
	}
}
