/*
 * Wraps Master Audio for the rest of the game: muting, volume levels, and playing sounds by group
 * and optional variation name at full volume. Each play call skips null or empty group names. It
 * also tracks a listener mode, starting in Menu, and announces each change. PlaySoundForTime adds
 * a coroutine that stops the played variation after a given time.
 */
using System;
using System.Collections;
using DarkTonic.MasterAudio;
using DoozyUI;
using thelab.mvc;
using UnityEngine;

public class SoundsModel : Model<App> {
    [SoundGroupAttribute]
    [SerializeField]
    private string _uiSoundGroup = "UI";

    [SerializeField, SoundGroup]
    private string _gameSoundGroup = "Game";

    [SoundGroupAttribute]
    [SerializeField]
    private string _shellsSoundGroup = "Shells";

    [SerializeField, SoundGroup]
    private string _buffsSoundGroup = "Buffs";

    [SerializeField]
    private string _uiButtonClickSound;

    private ListenerMode _currentListenerMode = ListenerMode.None;

    /// <summary>
    /// Receives the previous mode first and the new one second. It starts with an empty delegate,
    /// so it can be raised without a null check.
    /// </summary>
    public event Action<ListenerMode, ListenerMode> OnListenerModeChanged = (a, b) => {};

    private void Start() {
        SetListenerMode(ListenerMode.Menu);
    }

    public void MuteEverything() {
        MasterAudio.MuteEverything();
    }

    public void UnmuteEverything() {
        MasterAudio.UnmuteEverything();
    }

    public void PlayClickSound() {
        UIAnimator.PlaySound(_uiButtonClickSound, UIManager.isSoundOn);
    }

    public void PlaySoundAndForget(string groupName, string varName) {
        if (string.IsNullOrEmpty(groupName)) return;

        MasterAudio.PlaySoundAndForget(
            soundType: groupName,
            volumePercentage: 1f,
            variationName: varName
        );
    }

    public void PlaySoundAndForget(string groupName) {
        if (string.IsNullOrEmpty(groupName)) return;

        MasterAudio.PlaySoundAndForget(
            soundType: groupName,
            volumePercentage: 1f
        );
    }

    /// <summary>
    /// Returns null for an empty group name; otherwise it returns whatever Master Audio's PlaySound
    /// returns.
    /// </summary>
    public PlaySoundResult PlaySound(string groupName, string varName) {
        if (string.IsNullOrEmpty(groupName)) return null;

        return MasterAudio.PlaySound(
            soundType: groupName,
            volumePercentage: 1f,
            variationName: varName
        );
    }

    /// <summary>
    /// The delay is counted with WaitForSecondsRealtime, so Time.timeScale does not stretch it.
    /// When Master Audio returns no result, nothing is scheduled and null is returned.
    /// </summary>
    public PlaySoundResult PlaySoundForTime(string groupName, string varName, float time) {
        if (string.IsNullOrEmpty(groupName)) return null;

        var result = MasterAudio.PlaySound(
            soundType: groupName,
            volumePercentage: 1f,
            variationName: varName
        );

        if (result == null) return null;

        StartCoroutine(StopVariationCoroutine(result.ActingVariation, time));

        return result;
    }


    public void PlaySound3DFollowTransformAndForget(string groupName, string varName, Transform transformToFollow) {
        if (string.IsNullOrEmpty(groupName)) return;

        MasterAudio.PlaySound3DFollowTransformAndForget(
            soundType: groupName,
            sourceTrans: transformToFollow,
            volumePercentage: 1f,
            variationName: varName
        );
    }

    private IEnumerator StopVariationCoroutine(SoundGroupVariation variation, float delay) {
        yield return new WaitForSecondsRealtime(delay);
        variation.Stop();
    }

    public void MuteGroup(string groupName) {
        if (string.IsNullOrEmpty(groupName)) return;
        MasterAudio.MuteGroup(groupName);
    }

    public void UnmuteGroup(string groupName) {
        if (string.IsNullOrEmpty(groupName)) return;
        MasterAudio.UnmuteGroup(groupName);
    }

    /// <summary>
    /// Repeated calls with the current mode do nothing. The event fires before the field updates;
    /// the first call, from Start, raises it with None and then Menu.
    /// </summary>
    public void SetListenerMode(ListenerMode mode) {
        if (_currentListenerMode == mode) {
            return;
        }

        OnListenerModeChanged(_currentListenerMode, mode);

        _currentListenerMode = mode;
    }

    /// <summary>
    /// Values outside 0 to 1 are clamped: 1.4 becomes 1 and -0.2 becomes 0.
    /// </summary>
    public void SetSoundsVolume(float value) {
        MasterAudio.MasterVolumeLevel = Mathf.Clamp01(value);
    }

    public void SetMusicVolume(float value) {
        MasterAudio.PlaylistMasterVolume = Mathf.Clamp01(value);
    }

    public enum ListenerMode {
        None,
        Menu,
        Game,
        Cave,
    }
}
