using UnityEngine;

/// <summary>
/// Waits the given real seconds whatever the time scale.
/// </summary>
public class BushidoWaitForRealTimeSeconds : CustomYieldInstruction
{
    private float endTime;

    public BushidoWaitForRealTimeSeconds(float seconds)
    {
        this.endTime = Time.realtimeSinceStartup + seconds;
    }

    public override bool keepWaiting
    {
        get { return Time.realtimeSinceStartup < this.endTime; }
    }
}
