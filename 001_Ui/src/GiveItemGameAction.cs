/*
 * When the GameAction on this object activates, creates each listed item by id for the configured
 * character's backpack, then reports the action done. Quest items go to the quest store; other
 * items are packed if they fit or else thrown out in front of this object. A player receiver gets
 * a push notification.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/GiveItemGameAction")]
public class GiveItemGameAction : MonoBehaviour
{
	private GameAction gameAction;

	[SerializeField]
	private string[] items;

	[SerializeField]
	private bool isQuest;

	[SerializeField]
	private CharacterComponent characterController;

	private void Awake()
	{
		this.gameAction = this.GetComponent<GameAction>();
	}

	private void Start()
	{
		this.gameAction.OnActivate += this.ObjectOnActivated;
	}

	private void ObjectOnActivated(GameAction obj)
	{
		this.GiveItemToCharacter(this.characterController);
		this.gameAction.Done();
	}

	private void GiveItemToCharacter(CharacterComponent receiver)
	{
		if (receiver.Backpack != null)
		{
			if (this.isQuest)
			{
				for (int i = 0; i < this.items.Length; i++)
				{
					// A quest item already held is skipped, so repeated activation adds no
					// duplicate; the notification fires once per newly added quest item.
					if (receiver.Backpack.GetQuestItemById(this.items[i]) == null)
					{
						Item quest_item = ItemsManager.Instance.InstantiateItem(this.items[i], null);
						receiver.Backpack.ReceiveQuestItem(quest_item);
						if (receiver.IsPlayer)
						{
							NotifyManager.Instance.ShowSimplePushNotification("Quest item received", UISimplePushNotification.SimpleNotificationStartPosition.Right);
						}
					}
				}
			}
			else
			{
				int receivedItemCount = 0;
				for (int i = 0; i < this.items.Length; i++)
				{
					Item item_instance = ItemsManager.Instance.InstantiateItem(this.items[i], null);
					if (receiver.Backpack.CanPack(item_instance, null))
					{
						receiver.Backpack.Pack(item_instance, null);
						receivedItemCount++;
					}
					else
					{
						// An item that does not fit is spawned as a collectable one unit above
						// this object and thrown along its forward direction.
						DumbCollectableItemComponent dumbCollectableItemComponent = ItemsManager.Instance.SpawnDumbCollectableObject(item_instance);
						dumbCollectableItemComponent.transform.position = this.transform.position + Vector3.up * 1f;
						dumbCollectableItemComponent.gameObject.GetComponent<ThrowGameObjectComponent>().Throw(this.transform.forward);
					}
				}
				// Only packed items count, so if every item was thrown no notification appears;
				// three packed items give the plural text.
				if (receiver.IsPlayer && receivedItemCount > 0)
				{
					string text;
					if (receivedItemCount == 1)
					{
						text = "Item received";
					}
					else
					{
						text = "Items received";
					}
					NotifyManager.Instance.ShowSimplePushNotification(text, UISimplePushNotification.SimpleNotificationStartPosition.Right);
				}
			}
		}
		// Runs even when the backpack is null, so the component is disabled whether or not
		// anything was given.
		this.enabled = false;
	}
}
