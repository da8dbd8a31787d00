using UnityEngine;

/// <summary>
/// Sends its object off in a direction, slowing down until it stops.
/// </summary>
public class ThrowGameObjectComponent : MonoBehaviour
{
    [SerializeField]
    private float throwSpeed = 4f;
    [SerializeField]
    private float deceleration = 8f;

    private Vector3 velocity;

    public void Throw(Vector3 direction)
    {
        this.velocity = direction.normalized * this.throwSpeed;
    }

    private void Update()
    {
        this.transform.position += this.velocity * Time.deltaTime;
        this.velocity = Vector3.MoveTowards(this.velocity, Vector3.zero, this.deceleration * Time.deltaTime);
    }
}
