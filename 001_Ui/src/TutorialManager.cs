/*
 * A single scene-wide instance holds a help object set in the Inspector. ShowHelpTutorial only
 * switches it on; nothing here switches it off again.
 */
using UnityEngine;

/// <summary>
/// Shows the game's help.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    private static TutorialManager instance;

    [SerializeField]
    private GameObject helpTutorial;

    public static TutorialManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        // The first instance wins; a duplicate only logs a warning.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[TutorialManager] TutorialManager has multiple instances and it should have only one.", this);
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ShowHelpTutorial()
    {
        // Throws if helpTutorial was left unassigned.
        this.helpTutorial.SetActive(true);
    }
}
