/*
 * Deactivates its GameObject once timeToFade seconds have built up, then removes itself so the
 * countdown stops.
 */
using UnityEngine;

public class InativateComponent : MonoBehaviour
{

    private float secondsPassed;

    public float timeToFade = 2.0f;

    void Start()
    {
        secondsPassed = 0;
    }

    void Update()
    {
        secondsPassed += Time.deltaTime;

        if(this.secondsPassed >= this.timeToFade)
        {
            this.gameObject.SetActive(false);
            Destroy(this);               
        }
    }
}
