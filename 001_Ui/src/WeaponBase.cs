using UnityEngine;

/// <summary>
/// A weapon a character holds; its Item carries the weapon data.
/// </summary>
public class WeaponBase : MonoBehaviour
{
    public Item Item { get; set; }
}
