/*
 * Holds the settings in one SettingsData object that serves as both the live state and the saved
 * data; each setter changes one field and calls CallOnUpdate.
 */
using UnityEngine;

public class SettingsDataModel : AbstractSavableDataModel<SettingsData> {

    [SerializeField]
    private SettingsData _data;
    /// <summary>
    /// These inspector values are used only to build default settings when nothing has been saved.
    /// </summary>
    [Range(0f, 1f)] public float DefaultSoundsVolume = 0.7f;
    [Range(0f, 1f)] public float DefaultMusicVolume = 0.7f;

    public bool AdsDisabled {
        get { return _data.AdsDisabled; }
    }

    public void SetControlMode(ControlMode mode) {
        _data.ControlMode = mode;
        CallOnUpdate();
    }
    
    public void SetSoundsVolume(float value) {
        // Clamped to the range 0 to 1, so 1.3 is stored as 1.
        _data.SoundsVolume = Mathf.Clamp01(value);
        CallOnUpdate();
    }

    public void SetMusicVolume(float value) {
        _data.MusicVolume = Mathf.Clamp01(value);
        CallOnUpdate();
    }

    public void DisableAds() {
        // Disabling is one-way, and a repeat call triggers no update.
        if (AdsDisabled)
            return;

        _data.AdsDisabled = true;
        CallOnUpdate();
    }

    public override string Key {
        get { return DataModel.SETTINGS; }
    }

    public override SettingsData GetData() {
        return _data;
    }

    public override SettingsData GetDefaultData() {
        // Passes the inspector default volumes and false as the last argument.
        return new SettingsData(DefaultSoundsVolume, DefaultMusicVolume, false);
    }

    public override void Initialize(SettingsData data) {
        _data = data;
    }
}
