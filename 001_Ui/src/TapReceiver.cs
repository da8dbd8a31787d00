/*
 * Switches a required collider off when its character dies and back on when it is resurrected or
 * the component is re-enabled. Awake first resolves the character and SmartObject references:
 * enemies fall back to the parent's character, and other objects fall back to a SmartObject on
 * themselves or their parent. Awake then subscribes to the character's events. OnDestroy removes
 * the same handlers.
 */
using SmartObjects;
using UnityEngine;

/// <summary>
/// Unity adds a Collider when this component is added in the editor, so GetComponent in Awake finds
/// one.
/// </summary>
[RequireComponent(typeof(Collider))]
public class TapReceiver : MonoBehaviour
{
    [SerializeField]
    private CharacterComponent characterComponent;

    public CharacterComponent CharacterComponentOwner
    {
        get { return characterComponent; }
        set { characterComponent = value; }
    }

    [SerializeField]
    private SmartObject smartObject;

    public SmartObject SmartObject
    {
        get { return smartObject; }
        set { smartObject = value; }
    }

    private Collider tapCollider;

    private void Awake()
    {
        tapCollider = GetComponent<Collider>();

        // The error is logged before the parent lookup, so it appears even when the parent
        // supplies the character.
        if (characterComponent == null && tag == "Enemy")
        {
            if (transform.parent != null)
            {
                Debug.LogError("[InputReceiver] CharacterComponent field is null on " + transform.parent.name + " and there will be no SmartObject.", this);
                characterComponent = transform.parent.GetComponent<CharacterComponent>();
            }
            else
            {
                Debug.LogError("[InputReceiver] CharacterComponent field is null on " + transform.name + " and there will be no SmartObject.", this);
            }
        }

        if (characterComponent != null)
        {
            characterComponent.OnDeathAction += OnCharacterDeath;

            // The resurrect handler is attached only if the controller exists at Awake. Without
            // it, only OnEnable turns the collider back on after a death.
            if(characterComponent.CharacterController != null)
            {
                characterComponent.CharacterController.OnRessurect += OnCharacterRessurect;
            }
        }

        // Enemies skip this lookup, so their smartObject stays as serialized.
        if (smartObject == null && tag != "Enemy")
        {
            smartObject = GetComponent<SmartObject>();

            if (smartObject == null)
            {
                if (transform.parent != null)
                {
                    Debug.LogWarning("[InputReceiver] smartObject field is null on " + transform.parent.name + " and there will be no SmartObject.", this);
                    smartObject = transform.parent.GetComponent<SmartObject>();
                }
                else
                {
                    Debug.LogError("[InputReceiver] smartObject field is null on " + transform.name + " and there will be no SmartObject.", this);
                }
            }
            
        }
    }

    /// <summary>
    /// OnEnable runs after Awake, so the collider is already cached on the first enable.
    /// </summary>
    private void OnEnable()
    {
        if (tapCollider != null)
            tapCollider.enabled = true;
    }

    private void OnDestroy()
    {
        if (characterComponent != null)
        {
            characterComponent.OnDeathAction -= OnCharacterDeath;

            if (characterComponent.CharacterController != null)
            {
                characterComponent.CharacterController.OnRessurect -= OnCharacterRessurect;
            }
        }
    }

    private void OnCharacterDeath()
    {
        if (tapCollider != null)
            tapCollider.enabled = false;
    }

    private void OnCharacterRessurect()
    {
        if (tapCollider != null)
            tapCollider.enabled = true;
    }
}
