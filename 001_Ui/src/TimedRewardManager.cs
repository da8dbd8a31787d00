/*
 * A single scene-wide instance holds the task list, the current task index, the difficulty and the
 * completed step count, all set in the Inspector. It exposes them read-only; CurrentTask picks the
 * task at the current index.
 */
using UnityEngine;

/// <summary>
/// Holds the current daily task, its difficulty and the steps completed so far.
/// </summary>
public class TimedRewardManager : MonoBehaviour
{
    private static TimedRewardManager instance;
    public static TimedRewardManager Instance => instance;

    [SerializeField]
    private TaskData[] tasks;
    /// <summary>
    /// With an index at or above the task count, CurrentTask is null (for example, index 3 with 3
    /// tasks). A negative index is not caught and makes CurrentTask throw.
    /// </summary>
    [SerializeField]
    private int currentTaskIndex;
    [SerializeField]
    private int currentTaskDifficulty;
    [SerializeField]
    private int completedTaskSteps;

    /// <summary>
    /// Null when no tasks are set up.
    /// </summary>
    public TaskData CurrentTask => this.tasks != null && this.currentTaskIndex < this.tasks.Length ? this.tasks[this.currentTaskIndex] : null;
    /// <summary>
    /// The difficulty is a plain int rather than a TaskData.TaskDifficulty.
    /// </summary>
    public int CurrentTaskDifficulty => this.currentTaskDifficulty;
    public int CompletedTaskSteps => this.completedTaskSteps;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[TimedRewardManager] TimedRewardManager has multiple instances and it should have only one.", this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public enum TimedRewardState
    {
        NotAvaible,
        WaitTime,
        ReadyToBeCollected
    }
}
