using System;
using UnityEngine;

/// <summary>
/// One step of a GameActionsComposer: raises OnActivate when run and reports Done back to its composer.
/// </summary>
public class GameAction : MonoBehaviour
{
    public Action<GameAction> OnActivate;
    public Action<GameAction> OnDone;

    public void Activate()
    {
        if (this.OnActivate != null)
        {
            this.OnActivate(this);
        }
    }

    public void Done()
    {
        if (this.OnDone != null)
        {
            this.OnDone(this);
        }
    }
}
