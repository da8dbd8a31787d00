/*
 * Inspector-edited data for one task. Read-only properties expose the description format and a set
 * of difficulty levels; each level holds a target game state and a step count.
 */
using System;
using UnityEngine;

/// <summary>
/// A daily task: a description format string ({0} total steps, {1} target level title) and its
/// difficulty levels.
/// </summary>
[Serializable]
public class TaskData
{
    [SerializeField]
    private string description;
    [SerializeField]
    private DifficultyData[] difficultyDatas;

    public string Description
    {
        get
        {
            return this.description;
        }
    }
    public DifficultyData[] DifficultyDatas
    {
        get
        {
            return this.difficultyDatas;
        }
    }

    /// <summary>
    /// Unity serializes enum fields as their underlying numbers (Easy 0, Medium 1, Hard 2), so
    /// reordering these members changes what existing assets mean.
    /// </summary>
    public enum TaskDifficulty
    {
        Easy,
        Medium,
        Hard
    }

    [Serializable]
    public class DifficultyData
    {
        [SerializeField]
        private TaskDifficulty difficulty;
        [SerializeField]
        private GameState.STATE targetGameState;
        /// <summary>
        /// The step count is the number that fills {0} of the description format.
        /// </summary>
        [SerializeField]
        private int totalSteps;

        public TaskDifficulty Difficulty
        {
            get
            {
                return this.difficulty;
            }
        }
        public GameState.STATE TargetGameState
        {
            get
            {
                return this.targetGameState;
            }
        }
        public int TotalSteps
        {
            get
            {
                return this.totalSteps;
            }
        }
    }
}
