/*
 * Draws half-transparent editor gizmo cubes at the object's position, only while it is selected.
 */
using UnityEngine;

public class JumpPoint : MonoBehaviour
{
    void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(102 / 255f, 204 / 255f, 1 / 255f, 0.5f);
        Gizmos.DrawCube(transform.position, transform.localScale);
        // A fixed unit cube stays visible even if the local scale is tiny or zero.
        Gizmos.DrawCube(transform.position, new Vector3(1, 1, 1));
    }
}
