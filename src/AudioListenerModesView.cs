using thelab.mvc;

/// <summary>
/// Follows SoundsModel's listener mode: the AudioListenerModeView children of the old mode are
/// disabled, then those of the new mode enabled.
/// </summary>
public class AudioListenerModesView : View<App>
{
    public override void Awake()
    {
        base.Awake();
        app.model.Sounds.OnListenerModeChanged += OnListenerModeChanged;
    }

    private void OnDestroy()
    {
        app.model.Sounds.OnListenerModeChanged -= OnListenerModeChanged;
    }

    private void OnListenerModeChanged(SoundsModel.ListenerMode oldMode, SoundsModel.ListenerMode newMode)
    {
        var views = GetComponentsInChildren<AudioListenerModeView>(true);
        foreach (var view in views)
            if (view.Mode == oldMode) view.DisableMode();
        foreach (var view in views)
            if (view.Mode == newMode) view.EnableMode();
    }
}
