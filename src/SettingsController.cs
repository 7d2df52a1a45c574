/*
 * At Start, sets up settings with a default localization chosen from the system language and a
 * public VR flag. Later setting changes are forwarded to the settings model, while DisableAds goes
 * to the saved settings data instead.
 */
using UnityEngine;

public class SettingsController : thelab.mvc.Controller<App>
{
    void Start()
    {
        InitDefaultSettings();
    }

    public void InitDefaultSettings()
    {
        app.model.Settings.Initialize(
            defaultLocalization: DefaultLocalization,
            isVRActive: DefaultIsVRActive
            );
    }

    public bool DefaultIsVRActive;
    public Localization DefaultLocalization
    {
        get
        {
            // Russian, Belarusian and Ukrainian systems get the Russian localization; every other
            // language, including unknown, gets English.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                case SystemLanguage.Belarusian:
                case SystemLanguage.Ukrainian:
                    return Localization.Russian;
                default:
                    return Localization.English;
            }
        }
    }

    #region Game API

    public void SetLocalization(Localization local)
    {
        app.model.Settings.CurrentLocalization = local;
    }

    public void SetFrameRate(int frames)
    {
        app.model.Settings.TargetFrameRate = frames;
    }

    public void SetVrActive(bool isVrActive)
    {
        app.model.Settings.IsVRActive = isVrActive;
    }

    public void SetSoundLevel(float soundLevel)
    {
        app.model.Settings.SoundLevel = soundLevel;
    }

    public void SetMusicLevel(float musicLevel)
    {
        app.model.Settings.MusicLevel = musicLevel;
    }
    public void DisableAds()
    {
        // Unlike the other setters, this writes to app.model.Data.Settings rather than
        // app.model.Settings.
        app.model.Data.Settings.DisableAds();
    }

    #endregion
}
