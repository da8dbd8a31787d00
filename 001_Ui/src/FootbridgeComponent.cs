/*
 * While the player is inside this trigger, the footbridge object sits on the Ignore Raycast layer.
 * When the player leaves, it is set to Ground.
 */
using UnityEngine;

public class FootbridgeComponent : MonoBehaviour
{

    [SerializeField]
    private GameObject footbridgeGameObject;


    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == PlayerComponent.Instance.gameObject)
        {
            this.footbridgeGameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject == PlayerComponent.Instance.gameObject)
        {
            // Ground is set whatever layer the bridge had before the player entered.
            this.footbridgeGameObject.layer = LayerMask.NameToLayer("Ground");
        }
    }
}
