/*
 * Starts the DeltaDNA SDK when this component wakes and reports through IsAnalyticsBridgeWorking
 * whether it has started; the static Instance keeps the first copy.
 */
using DeltaDNA;
using UnityEngine;

/// <summary>
/// Starts the DeltaDNA analytics SDK.
/// </summary>
public class DeltaDnaBridge : MonoBehaviour
{
    private static DeltaDnaBridge instance;
    public static DeltaDnaBridge Instance
    {
        get { return instance; }
    }

    public bool IsAnalyticsBridgeWorking
    {
        get { return DDNA.Instance.HasStarted; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[DeltaDnaBridge] DeltaDnaBridge has multiple instances and it should have only one.", this);
        }
        // Runs in every copy's Awake, including copies that are not kept as Instance.
        DDNA.Instance.StartSDK();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
