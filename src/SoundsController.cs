/*
 * Thin pass-through from game code to the sounds model for muting, one-shot and 3D sounds, timed
 * playback, group muting, listener mode and volume. The two methods that return a Master Audio
 * PlaySoundResult hand back the model's result unchanged.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class SoundsController : thelab.mvc.Controller<App>
{
    private SoundsModel _model { get { return app.model.Sounds; } }

    #region Game API

    public void MuteEverything()
    {
        _model.MuteEverything();
    }
    public void UnmuteEverything()
    {
        _model.UnmuteEverything();
    }

    public void PlayClickSound()
    {
        _model.PlayClickSound();
    }

    public void PlaySoundAndForget(string groupName, string varName)
    {
        _model.PlaySoundAndForget(groupName, varName);
    }

    public void PlaySoundAndForget(string groupName)
    {
        _model.PlaySoundAndForget(groupName);
    }

    public void PlaySound3DFollowTransformAndForget(string groupName, string varName, Transform transformToFollow)
    {
        _model.PlaySound3DFollowTransformAndForget(groupName, varName, transformToFollow);
    }

    public PlaySoundResult PlaySound(string groupName, string varName)
    {
       return _model.PlaySound(groupName, varName);
    }

    public PlaySoundResult PlaySoundForTime(string groupName, string varName, float time)
    {
        return _model.PlaySoundForTime(groupName, varName, time);
    }

    public void MuteGroup(string groupName)
    {
        _model.MuteGroup(groupName);
    }

    public void UnmuteGroup(string groupName)
    {
        _model.UnmuteGroup(groupName);
    }

    public void SetListenerMode(SoundsModel.ListenerMode mode)
    {
        // CaveModel and GameController switch between Menu and Cave modes through this method.
        _model.SetListenerMode(mode);
    }

    public void SetSoundsVolume(float value)
    {
        _model.SetSoundsVolume(value);
    }

    public void SetMusicVolume(float value)
    {
        _model.SetMusicVolume(value);
    }

    #endregion
}
