using UnityEngine;

/// <summary>
/// Levels the player up when its XP reaches the next level's threshold.
/// </summary>
public class ProgressionManager : MonoBehaviour
{
    private static ProgressionManager instance;
    public static ProgressionManager Instance
    {
        get { return instance; }
    }

    /// XP needed to reach each level (index = level).
    [SerializeField]
    private float[] xpToReachLevel;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[ProgressionManager] ProgressionManager has multiple instances and it should have only one.", this);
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
    /// False past the last level of the table.
    /// </summary>
    public bool PlayerCanUpgrade(PlayerComponent player)
    {
        int nextLevel = player.level + 1;
        return nextLevel < this.xpToReachLevel.Length && player.GetXp() >= this.xpToReachLevel[nextLevel];
    }

    public void UpgradePlayer(PlayerComponent player)
    {
        player.UpLevel();
    }
}
