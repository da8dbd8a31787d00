using System;
using System.Collections.Generic;

/// <summary>
/// A character's items in a limited number of slots; stackable items of the same id share one slot.
/// Quest items are kept apart and take no slot.
/// </summary>
public class Backpack
{
    private int slots;
    private List<Item> items = new List<Item>();
    private List<Item> questItems = new List<Item>();

    public Action<Item, int> OnItemPacked;

    public List<Item> Items { get { return this.items; } }
    public List<Item> QuestItems { get { return this.questItems; } }

    public Backpack(int slots)
    {
        this.slots = slots;
    }

    public Item GetQuestItemById(string id)
    {
        return this.questItems.Find(item => item.ItemData.Id == id);
    }

    public void ReceiveQuestItem(Item item)
    {
        this.questItems.Add(item);
    }

    public bool CanPack(Item item, int? quantity = null)
    {
        return this.items.Count < this.slots || this.FindStack(item) != null;
    }

    /// <summary>
    /// Packs quantity units of the item (all of them when null).
    /// </summary>
    public void Pack(Item item, int? quantity = null)
    {
        int amount = quantity ?? item.ItemData.Quantity;
        Item stack = this.FindStack(item);
        if (stack != null)
        {
            stack.ItemData.Quantity += amount;
        }
        else
        {
            item.ItemData.Quantity = amount;
            this.items.Add(item);
        }
        if (this.OnItemPacked != null)
        {
            this.OnItemPacked(item, amount);
        }
    }

    private Item FindStack(Item item)
    {
        return item.ItemData.Stackable ? this.items.Find(packed => packed.ItemData.Id == item.ItemData.Id) : null;
    }
}
