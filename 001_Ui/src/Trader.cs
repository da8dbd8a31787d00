using UnityEngine;

/// <summary>
/// Trading data of a character: SellTag multiplies the price of what it sells.
/// </summary>
public class Trader : MonoBehaviour
{
    [SerializeField]
    private float sellTag = 1f;

    public float SellTag
    {
        get { return this.sellTag; }
    }
}
