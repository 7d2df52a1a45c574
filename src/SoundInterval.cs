/*
 * Picks one random clip when enabled and plays it in cycles, each cycle playing it PlayingCount
 * times back to back. Steps chain through callbacks: PlayAudio starts the clip and a coroutine
 * that waits out the delay plus the clip's length, then calls the next step. The gap before each
 * cycle is a random value in offMin..offMax, drawn once or per cycle depending on
 * IsEveryDelayRandomized.
 */
using System.Collections;
using UnityEngine;

public class SoundInterval : MonoBehaviour
{
    [Header("Коллекция звуков")]
    public AudioClip[] S;
    
    [Space(10)]
    public float offMin = 5;
    public float offMax = 30;
    
    [Header("Параметры воспроизведения")]
    [Tooltip("Будет ли задержка перед первым вопроизведением")]
    public bool IsFirstDelayed;
    
    [Space(10)]
    [Tooltip("Количество воспроизведений")]
    public int PlayingCount;
    
    [Tooltip("Количество циклов")]
    public int NumberOfCycles;
    
    [Tooltip("Будет ли рандомизироваться задержка каждое воспроизведение, или только один раз, и будет использоваться фиксированно;")]
    public bool IsEveryDelayRandomized;


    /// <summary>
    /// Set in Awake from the AudioSource on this object; every clip plays through it.
    /// </summary>
    private AudioSource _sourceCached;

    private void Awake()
    {
        _sourceCached = GetComponent<AudioSource>();
    }
    
    private void OnEnable()
    {
        // The int Range excludes S.Length, so the index falls within S.
        PlayAllCycle(S[Random.Range(0, S.Length)], NumberOfCycles, Random.Range(offMin, offMax), IsFirstDelayed);
    }
    
    private void PlayAllCycle(AudioClip clip, int cycleCount, float delay, bool isFirstDelayed = true)
    {
        // Recursion ends when no cycles remain; NumberOfCycles 0 plays nothing.
        if (cycleCount <= 0) return;

        if (IsEveryDelayRandomized)
            PlayQueueWithDelay(clip, PlayingCount, delay, delegate
            {
                // A fresh delay for each cycle. The omitted argument defaults to true, so every
                // later cycle waits before its first play.
                PlayAllCycle(clip, cycleCount - 1, Random.Range(offMin, offMax));
            }, isFirstDelayed);
        else
            PlayQueueWithDelay(clip, PlayingCount, delay, delegate
            {
                // Reuses the delay drawn in OnEnable for every cycle.
                PlayAllCycle(clip, cycleCount - 1, delay);
            }, isFirstDelayed);
    }
    
    private void PlayQueueWithDelay(AudioClip clip, int countInQueue, float delay, System.Action callback, bool isFirst = true)
    {
        // After the cycle's last play, control returns to PlayAllCycle.
        if (countInQueue <= 0) { callback(); return; }

        // Only the first play waits. With PlayingCount 3, delay 10 and a 2 s clip, plays start at
        // 10, 12 and 14, and the cycle ends at 16.
        if (isFirst)
            PlayAudio(delay, clip, delegate
            {
                PlayQueueWithDelay(clip, countInQueue - 1, delay, callback, false);
            });
        else
            PlayAudio(0f, clip, delegate
            {
                PlayQueueWithDelay(clip, countInQueue - 1, delay, callback, false);
            });
    }
    
    private void PlayAudio(float delay, AudioClip clip, System.Action callback)
    {
        var clipLength = clip.length;

        _sourceCached.clip = clip;
        _sourceCached.PlayDelayed(delay);
        // The wait covers delay plus clip, so the callback fires when playback ends.
        StartCoroutine(DelayedCallback(clipLength + delay, callback));
    }
    
    private IEnumerator DelayedCallback(float clipLength, System.Action callback)
    {
        yield return new WaitForSeconds(clipLength);
        callback();
    }
}
