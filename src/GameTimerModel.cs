/*
 * Counts a round's time down on a coroutine and reports changes through events. StartTimer refills
 * the remaining time from TotalTime and restarts the countdown, StopTimer pauses it, ResumeTimer
 * continues from what remains, and AddSeconds raises the total and restarts. Each physics step
 * lowers CurrentTimerTime by the fixed timestep until it reaches zero or below, and then
 * OnTimerEnded fires.
 */
using System;
using System.Collections;
using thelab.mvc;
using UnityEngine;

public class GameTimerModel : Model<App>
{
    /// <summary>
    /// Empty default handlers let every event be raised without a null check.
    /// </summary>
    public event Action OnTimerStarted = () => { };
    public event Action OnTimerStopped = () => { };
    public event Action OnTimerEnded = () => { };
    public event Action<float> OnTimerChanged = (a) => { };

    public int TotalTime {get; private set;}
    public float StartTimerTime { get; private set; }
    public float CurrentTimerTime { get; private set; }
    public bool IsStopped {get; private set;}

    private Coroutine _timerCoroutine;

    public void SetTimerTotalSeconds(int seconds)
    {
        TotalTime = seconds;
    }

    public void StartTimer()
    {
        IsStopped = false;
        StartTimerTime = Time.time;
        CurrentTimerTime = TotalTime;
        if (_timerCoroutine != null)
        {
            StopCoroutine(_timerCoroutine);   
        }

        _timerCoroutine = StartCoroutine(TimerCoroutine());
        OnTimerStarted();
    }

    public void StopTimer()
    {
        if (_timerCoroutine == null)
        {
            return;
        }

        IsStopped = true;
        StopCoroutine(_timerCoroutine);
        OnTimerStopped();
    }

    public void AddSeconds(int seconds)
    {
        // The seconds extend the total, not the remainder: with a total of 60 and 20 left,
        // AddSeconds(10) restarts the countdown at 70.
        SetTimerTotalSeconds(TotalTime + seconds);
        StartTimer();
    }

    public void ResumeTimer()
    {
        if (_timerCoroutine != null)
        {
            StopCoroutine(_timerCoroutine);
        }

        _timerCoroutine = StartCoroutine(TimerCoroutine());
        IsStopped = false;
        OnTimerStarted();
    }

    private IEnumerator TimerCoroutine()
    {
        while (CurrentTimerTime > 0)
        {
            CurrentTimerTime -= Time.fixedDeltaTime;
            OnTimerChanged(CurrentTimerTime);
            yield return new WaitForFixedUpdate();
        }

        OnTimerEnded();
    }
}
