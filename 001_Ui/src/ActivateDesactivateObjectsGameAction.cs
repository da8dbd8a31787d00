using UnityEngine;

/// <summary>
/// Activate and desactive objects when the action is trigger.
/// </summary>
[AddComponentMenu ("GameActions/CustomAction/ActivateDesactivateObjects")]
[RequireComponent (typeof (GameAction))]
public class ActivateDesactivateObjectsGameAction : MonoBehaviour
{
    /// <summary>
    /// The game object to activate.
    /// </summary>
    [SerializeField]
    private GameObject[] objectsToActivate;
    /// <summary>
    /// The game object to deactivate.
    /// </summary>
    [SerializeField]
    private GameObject[] objectsToDeactivate;
    /// <summary>
    /// The game action where this script is attached. It is the one that will trigger the actions.
    /// </summary>
    private GameAction gameAction;

    /// <summary>
    /// The GameAction reference is fetched in Awake and used from Start onward.
    /// </summary>
    private void Awake ()
    {
        gameAction = GetComponent<GameAction> ();
    }

    private void Start ()
    {
        // Each activation runs both lists once and then reports Done, even when both arrays are
        // empty.
        gameAction.OnActivate += ObjectOnActivated;
    }

    /// <summary>
    /// Turn the objects into disable ot able.
    /// </summary>
    /// <param name="obj">The game actions.</param>
    private void ObjectOnActivated(GameAction obj)
    {
        //If there is any game object to activate, activate it.
        for (int i = 0; i < objectsToActivate.Length; i++)
        {
            // Empty inspector slots are skipped, so a null entry does not stop the rest of the
            // list.
            if (objectsToActivate[i] != null)
            {
                objectsToActivate[i].SetActive (true);
            }
        }
        //If there is any game object to deactivate, desactivate it.
        for (int i = 0; i < objectsToDeactivate.Length; i++)
        {
            // Deactivation runs after activation, so an object listed in both arrays ends up
            // inactive.
            if (objectsToDeactivate[i] != null)
            {
                objectsToDeactivate[i].SetActive (false);
            }
        }
        //The game action is complete.
        gameAction.Done ();
    }
}
