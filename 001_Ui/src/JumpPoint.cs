using UnityEngine;

public class JumpPoint : MonoBehaviour
{
    /// <summary>
    /// Unity calls this only while the object is selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(102, 204, 1, 0.5f);
        Gizmos.DrawCube(transform.localScale, new Vector3(1, 1, 1));
        // One-unit cube centred on the jump spot's world position.
        Gizmos.DrawCube(transform.position, new Vector3(1, 1, 1));
    }
}
