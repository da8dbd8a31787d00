using UnityEngine;

/// <summary>
/// A dropped item lying in the world.
/// </summary>
public class DumbCollectableItemComponent : MonoBehaviour
{
    public Item Item { get; set; }
}
