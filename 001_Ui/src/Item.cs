/// <summary>
/// An item in the game, made by ItemsManager from a copy of its definition.
/// </summary>
public class Item
{
    private ItemData itemData;

    public ItemData ItemData { get { return this.itemData; } }
    public WeaponData WeaponData { get { return this.itemData.WeaponData; } }

    public Item(ItemData itemData)
    {
        this.itemData = itemData;
    }
}
