/*
 * Kills any Player-tagged or Enemy-tagged collider that enters this trigger. It applies infinite
 * damage, calls Die and reports the kill to GameManager with no killer.
 */
using UnityEngine;

public class GreatFallVerifyerComponent : MonoBehaviour
{
    private void OnTriggerEnter(Collider c)
    {
        if (c.tag == Tags.Player.ToString() || c.tag == Tags.Enemy.ToString())
        {
            
            var characterComponent = c.GetComponent<CharacterComponent>();
            var enemyController = c.GetComponent<AbstractCharacterController>();

            // Both components are required. A character lacking either one is only logged and
            // survives the fall.
            if (characterComponent != null && enemyController != null)
            {
                characterComponent.DealDamage(float.PositiveInfinity, null, true);
                enemyController.Die();

                GameManager.Instance.NotifyKill(null, enemyController, false, true);
			}else {
				Debug.Log("[GreatFallVerifyerComponent] Could not get CharacterComponent and AbstractCharacterController from " + c.name, this);
			}
        }
    }
}
