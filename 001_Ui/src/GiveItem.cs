/*
 * Hands a configured list of item ids to a character, triggered either by a SmartObject's
 * free-interaction or end-interaction event or by the player entering this trigger. Awake reads
 * the trigger mode and subscribes the matching handler, while OnTriggerEnter covers the collision
 * mode. Every delivery reaches GiveItemToCharacter. It places quest items or regular items in the
 * backpack. It then unsubscribes from the event and disables this component.
 */
using UnityEngine;
using SmartObjects;

public class GiveItem : MonoBehaviour 
{

    private enum GiveTriggerEnum
    {
        SmartObjectFreeInteraction,
        SmartObjectEndInteraction,
        OnCollision,
    }

    [SerializeField]
    private string[] items;
    [SerializeField]
    private GiveTriggerEnum giveTrigger;

    [Header("Useful references")]
    [SerializeField]
    private SmartObject smartObject;
    [SerializeField]
    private bool isQuest;

    // Use this for initialization
    void Awake ()
    {
        // The smartObject set in the inspector is replaced by the one on this same GameObject,
        // which is null if there is none.
        this.smartObject = this.GetComponent<SmartObject>();
    
        // OnCollision needs no subscription here because OnTriggerEnter handles it.
        switch (giveTrigger)
        {
            case GiveTriggerEnum.SmartObjectFreeInteraction:
            {
                if (this.smartObject != null)
                {
                    this.smartObject.OnFreeInteraction += this.GiveItemToSmartObjectInteractor;
                }
            }
                break;
            case GiveTriggerEnum.SmartObjectEndInteraction:
            {
                if (this.smartObject != null)
                {
                    this.smartObject.OnEndInteraction += this.GiveItemToSmartObjectInteractor;
                }
            }
                break;
        }
	}

    void OnDestroy()
    {
        // Unsubscribing keeps a SmartObject that outlives this component from calling into it.
        this.BreakChannels();
    }

    private void BreakChannels()
    {
        // Mirrors the switch in Awake so the same handler is removed. Removing a handler that is
        // no longer subscribed does nothing for C# events, so a second call is harmless.
        switch (this.giveTrigger)
        {
            case GiveTriggerEnum.SmartObjectFreeInteraction:
            {
                if (this.smartObject != null)
                {
                    this.smartObject.OnFreeInteraction -= this.GiveItemToSmartObjectInteractor;
                }
            }
                break;
            case GiveTriggerEnum.SmartObjectEndInteraction:
            {
                if (this.smartObject != null)
                {
                    this.smartObject.OnEndInteraction -= this.GiveItemToSmartObjectInteractor;
                }
            }
                break;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (giveTrigger == GiveTriggerEnum.OnCollision)
        {
            if (other.tag == Tags.Player.ParseToString())
            {
                // This object's collider is switched off before giving, so later contacts do not
                // start a second delivery.
                this.GetComponent<Collider>().enabled = false;

                // A Player-tagged object without a CharacterComponent gets nothing, yet the
                // collider stays off.
                CharacterComponent character = other.gameObject.GetComponent<CharacterComponent>();
                if (character != null)
                {
                    this.GiveItemToCharacter(character);
                }
            }
        }
    }

    private void GiveItemToSmartObjectInteractor()
    {
        // The interactor must exist when the event fires; only a missing CharacterComponent is
        // guarded.
        CharacterComponent receiver = this.smartObject.GetInteractor().GetComponent<CharacterComponent>();
        if (receiver != null)
        {
            this.GiveItemToCharacter(receiver);
        }
    }

    private void GiveItemToCharacter(CharacterComponent receiver)
    {
        if (receiver.Backpack != null)
        {
            // Quest items go to a separate store with no capacity check. Any id the receiver
            // already holds is skipped, so duplicate ids or repeat gives add nothing.
            if (isQuest)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    if (receiver.Backpack.GetQuestItemById(items[i]) == null)
                    {
                        Item questItem = ItemsManager.Instance.InstantiateItem(this.items[i]);
                        receiver.Backpack.ReceiveQuestItem(questItem);

                        if (receiver.IsPlayer)
                        {
                            // The player sees one notification per quest item actually added, so
                            // two new ids show it twice.
                            NotifyManager.Instance.ShowSimplePushNotification("Quest item received",
                                                                              UISimplePushNotification.SimpleNotificationStartPosition.Right);
                        }
                    }   
                }     
            }
            else
            {
                // Counts only the items that were packed, not the ones dropped.
                int receivedItemCount = 0;
                for (int i = 0; i < this.items.Length; i++)
                {
                    Item item = ItemsManager.Instance.InstantiateItem(this.items[i]);

                    // An item that does not fit is not lost. It is spawned as a collectable one
                    // unit above this object and thrown along its forward direction.
                    if (receiver.Backpack.CanPack(item))
                    {
                        receiver.Backpack.Pack(item);
                        receivedItemCount++;
                    }
                    else
                    {
                        DumbCollectableItemComponent dumbItem = ItemsManager.Instance.SpawnDumbCollectableObject(item);
                        dumbItem.transform.position = this.transform.position + Vector3.up * 1.0f;
                        dumbItem.gameObject.GetComponent<ThrowGameObjectComponent>().Throw(this.transform.forward);
                    }
                }

                if ((receiver.IsPlayer) && (receivedItemCount > 0))
                {
                    // Example: three items with two packed gives a count of 2 and "Items
                    // received". If none were packed, no notification appears.
                    string message = receivedItemCount == 1 ? "Item received" : "Items received";
                    NotifyManager.Instance.ShowSimplePushNotification(message,
                                                                      UISimplePushNotification.SimpleNotificationStartPosition.Right);
                }
            }
        }

        // This is reached even when the receiver has no Backpack, so the single delivery is used
        // up either way.
        this.BreakChannels();
        this.enabled = false;
    }
}
