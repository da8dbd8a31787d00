using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the current level try's statistics and each level's challenges (stars, bonus XP).
/// A new try starts each time a scene loads.
/// </summary>
public class StatisticsManager : MonoBehaviour
{
    public enum StatisticTriggerType
    {
        StrikeCounter,
    }

    /// <summary>
    /// One attempt at a level.
    /// </summary>
    public class StatisticTry
    {
        public CounterStatistic StrikeCounterStatistic = new CounterStatistic();
        public int Kills;
        public int Xp;
        public float StartTime = Time.time;
        public float EndTime = -1f;

        /// Seconds since the try started, up to the level's completion.
        public float Duration
        {
            get { return (this.EndTime < 0f ? Time.time : this.EndTime) - this.StartTime; }
        }
    }

    public class CounterStatistic
    {
        public int Count;
    }

    private static StatisticsManager instance;
    public static StatisticsManager Instance
    {
        get { return instance; }
    }

    public StatisticTry NewStatisticTry
    {
        get { return newStatisticTry; }
    }

    public Dictionary<GameState.STATE, BasisStatistic> BasisStatistics
    {
        get { return basisStatisticsByState; }
    }

    [SerializeField]
    private BasisStatistic[] basisStatistics;
    [SerializeField]
    private int xpPerStrike = 10;       // XP for each hit that makes the try's best run longer.

    private StatisticTry newStatisticTry;
    private Dictionary<GameState.STATE, BasisStatistic> basisStatisticsByState;
    private HashSet<GameState.STATE> bonusXpGivenStates = new HashSet<GameState.STATE>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[StatisticsManager] StatisticsManager has multiple instances and it should have only one.", this);
        }

        this.basisStatisticsByState = new Dictionary<GameState.STATE, BasisStatistic>();
        for (int i = 0; i < this.basisStatistics.Length; i++)
        {
            this.basisStatisticsByState[this.basisStatistics[i].GameState] = this.basisStatistics[i];
        }
        SceneManager.sceneLoaded += this.OnSceneLoaded;
        PersistenceManager.Instance.OnStateDataLoaded += this.OnStateDataLoaded;
        PersistenceManager.Instance.OnWillSaveStateData += this.OnWillSaveStateData;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= this.OnSceneLoaded;
        if (PersistenceManager.Instance != null)
        {
            PersistenceManager.Instance.OnStateDataLoaded -= this.OnStateDataLoaded;
            PersistenceManager.Instance.OnWillSaveStateData -= this.OnWillSaveStateData;
        }
        if (instance == this)
        {
            instance = null;
        }
    }

    private void OnStateDataLoaded(PersistenceStateData data)
    {
        this.bonusXpGivenStates = new HashSet<GameState.STATE>(data.BonusXpGivenStates);
    }

    private void OnWillSaveStateData(PersistenceStateData data)
    {
        data.BonusXpGivenStates = new List<GameState.STATE>(this.bonusXpGivenStates);
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        this.newStatisticTry = new StatisticTry();
    }

    /// <summary>
    /// Each StrikeCounter call means the current run got one hit longer than the best; returns the XP it earns.
    /// </summary>
    public int TriggerStatistic(StatisticTriggerType type)
    {
        switch (type)
        {
        case StatisticTriggerType.StrikeCounter:
            this.newStatisticTry.StrikeCounterStatistic.Count++;
            this.newStatisticTry.Xp += this.xpPerStrike;
            return this.xpPerStrike;
        }
        return 0;
    }

    public bool HasGameStateStatistics(GameState.STATE state)
    {
        return this.basisStatisticsByState.ContainsKey(state);
    }

    public bool FirstStarReached()
    {
        return this.newStatisticTry.Kills >= this.basisStatisticsByState[GameState.state].KillsNeeded;
    }

    public bool SecondStarReached()
    {
        return this.newStatisticTry.Duration <= this.basisStatisticsByState[GameState.state].MaxTime;
    }

    public bool ThirdStarReached()
    {
        return this.newStatisticTry.StrikeCounterStatistic.Count >= this.basisStatisticsByState[GameState.state].StrikeRunNeeded;
    }

    /// <summary>
    /// Ends the try: its time stops.
    /// </summary>
    public void TriggerStatisticsOnLevelComplete()
    {
        this.newStatisticTry.EndTime = Time.time;
    }

    /// <summary>
    /// Gives the player the level's bonus XP the first time it is completed; true only that time.
    /// Saved with the state data.
    /// </summary>
    public bool CheckOneTimeBonusXp()
    {
        if (!this.bonusXpGivenStates.Add(GameState.state))
        {
            return false;
        }
        PlayerComponent.Instance.GainXp(this.basisStatisticsByState[GameState.state].OneTimeBonusXp);
        return true;
    }
}
