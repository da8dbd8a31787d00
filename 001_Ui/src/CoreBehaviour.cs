using UnityEngine;

/// <summary>
/// Common base type for the game's own behaviours.
/// </summary>
public class CoreBehaviour : MonoBehaviour
{
}
