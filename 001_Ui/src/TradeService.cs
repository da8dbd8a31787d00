using UnityEngine;

public static class TradeService
{
    /// <summary>
    /// Price of selling quantity units of the item: unit price x quantity x sellTag x factor, rounded.
    /// </summary>
    public static int CalculateTransactionPrice(Item item, int quantity, float sellTag, float factor)
    {
        return Mathf.RoundToInt(item.ItemData.Price * quantity * sellTag * factor);
    }
}
