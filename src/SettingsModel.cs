/*
 * Holds player settings and applies each one as it is set. Language goes through I2's
 * LocalizationManager, frame rate and vSync go through Unity, and FPS HUD visibility is a
 * GameObject toggle. Sound and music levels are stored in the data model and forwarded to the
 * sounds controller. Initialize restores the language and HUD state, and language or VR changes
 * raise OnSettingsChanged. The string and next/previous properties feed menu toggles.
 */
using System;
using UnityEngine;
using I2.Loc;
using thelab.mvc;

public class SettingsModel : Model<App> {

    public Action OnSettingInitialized = () => {};
    public Action OnSettingsChanged = () => {};

    public Localization CurrentLocalization {
		// Any other value is stored and still raises OnSettingsChanged, but it leaves the active
		// I2 language unchanged.
		set {
            _localization = value;
            switch (_localization) {
                case Localization.Russian:
                    LocalizationManager.CurrentLanguage = "Russian (Russia)";
                    break;
                case Localization.English:
                    LocalizationManager.CurrentLanguage = "English (United States)";
                    break;
            }

            OnSettingsChanged();
        }
        get {
            return _localization;
        }
	}

    /// <summary>
    /// Maps the language name stored under the I2 Language preference back to the enum. A missing
    /// key or any unrecognized name falls back to the controller's default.
    /// </summary>
    private Localization GetLocalizationFromPrefs() {
        if (!PlayerPrefs.HasKey("I2 Language")) {
            return app.controller.Settings.DefaultLocalization;
        }
        switch(PlayerPrefs.GetString("I2 Language")) {
            case "Russian (Russia)":
                return Localization.Russian;
            case "English (United States)":
                return Localization.English;
            default:
                return app.controller.Settings.DefaultLocalization;
        }
    }

	public int TargetFrameRate {
		get {
            return Application.targetFrameRate;
        }

		// A nonzero vSyncCount makes Unity ignore targetFrameRate, so vSync is used only for
		// exactly 60. For 30, vSync is off and the target of 30 applies.
		set {
            QualitySettings.vSyncCount = value == 60 ? 1 : 0;
            Application.targetFrameRate = value;
		}
	}

    public bool IsVRActive {
        get {
            return _isVrActive;
        }

        set {
            _isVrActive = value;
            OnSettingsChanged();
        }
    }

    /// <summary>
    /// Backed by the active state of the FPS HUD object, so the serialized _fpsHUD must be
    /// assigned.
    /// </summary>
    public bool IsFpsHUDActive {
        get {
            return _fpsHUD.gameObject.activeSelf;
        }

        set {
            _fpsHUD.gameObject.SetActive(value);
        }
    }

    public float SoundLevel {
        get {
            return app.model.Data.Settings.GetData().SoundsVolume;
        }
        set {
            app.model.Data.Settings.SetSoundsVolume(value);
            app.controller.Sounds.SetSoundsVolume(value);
        }
    }

    public float MusicLevel {
        get {
            return app.model.Data.Settings.GetData().MusicVolume;
        }
        set {
            app.model.Data.Settings.SetMusicVolume(value);
            app.controller.Sounds.SetMusicVolume(value);
        }
    }
    [Tooltip("Set to -1 for NeverSleep")]
    [SerializeField]
    public int _sleepTimeout;

    private Localization _localization;

    [SerializeField]
    private HUDFPS _fpsHUD;

    private bool _isVrActive;

    /// <summary>
    /// Applies the inspector sleep timeout once at startup.
    /// </summary>
    public override void Awake() {
        base.Awake();

        Screen.sleepTimeout = _sleepTimeout;
    }

    /// <summary>
    /// Without a stored language the passed default is used. _isVrActive is set on the field, so
    /// unlike the IsVRActive setter it raises no OnSettingsChanged; the language setter does raise
    /// it, before OnSettingInitialized.
    /// </summary>
    public void Initialize(Localization defaultLocalization, bool isVRActive) {
        if (!PlayerPrefs.HasKey("I2 Language")) {
            CurrentLocalization = defaultLocalization;
        } else {
            CurrentLocalization = GetLocalizationFromPrefs();
        }
        _isVrActive = isVRActive;
        IsFpsHUDActive = app.model.Data.Configuration.General.IsFpsHUDActive;
        OnSettingInitialized();
    }

    public string LocalizationToString {
        get {
            switch (CurrentLocalization) {
                case Localization.Russian:
                    return "Русский";
                case Localization.English:
                    return "English";
                default:
                    return "UNKNOWN";
            }
        }
    }

    public string VRActiveToString {
        get {
            if (IsVRActive == false) {
                return "ОТКЛ.";
            } else if (IsVRActive == true) {
                return "ВКЛ.";
            } else {
                return "UNKNOWN";
            }
        }
    }

    public Localization NextLocalization {
        get {
            switch (CurrentLocalization) {
                case Localization.Russian:
                    return Localization.English;
                case Localization.English:
                    return Localization.Russian;
                default:
                    return Localization.None;
            }
        }
    }

    /// <summary>
    /// With only two languages in the cycle, previous and next are the same.
    /// </summary>
    public Localization PrevLocalization {
        get { return NextLocalization; }
    }

    public bool NextVrActive {
        get {
            return !IsVRActive;
        }
    }

    public bool PrevVrActive {
        get { return NextVrActive; }
    }
}
