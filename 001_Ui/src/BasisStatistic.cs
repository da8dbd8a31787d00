using System;
using UnityEngine;

/// <summary>
/// A level's challenges: the three stars' descriptions and targets, and its one-time bonus XP.
/// </summary>
[Serializable]
public class BasisStatistic
{
    [SerializeField]
    private GameState.STATE gameState;
    [SerializeField]
    private string firstStarDescription;
    [SerializeField]
    private string secondStarDescription;
    [SerializeField]
    private string thirdStarDescription;
    [SerializeField]
    private int killsNeeded;            // First star: at least this many kills.
    [SerializeField]
    private float maxTime;              // Second star: level completed within this many seconds.
    [SerializeField]
    private int strikeRunNeeded;        // Third star: a run of at least this many hits.
    [SerializeField]
    private int oneTimeBonusXp;

    public GameState.STATE GameState { get { return gameState; } }
    public string FirstStarDescription { get { return firstStarDescription; } }
    public string SecondStarDescription { get { return secondStarDescription; } }
    public string ThirdStarDescription { get { return thirdStarDescription; } }
    public int KillsNeeded { get { return killsNeeded; } }
    public float MaxTime { get { return maxTime; } }
    public int StrikeRunNeeded { get { return strikeRunNeeded; } }
    public int OneTimeBonusXp { get { return oneTimeBonusXp; } }
}
