/*
 * Keeps the object at a fixed offset from a target on the chosen axes only, leaving the other axes
 * at their own values.
 */
using UnityEngine;

public class FollowTransformComponent : MonoBehaviour
{

    [SerializeField]
    private Transform followTarget;
    [SerializeField]
    private bool followPositionXAxis;
    [SerializeField]
    private bool followPositionYAxis;
    [SerializeField]
    private bool followPositionZAxis;

    private Vector3 targetPosition;
    private Vector3 difPosition;

    private void Awake()
    {
        // The offset is captured once and needs followTarget assigned. Example: object x=5 and
        // target x=2 give offset 3, so a target at x=10 puts the object at x=13.
        this.difPosition = transform.position - followTarget.position;
    }

    void Update()
    {
        // Starting from the current position lets unfollowed axes keep their value.
        targetPosition = transform.position;

        if (followPositionXAxis)
        {
            targetPosition.x = followTarget.position.x + difPosition.x;
        }

        if (followPositionYAxis)
        {
            targetPosition.y = followTarget.position.y + difPosition.y;
        }

        if (followPositionZAxis)
        {
            targetPosition.z = followTarget.position.z + difPosition.z;
        }

        transform.position = targetPosition;
    }
}
