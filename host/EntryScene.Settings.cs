// Settings and sound in _entry (issue "Settings, sound and language"): the settings model's
// inspector values, the UI click sound, and the listener modes: each mode's view switches its
// sound groups (AudioGroupsProxy) or the menu's ambient sounds (SoundInterval) on and off.
using UnityEngine;
using UnityEngine.Events;
using static Host.Inspector;

namespace Host
{
    public static partial class EntryScene
    {
        static partial void BuildSettingsParts(App app)
        {
            app.GetComponentInChildren<SettingsModel>()._sleepTimeout = -1; // never sleep
            app.GetComponentInChildren<SoundsModel>().Set("_uiButtonClickSound", "UI-Button");

            // The modes view sits under AppView, and every mode view and sound group built below
            // is its child.
            var modes = Add<AudioListenerModesView>(app.GetComponentInChildren<AppView>(), "Audio");
            // The game proxy holds two groups, Game and LevelWin; the cave proxy holds only Cave.
            var game = Groups(modes, "GameSounds", "Game", "LevelWin");
            var cave = Groups(modes, "CaveSounds", "Cave");

            var menu = Mode(modes, SoundsModel.ListenerMode.Menu);
            var ambient = Add<AudioSource>(menu, "MenuAmbient").gameObject;
            // The ambient object starts inactive, so its SoundInterval stays idle until the menu
            // mode turns it on.
            ambient.SetActive(false);
            var interval = ambient.AddComponent<SoundInterval>();
            interval.S = new[] { Resources.Load<AudioClip>("Sounds/Birds"), Resources.Load<AudioClip>("Sounds/Wind") };
            interval.IsFirstDelayed = true;
            interval.PlayingCount = 1;
            interval.NumberOfCycles = 1000;
            interval.IsEveryDelayRandomized = true;
            // Entering the menu starts the ambient sounds and mutes both proxies. Leaving the menu
            // only stops the ambient sounds; the proxies are unmuted when the game or cave mode is
            // entered.
            menu.ModeEnabledEvent.AddListener(() => ambient.SetActive(true));
            menu.ModeEnabledEvent.AddListener(game.Mute);
            menu.ModeEnabledEvent.AddListener(cave.Mute);
            menu.ModeDisabledEvent.AddListener(() => ambient.SetActive(false));

            // The game and cave modes are wired the same way: entering a mode unmutes its own
            // groups, and leaving it mutes them again.
            foreach (var (mode, groups) in new[] { (SoundsModel.ListenerMode.Game, game), (SoundsModel.ListenerMode.Cave, cave) })
            {
                var view = Mode(modes, mode);
                view.ModeEnabledEvent.AddListener(groups.Unmute);
                view.ModeDisabledEvent.AddListener(groups.Mute);
            }
        }

        static AudioListenerModeView Mode(Component parent, SoundsModel.ListenerMode mode)
        {
            var view = Add<AudioListenerModeView>(parent, mode + "Mode");
            view.Mode = mode;
            // Each mode view gets its own new events, and the listeners in BuildSettingsParts are
            // added to these.
            view.ModeEnabledEvent = new UnityEvent();
            view.ModeDisabledEvent = new UnityEvent();
            return view;
        }

        static AudioGroupsProxy Groups(Component parent, string name, params string[] groups)
        {
            var proxy = Add<AudioGroupsProxy>(parent, name);
            // The params names are copied into a new list, which becomes the proxy's _groups.
            return proxy.Set("_groups", new System.Collections.Generic.List<string>(groups));
        }
    }
}
