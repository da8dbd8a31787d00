using UnityEngine;

public class RestartFromCheckpointSetup : MonoBehaviour
{
    private static RestartFromCheckpointSetup instance;
    public static RestartFromCheckpointSetup Instance => instance;

    [SerializeField]
    private bool autoRestartFromCheckpoint;
    public bool AutoRestartFromCheckpoint => autoRestartFromCheckpoint;

    void Awake()
    {
        // The first setup to wake claims the slot, and later ones in the same scene are ignored.
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Clearing on destroy lets the next scene's setup claim the slot.
    /// </summary>
    public void OnDestroy()
    {
        instance = null;
    }
}
