/*
 * Drives Time.timeScale through normal, timed alternate (slow motion by default), pause and debug
 * modes. Update measures unscaled frame time, ramps the current scale toward its target at 2 units
 * per real second while a linear transition is on, and ends an alternate period once its real-time
 * duration passes. Pause is reference-counted: the first request saves the speed state and sets
 * the scale to 0, and the last release restores it. ForceUnpause restores the state at once and
 * clears the count. Each scale change goes through SetTimeScale, and pause changes notify
 * GameManager.
 */
using UnityEngine;

public class TimeScaleManager : MonoBehaviour
{
    private const float PAUSE_TIMESCALE = 0.0F;
    private const float DEFAULT_TIMESCALE = 1.0F;
    private const float SLOW_MOTION_COMBAT_SCALE = 0.25f;

    private enum PlaySpeedType
    {
        NORMAL,
        ALTERNATE,
        PAUSE,
        DEBUG,
    }

    private PlaySpeedType currentPlaySpeedType = PlaySpeedType.NORMAL;
    private float timeOnAlternateTimeScale = 0F;
    private float alternateTimeScaleDuration = 0F;
    private float originalFixedDeltaTime = 0F;
    private float lastRealtimeCurrentTime = 0F;
    /// <summary>
    /// This is static so other code can read the unscaled delta. Every instance's Update writes it.
    /// </summary>
    private static float realtimeDeltaTime = 0F;
    private float currentTimeScale;
    private float timeScaleTarget;
    private bool linearTransitionOn = false;
    private bool transitionFromAlternateWithLinearTransition;

    // Before Pause
    private bool beforePause_LinearTransitionOn = false;
    private float beforePause_TimeScaleTarget;
    private float beforePause_CurrentTimeScale;
    private PlaySpeedType beforePause_CurrentPlaySpeedType = PlaySpeedType.NORMAL;

    /// <summary>
    /// The first instance to run Awake becomes Instance. Later ones only log a warning but still
    /// run Update.
    /// </summary>
    private static TimeScaleManager instance = null;
    public static TimeScaleManager Instance
    {
        get { return instance; }
    }

    public static float RealtimeDeltaTime
    {
        get { return realtimeDeltaTime; }
    }

    public int PauseSubcribesCount
    {
        get { return pauseSubcribesCount; }
        set { pauseSubcribesCount = value; } 
    }

