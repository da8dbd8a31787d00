using UnityEngine;

/// <summary>
/// Gameplay-wide notifications: kills and pause changes.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager instance;
    public static GameManager Instance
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
            Debug.LogWarning("[GameManager] GameManager has multiple instances and it should have only one.", this);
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
    /// Counts the kill of an enemy (not the player's death) in the current level try.
    /// killer is null when nobody dealt the blow (e.g. a fall).
    /// </summary>
    public void NotifyKill(CharacterComponent killer, AbstractCharacterController killedController, bool isSlowMotionKill, bool isEnvironmentKill)
    {
        if (!(killedController is PlayerController) && StatisticsManager.Instance.NewStatisticTry != null)
        {
            StatisticsManager.Instance.NewStatisticTry.Kills++;
        }
    }

    /// <summary>
    /// Touch movement stops while the game is paused and comes back after.
    /// </summary>
    public void UpdateGameplayState()
    {
        if (InputManager.Instance != null)
        {
            InputManager.Instance.TurnTouchForMovementOn(Time.timeScale != 0f);
        }
    }
}
