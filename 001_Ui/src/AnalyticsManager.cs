/*
 * Sends gameplay analytics events through the DeltaDNA SDK from a single scene instance reached
 * through Instance. Each method records one named event and adds parameters read at call time,
 * such as the player's level or the current game state as its enum name. The lifetime money
 * counters are only held here for other code to set and read.
 */
using System.Collections.Generic;
using DeltaDNA;
using UnityEngine;

/// <summary>
/// Records the game's analytics events through the DeltaDNA SDK.
/// </summary>
public class AnalyticsManager : MonoBehaviour
{
    public enum AbandonedLevelReasonEnum
    {
        Restart,
        MainMenu,
        WorldMap,
    }

    private static AnalyticsManager instance;
    public static AnalyticsManager Instance
    {
        get { return instance; }
    }

    public int PlayerMoneyLifetimeEarned
    {
        get { return playerMoneyLifetimeEarned; }
        set { playerMoneyLifetimeEarned = value; }
    }

    public int PlayerMoneyLifetimeSpent
    {
        get { return playerMoneyLifetimeSpent; }
        set { playerMoneyLifetimeSpent = value; }
    }

    private int playerMoneyLifetimeEarned;
    private int playerMoneyLifetimeSpent;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[AnalyticsManager] AnalyticsManager has multiple instances and it should have only one.", this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void PlayerUpLevel()
    {
        // Reads the player's level at the moment of the call, so the call should come after the
        // level change it reports.
        DDNA.Instance.RecordEvent("playerUpLevel", new Dictionary<string, object> { { "playerLevel", PlayerComponent.Instance.level } });
    }

    public void TrackInitialCodeFlow(int step, string text)
    {
        DDNA.Instance.RecordEvent("initialCodeFlow", new Dictionary<string, object> { { "step", step }, { "text", text } });
    }

    public void MenuContinueGame()
    {
        DDNA.Instance.RecordEvent("menuContinueGame");
    }

    public void PlayerAbandonedLevel(AbandonedLevelReasonEnum reason)
    {
        // Both values are sent as enum names: a restart, for example, sends "Restart" together
        // with the name of the current state.
        DDNA.Instance.RecordEvent("playerAbandonedLevel", new Dictionary<string, object> { { "gameState", GameState.state.ToString() }, { "reason", reason.ToString() } });
    }

    public void PlayerCompletedLevel()
    {
        DDNA.Instance.RecordEvent("playerCompletedLevel", new Dictionary<string, object> { { "gameState", GameState.state.ToString() } });
    }
}
