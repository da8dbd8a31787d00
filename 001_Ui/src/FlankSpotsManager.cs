using UnityEngine;

/// <summary>
/// The spots around the player where attacking enemies can stand; the player holds a reference to it.
/// </summary>
public class FlankSpotsManager : MonoBehaviour
{
}
