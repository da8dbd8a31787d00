using UnityEngine;

/// <summary>
/// The player's character controller, reachable through Instance.
/// </summary>
public class PlayerController : AbstractCharacterController
{
    public static PlayerController Instance { get { return instance; } }
    private static PlayerController instance;

    private CharacterComponent characterComponent;

    protected override void Awake()
    {
        base.Awake();
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[PlayerController] PlayerController has multiple instances and it should have only one.", this);
        }
        this.characterComponent = this.GetComponent<CharacterComponent>();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public CharacterComponent GetCharacterComponent()
    {
        return this.characterComponent;
    }

    /// <summary>
    /// Drops the current destination so the player stands where it is.
    /// </summary>
    public void StopMovement()
    {
        this.NavMeshAgent.ResetPath();
    }
}
