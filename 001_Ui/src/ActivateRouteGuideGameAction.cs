using UnityEngine;

/// <summary>
/// Allow the player to guide a character through a route.
/// </summary>
[AddComponentMenu ("GameActions/CustomAction/ActivateRouteGuide")]
[RequireComponent (typeof (GameAction))]
public class ActivateRouteGuideGameAction : MonoBehaviour
{
    /// <summary>
    /// The character who will guide.
    /// </summary>
    [SerializeField]
    private CharacterComponent characterComponent;
    /// <summary>
    /// The character that will be guided.
    /// </summary>
    [SerializeField]
    private CharacterComponent characterWillBeGuided;
    /// <summary>
    /// The route that will be followed.
    /// </summary>
    [SerializeField]
    private PatrolRoute routeToGuide;
    /// <summary>
    /// The maximun distance between the character and the player.
    /// </summary>
    [SerializeField]
    private float maxDistanceToGuide;
    /// <summary>
    /// The game action where this script is attached. It is the one will trigger the action.
    /// </summary>
    private GameAction gameAction;

    /// <summary>
    /// RequireComponent keeps a GameAction on this object, so this GetComponent call has one to
    /// find.
    /// </summary>
    private void Awake ()
    {
        gameAction = GetComponent<GameAction> ();
    }
    private void Start ()
    {
        // The handler assigns the guided character, route and max distance before it sets
        // IsGuiding to true. The guiding character therefore already holds the guide data when
        // guiding starts.
        gameAction.OnActivate += ObjectOnActivated;
    }

    /// <summary>
    /// Set the guided character data and activate it.
    /// </summary>
    /// <param name="obj">The game action.</param>
    private void ObjectOnActivated(GameAction obj)
    {
        //Record the character that will be guided.
        characterComponent.CharacterWillBeGuided = characterWillBeGuided;
        //The route the character will follow.
        characterComponent.RouteToGuide = routeToGuide;
        //The max distance between the character and the player.
        characterComponent.MaxDistanceToGuide = maxDistanceToGuide;
        //The character will start to be guided.
        characterComponent.IsGuiding = true;
        //Tell this game action is complete.
        gameAction.Done ();
    }
}