    private int pauseSubcribesCount = 0;
    private bool isPaused = false;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[TimeScaleManager] TimeScaleManager has multiple instances and it should have only one.", this);
        }

        // Captured before any change so SetTimeScale always scales from the unscaled physics step.
        originalFixedDeltaTime = Time.fixedDeltaTime;
        currentPlaySpeedType = PlaySpeedType.NORMAL;
        timeOnAlternateTimeScale = 0F;
        alternateTimeScaleDuration = 0F;
        currentTimeScale = Time.timeScale;
        timeScaleTarget = currentTimeScale;
        linearTransitionOn = false;
        // Defaults to a ramped exit so an alternate period eases back to 1 unless a caller asks
        // otherwise.
        transitionFromAlternateWithLinearTransition = true;
    }

    void Start()
    {
    }

    public void OnDestroy()
    {
    }

    void Update()
    {
        float realtimeCurrentTime = Time.realtimeSinceStartup;
        // lastRealtimeCurrentTime starts at 0, so the first frame's delta is the time since
        // startup, capped by maximumDeltaTime.
        realtimeDeltaTime = Mathf.Min(Time.maximumDeltaTime, realtimeCurrentTime - lastRealtimeCurrentTime);
        lastRealtimeCurrentTime = realtimeCurrentTime;

        if (currentPlaySpeedType != PlaySpeedType.PAUSE)
        {
            // Example: going from 0.25 to 1 takes 0.375 real seconds. With a 0.02 s delta, one
            // step moves 0.25 to 0.29.
            if ((linearTransitionOn) && !Mathf.Approximately(currentTimeScale, timeScaleTarget))
            {
                if (timeScaleTarget > currentTimeScale)
                {
                    currentTimeScale += 2.0f * realtimeDeltaTime;

                    if (currentTimeScale > timeScaleTarget)
                    {
                        currentTimeScale = timeScaleTarget;
                    }
                }
                else
                {
                    currentTimeScale -= 2.0f * realtimeDeltaTime;

                    if (currentTimeScale < timeScaleTarget)
                    {
                        currentTimeScale = timeScaleTarget;
                    }
                }

                SetTimeScale(currentTimeScale);
            }

            if (currentPlaySpeedType == PlaySpeedType.ALTERNATE)
            {
                // Measured in real time, including the ramp-in. Paused time is excluded by the
                // outer check.
                timeOnAlternateTimeScale += realtimeDeltaTime;
                if (timeOnAlternateTimeScale > alternateTimeScaleDuration)
                {
                    // Set before the reset so ResetTimeScale either leaves the ramp to Update or
                    // snaps straight to 1.
                    linearTransitionOn = transitionFromAlternateWithLinearTransition;
                    ResetToNormalSpeedType();
                }
            }
        }
    }

    /// <summary>
    /// A call during an active alternate period restarts its timer and replaces its target.
    /// </summary>
    public void StartAlternateTimeScale(float duration, float alternateTimeScale = SLOW_MOTION_COMBAT_SCALE, bool immediate = false, bool transitionFromAlternateImmediate = false)
    {
        if (currentPlaySpeedType != PlaySpeedType.PAUSE)
        {
            timeScaleTarget = alternateTimeScale;

            if (immediate)
            {
                currentTimeScale = alternateTimeScale;
                SetTimeScale(alternateTimeScale);
            }

            alternateTimeScaleDuration = duration;
            currentPlaySpeedType = PlaySpeedType.ALTERNATE;
            timeOnAlternateTimeScale = 0F;
            // A non-immediate start ramps from whatever the current scale is.
            linearTransitionOn = !immediate;
            transitionFromAlternateWithLinearTransition = !transitionFromAlternateImmediate;
        }
        else
        {
            Debug.LogError("[TimeScaleManager] Trying to change time scale to alternate during pause state!", this);
        }
    }

    public void ResetToNormalSpeedType()
    {
        currentPlaySpeedType = PlaySpeedType.NORMAL;
        ResetTimeScale();
    }

    public bool IsCurrentlyOnNormalSpeedType()
    {
        return currentPlaySpeedType == PlaySpeedType.NORMAL;
    }

    private void ResetTimeScale()
    {
        timeScaleTarget = DEFAULT_TIMESCALE;
        // While ramping, only the target changes. Update keeps ramping even after the mode returns
        // to NORMAL.
        if (!linearTransitionOn)
        {
            currentTimeScale = timeScaleTarget;
            SetTimeScale(currentTimeScale);
        }
    }

    public void DebugTimeScale(float debugCurrentTimeScale)
    {
        // DEBUG has no timer and stays until another call changes the mode.
        currentPlaySpeedType = PlaySpeedType.DEBUG;
        linearTransitionOn = false;
        timeScaleTarget = debugCurrentTimeScale;
        currentTimeScale = timeScaleTarget;
        SetTimeScale(currentTimeScale);
    }

    public void Pause(bool pause)
    {
        if (pause)
        {
            // Example: Pause(true) twice and then Pause(false) once keeps the game paused. A
            // second Pause(false) restores speed.
            PauseSubcribesCount++;
        }
        else if (!pause && pauseSubcribesCount > 0)
        {
            PauseSubcribesCount--;
        }

        // The snapshot is taken only on entering the paused state, so nested requests don't
        // overwrite it.
        if (!isPaused && PauseSubcribesCount > 0)
        {
            beforePause_LinearTransitionOn = linearTransitionOn;
            beforePause_TimeScaleTarget = timeScaleTarget;
            beforePause_CurrentTimeScale = currentTimeScale;
            beforePause_CurrentPlaySpeedType = currentPlaySpeedType;

            currentPlaySpeedType = PlaySpeedType.PAUSE;
            linearTransitionOn = false;
            timeScaleTarget = PAUSE_TIMESCALE;
            currentTimeScale = timeScaleTarget;
            SetTimeScale(currentTimeScale);

            GameManager.Instance.UpdateGameplayState();

            isPaused = true;
        }
        else if (isPaused && PauseSubcribesCount == 0)
        {
            linearTransitionOn = beforePause_LinearTransitionOn;
            timeScaleTarget = beforePause_TimeScaleTarget;
            currentPlaySpeedType = beforePause_CurrentPlaySpeedType;
            // A ramp that was in progress resumes from its saved mid-ramp scale. Otherwise the
            // scale snaps to the saved target.
            if (!linearTransitionOn)
            {
                currentTimeScale = timeScaleTarget;
            }
            else
            {
                currentTimeScale = beforePause_CurrentTimeScale;
            }
            SetTimeScale(currentTimeScale);

            GameManager.Instance.UpdateGameplayState();

            isPaused = false;
        }
    }

    /// <summary>
    /// Ignores the request count, so earlier Pause(true) callers are released as well.
    /// </summary>
    public void ForceUnpause()
    {
        if (isPaused)
        {
            linearTransitionOn = beforePause_LinearTransitionOn;
            timeScaleTarget = beforePause_TimeScaleTarget;
            currentPlaySpeedType = beforePause_CurrentPlaySpeedType;
            if (!linearTransitionOn)
            {
                currentTimeScale = timeScaleTarget;
            }
            else
            {
                currentTimeScale = beforePause_CurrentTimeScale;
            }
            SetTimeScale(currentTimeScale);

            isPaused = false;
            pauseSubcribesCount = 0;

            GameManager.Instance.UpdateGameplayState();
        }
    }

    private void SetTimeScale(float newTimeScale)
    {
        Time.timeScale = newTimeScale;
        // Keeps physics steps per scaled second constant. At 0.25 with a 0.02 s original step,
        // fixedDeltaTime becomes 0.005.
        Time.fixedDeltaTime = originalFixedDeltaTime * newTimeScale;
    }
}
