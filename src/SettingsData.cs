/*
 * Serializable player settings; the constructor sets both volumes and the ads flag and always
 * starts ControlMode at None.
 */
using System;
using UnityEngine;

[Serializable]
public class SettingsData : Data
{
    public ControlMode ControlMode;
    
    public float SoundsVolume;
    public float MusicVolume;
    public bool AdsDisabled;
    

    public SettingsData(float soundsVolume, float musicVolume,bool adsDisabled)
    {
        ControlMode = ControlMode.None;
        SoundsVolume = soundsVolume;
        MusicVolume = musicVolume;
        AdsDisabled = adsDisabled;

    }
}
