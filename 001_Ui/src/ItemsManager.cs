/*
 * A single scene-wide instance keeps the item definitions set in the Inspector. InstantiateItem
 * finds a definition by id and gives the new Item its own copy of it, with an optional quantity
 * override. SpawnDumbCollectableObject turns such an Item into a new scene object that carries a
 * collectable component and a throw component.
 */
using UnityEngine;

/// <summary>
/// Holds the item definitions and makes items and dropped collectables from them.
/// </summary>
public class ItemsManager : MonoBehaviour
{
    public static ItemsManager Instance { get { return instance; } }
    private static ItemsManager instance;

    [SerializeField]
    private ItemData[] itemDefinitions;

    private void Awake()
    {
        // The first instance to wake wins; a later one only logs a warning, stays alive and cannot
        // be reached through Instance.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[ItemsManager] ItemsManager has multiple instances and it should have only one.", this);
        }
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the static, so destroying a duplicate leaves the
        // first one reachable.
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// A new item with a copy of the definition of that id; quantity overrides the definition's.
    /// </summary>
    public Item InstantiateItem(string id, int? quantity = null)
    {
        // Linear search with ordinal string equality; if two definitions share an id, the first
        // one wins.
        for (int i = 0; i < this.itemDefinitions.Length; i++)
        {
            if (this.itemDefinitions[i].Id == id)
            {
                // The copy means the Quantity override below never changes the stored definition:
                // InstantiateItem("x", 5) yields quantity 5 while the definition keeps its own
                // value.
                ItemData itemData = this.itemDefinitions[i].Copy();
                if (quantity.HasValue)
                {
                    itemData.Quantity = quantity.Value;
                }
                return new Item(itemData);
            }
        }
        // An unknown id logs an error and returns null, so callers must check the result before
        // using it.
        Debug.LogError("[ItemsManager] No item definition with id " + id, this);
        return null;
    }

    public DumbCollectableItemComponent SpawnDumbCollectableObject(Item item)
    {
        // A fresh object named after the item id, placed at the world origin.
        GameObject dumbObject = new GameObject(item.ItemData.Id);
        DumbCollectableItemComponent dumbItem = dumbObject.AddComponent<DumbCollectableItemComponent>();
        dumbItem.Item = item;
        // Velocity starts at zero, so the object stays put until Throw is called on this
        // component.
        dumbObject.AddComponent<ThrowGameObjectComponent>();
        return dumbItem;
    }
}
