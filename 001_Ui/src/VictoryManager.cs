/*
 * Fills the victory window for the current GameState from the level's basis statistics and the
 * latest try, and wires the window's continue and replay buttons. Star states come from
 * CheckReachedStarState, where a star earned in an earlier run wins over the current result.
 * Continue closes the window and then raises OnContinueButtonClick; replay closes it and starts
 * the loading window.
 */
using System;
using UnityEngine;
using Ui;

/// <summary>
/// Shows the victory window for the completed level: stars, the try's statistic lines and total XP.
/// </summary>
public class VictoryManager : MonoBehaviour
{
    public enum ReachedStarState
    {
        NotReached,
        Reached,
        PreviouslyReached,
    }

    private static VictoryManager instance;
    public static VictoryManager Instance
    {
        get { return instance; }
    }

    public Action OnContinueButtonClick;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[VictoryManager] VictoryManager has multiple instances and it should have only one.", this);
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
    /// Example: pastReached false with nowReached true gives Reached; pastReached true gives
    /// PreviouslyReached whatever nowReached is.
    /// </summary>
    public static ReachedStarState CheckReachedStarState(bool pastReached, bool nowReached)
    {
        if (pastReached)
        {
            return ReachedStarState.PreviouslyReached;
        }
        return nowReached ? ReachedStarState.Reached : ReachedStarState.NotReached;
    }

    public void ShowVictoryWindow(ReachedStarState first, ReachedStarState second, ReachedStarState third, bool bonusXpAdded)
    {
        // Needs basis statistics for GameState.state, and the window registered as UIVictoryWindow
        // must be of that type for the cast to succeed.
        BasisStatistic basis = StatisticsManager.Instance.BasisStatistics[GameState.state];
        StatisticsManager.StatisticTry statisticTry = StatisticsManager.Instance.NewStatisticTry;
        UIVictoryWindow window = UIManager.Instance.ShowWindow(UIEnumIdentifier.UIVictoryWindow) as UIVictoryWindow;
        // Plain assignment, so each showing replaces the window's earlier handlers instead of
        // adding to them.
        window.OnOutsideButtonContinueClick = this.ContinueButtonClicked;
        window.OnOutsideButtonReplayClick = this.ReplayButtonClicked;

        window.SetStars(first, second, third, basis.FirstStarDescription, basis.SecondStarDescription, basis.ThirdStarDescription);
        // Kills are capped at the requirement, so 5 kills with 2 needed shows 2 of 2.
        window.AddStaticLineCheckBox("Kills", Mathf.Min(statisticTry.Kills, basis.KillsNeeded), basis.KillsNeeded, 0);
        window.AddStaticLineProgressBar("Best strike", statisticTry.StrikeCounterStatistic.Count, basis.StrikeRunNeeded, statisticTry.Xp);
        window.AddStatisticLineSimple("Time", Mathf.RoundToInt(statisticTry.Duration), 0);
        // The one-time bonus is added only when the caller says it was granted this time: 120 try
        // XP plus a bonus of 50 shows 170.
        window.SetTotalXp(statisticTry.Xp + (bonusXpAdded ? basis.OneTimeBonusXp : 0));
    }

    /// <summary>
    /// Plays the completed level again.
    /// </summary>
    private void ReplayButtonClicked()
    {
        UIManager.Instance.CloseWindow(UIEnumIdentifier.UIVictoryWindow);
        LoadingWindowManager.StartLoadingWindow();
    }

    private void ContinueButtonClicked()
    {
        UIManager.Instance.CloseWindow(UIEnumIdentifier.UIVictoryWindow);
        if (this.OnContinueButtonClick != null)
        {
            this.OnContinueButtonClick();
        }
    }
}
