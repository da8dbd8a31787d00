using UnityEngine;

/// <summary>
/// A weapon a character holds; its Item carries the weapon data.
/// </summary>
public class WeaponBase : MonoBehaviour
{
    [SerializeField]
    private string itemId;

    private Item item;

    /// <summary>
    /// Made by ItemsManager from itemId when first read.
    /// </summary>
    public Item Item
    {
        get
        {
            if (this.item == null)
            {
                this.item = ItemsManager.Instance.InstantiateItem(this.itemId);
            }
            return this.item;
        }
    }
}
