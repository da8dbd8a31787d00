using UnityEngine;

/// <summary>
/// A route made of its patrol points, in order.
/// </summary>
public class PatrolRoute : MonoBehaviour
{
    [SerializeField]
    private PatrolPoint[] points;

    public PatrolPoint[] Points { get { return this.points; } }
}
