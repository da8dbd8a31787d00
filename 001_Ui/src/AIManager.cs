using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tells the enemies about the player's state.
/// </summary>
public class AIManager : MonoBehaviour
{
    private static AIManager instance;
    public static AIManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[AIManager] AIManager has multiple instances and it should have only one.", this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Every enemy locked on the player drops it as its lock target. Iterates a copy: dropping the
    /// target removes the enemy from the player's list.
    /// </summary>
    public void NotifyEnemiesThatPlayerDied()
    {
        List<EnemyComponent> enemies = new List<EnemyComponent>(PlayerComponent.Instance.EnemiesTargetingMe);
        for (int i = 0; i < enemies.Count; i++)
        {
            enemies[i].SetLockTarget(null);
        }
    }
}
