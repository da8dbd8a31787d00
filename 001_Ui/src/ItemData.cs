using System;
using UnityEngine;

/// <summary>
/// Item definition held by ItemsManager; every Item gets its own copy.
/// </summary>
[Serializable]
public class ItemData
{
    [SerializeField]
    private string id;
    [SerializeField]
    private bool stackable;
    [SerializeField]
    private int quantity = 1;
    [SerializeField]
    private int price;
    [SerializeField]
    private WeaponData weaponData;

    public string Id { get { return this.id; } }
    public bool Stackable { get { return this.stackable; } }
    public int Quantity { get { return this.quantity; } set { this.quantity = value; } }
    /// <summary>
    /// Sell price of one unit.
    /// </summary>
    public int Price { get { return this.price; } }
    public WeaponData WeaponData { get { return this.weaponData; } }

    public ItemData Copy()
    {
        return (ItemData)this.MemberwiseClone();
    }
}
