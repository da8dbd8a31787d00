/*
 * Registers the first instance as the global one, warns on duplicates and clears the reference
 * when that instance is destroyed. Exposes the application version, a date string set in the
 * inspector and a beta check.
 */
using UnityEngine;

/// <summary>
/// Version, beta flag and build date shown by the main menu.
/// </summary>
public class VersionController : MonoBehaviour
{
    private static VersionController instance;

    [SerializeField]
    private string date;

    public static VersionController Instance
    {
        get { return instance; }
    }

    public string BundleVersion
    {
        get { return Application.version; }
    }

    public string Date
    {
        get { return this.date; }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[VersionController] VersionController has multiple instances and it should have only one.", this);
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public bool BundleIdentifierIsBeta()
    {
        // True only when the application identifier ends with ".beta", matched case-sensitively.
        return Application.identifier.EndsWith(".beta");
    }
}
