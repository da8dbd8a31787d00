using UnityEngine;

/// <summary>
/// An enemy character: hostile to the player, shows an indicator while locked within the player's range.
/// </summary>
public class EnemyComponent : CharacterComponent
{
    [Header("############### EnemyComponent ###############")]
    [SerializeField]
    private bool isBoss;
    [SerializeField]
    private GameObject lockTargetIndicator;

    public bool IsBoss { get { return this.isBoss; } }

    public void ChangeLockTargetIndicatorState(bool state)
    {
        if (this.lockTargetIndicator != null)
        {
            this.lockTargetIndicator.SetActive(state);
        }
    }

    public override bool IsCharacterHostile(CharacterComponent characterToCheck)
    {
        return characterToCheck != null && characterToCheck.IsPlayer;
    }
}
