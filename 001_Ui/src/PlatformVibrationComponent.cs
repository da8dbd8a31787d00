/*
 * Bobs the object up and down within 0.02 units of its starting local height, beginning in a
 * random direction.
 */
using UnityEngine;

public class PlatformVibrationComponent : AbstractHazard
{

    private float speed = 0.25f, min, max;
    private bool flip = false;
    private Vector3 position;

    void Start()
    {
        this.min = this.transform.localPosition.y - 0.02f;
        this.max = this.transform.localPosition.y + 0.02f;
        // Random.Range with integers excludes the upper bound, so it returns 0 or 1 as a coin
        // toss.
        this.speed = UnityEngine.Random.Range(0, 2) == 0 ? this.speed : -this.speed;
        this.flip = this.speed > 0;
        this.position = this.transform.localPosition;
    }

    void Update()
    {

        // When flip is true the object is moving up. Direction reverses only after a bound is
        // passed, so the object can overshoot by one frame's step.
        if (this.flip)
        {
            if (this.position.y > this.max)
            {
                this.speed = -this.speed;
                this.flip = false;
            }
        }
        else
        {
            if (this.position.y < this.min)
            {
                this.speed = -this.speed;
                this.flip = true;
            }
        }

        transform.Translate(0, this.speed * Time.deltaTime, 0, Space.Self);
        this.position = this.transform.localPosition;
    }
}
