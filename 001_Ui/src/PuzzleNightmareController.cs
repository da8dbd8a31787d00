using UnityEngine;

/// <summary>
/// Nightmare puzzle; its rocks move along one of these axes.
/// </summary>
public class PuzzleNightmareController : MonoBehaviour
{
    public enum MovementAxis
    {
        Y,
        Z
    }
}
