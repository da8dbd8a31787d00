using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs its game actions one after another; a cinematic run keeps touch movement off until the last one is done
/// and no other cinematic composer is running.
/// </summary>
public class GameActionsComposer : MonoBehaviour
{
    [SerializeField]
    private GameAction[] gameActions;

    private static readonly HashSet<GameActionsComposer> runningCinematics = new HashSet<GameActionsComposer>();

    private int currentAction;

    public void Activate(bool isCinematic)
    {
        if (isCinematic)
        {
            runningCinematics.Add(this);
            if (InputManager.Instance != null)
            {
                InputManager.Instance.TurnTouchForMovementOn(false);
            }
        }
        this.currentAction = -1;
        this.ActivateNext();
    }

    private void ActivateNext()
    {
        this.currentAction++;
        if (this.currentAction < this.gameActions.Length)
        {
            this.gameActions[this.currentAction].OnDone += this.ActionDone;
            this.gameActions[this.currentAction].Activate();
        }
        else if (runningCinematics.Remove(this) && runningCinematics.Count == 0 && InputManager.Instance != null)
        {
            InputManager.Instance.TurnTouchForMovementOn(true);
        }
    }

    private void OnDestroy()
    {
        runningCinematics.Remove(this);
    }

    private void ActionDone(GameAction action)
    {
        action.OnDone -= this.ActionDone;
        this.ActivateNext();
    }
}
