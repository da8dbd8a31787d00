/*
 * Keeps one persistent root across scene loads: the first instance registers itself, caps the
 * frame rate and keeps the screen awake, and later copies destroy themselves.
 */
using UnityEngine;

public class IndestructibleRoot : MonoBehaviour
{
    private static IndestructibleRoot instance;
    public static IndestructibleRoot Instance => instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            Application.targetFrameRate = 35;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
