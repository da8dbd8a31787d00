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
    /// The setup holding the slot clears it on destroy, so the next scene's setup can claim it.
    /// </summary>
    public void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
