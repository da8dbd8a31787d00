using UnityEngine;

/// <summary>
/// Activate a composer.
/// </summary>
[AddComponentMenu ("GameActions/CustomAction/ActivateGameAction")]
[RequireComponent (typeof (GameAction))]
public class ActivateGameAction : MonoBehaviour
{
    /// <summary>
    /// The composer to activate.
    /// </summary>
    [SerializeField]
    private GameActionsComposer composerToActivate;
    /// <summary>
    /// Is this a cinematic?.
    /// </summary>
    [SerializeField][Tooltip("This bool overwrite the gameAction one.")]
    private bool composerIsCinematic = true;
    /// <summary>
    /// The game action where this script is attached. It activated when game action gets triggered.
    /// </summary>
    private GameAction gameAction;

    /// <summary>
    /// RequireComponent guarantees a GameAction on this object, so the lookup here is expected to
    /// succeed.
    /// </summary>
    private void Awake ()
    {
        // This is cached in Awake so the reference is ready before Start subscribes to it.
        gameAction = GetComponent<GameAction> ();
    }
    private void Start ()
    {
        // Only activations raised after Start reach the handler, and each one activates the
        // composer and then reports Done.
        gameAction.OnActivate += ObjectOnActivated;
    }

    /// <summary>
    /// If the game actions gets activated it turns on the composer.
    /// </summary>
    /// <param name="obj">The game action.</param>
    private void ObjectOnActivated(GameAction obj)
    {
        //Activate the composer.
        composerToActivate.Activate(composerIsCinematic);

        //Game action complete.
        gameAction.Done();
    }
}
