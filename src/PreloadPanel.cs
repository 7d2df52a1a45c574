/*
 * Loading screen whose progress bar eases toward a target each frame for as long as the panel is
 * enabled. While a location is loading, the target blends scene loading, point generation and
 * object spawning by the three proportion fields; otherwise it follows scene loading alone. If the
 * panel is visible, Hide jumps the bar to full, fades the panel and fires OnHide after the fade
 * time.
 */
using System.Collections;
using ObreMex.SuperInvoke;
using thelab.mvc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class PreloadPanel : View<App> {
    public UnityEvent OnShow;
    public UnityEvent OnHide;

    public UIWidget PanelWidget;
    public float ProgressbarSmooth = 5f;
    public Slider Proggressbar;

    public UIWidget BlockWidget;

    [Header("Progressbar proportion")]
    public float SceneLoading;
    public float PointsGeneration;
    public float ObjectsSpawn;

    private bool _started = false;

    private float pointsGenerationProgress {
        get { return app.view.Game.Scene.CurrentLocation != null ? app.view.Game.Scene.CurrentLocation.GetLoadingProgress() : 0; }
    }

    private float objectsSpawnProgress {
        get { return app.view.Game.Scene.LoadingProgress; }
    }

    private float sceneLoadingProgress {
        get { return app.model.Scenes.LoadingProgress; }
    }

    private float totalProgress {
        // Weighted sum, clamped to 0–1 by the caller. With SceneLoading 0.5, PointsGeneration 0.3
        // and ObjectsSpawn 0.2, and progress values of 1, 0.5 and 0, the target is 0.5 + 0.15 + 0
        // = 0.65.
        get { return objectsSpawnProgress* ObjectsSpawn + pointsGenerationProgress * PointsGeneration + sceneLoadingProgress * SceneLoading; }
    }

    private bool isLocationLoading {
        get { return app.model.Game.Status != null; }
    }

    private void OnEnable() {
        Proggressbar.value = 0;
        StartCoroutine(LoadingCoroutine());
    }

    private void OnDisable() {
        StopAllCoroutines();
    }

    IEnumerator LoadingCoroutine() {
        while (true) {

            var targetValue = Mathf.Clamp01(isLocationLoading ? totalProgress : sceneLoadingProgress);
            var smooth = isLocationLoading ? ProgressbarSmooth : 1;

            // Lerp moves the bar by a fraction Time.deltaTime × smooth of the remaining gap each
            // frame; at 60 fps with smooth 5, that is about 8% of the gap per frame.
            Proggressbar.value = Mathf.Lerp(Proggressbar.value, targetValue, Time.deltaTime * smooth);
            yield return new WaitForEndOfFrame();
        }
    }

    public void Show() {

        PanelWidget.Show();

        OnShow.Invoke();
    }

    public void Hide() {
        if (!PanelWidget.isVisible)
            return;
        StopAllCoroutines();
        Proggressbar.value = 1;
        StartCoroutine(HideCoroutine());
    }

    IEnumerator HideCoroutine() {
        yield return new WaitForEndOfFrame();
        PanelWidget.HideWidget();

        SuperInvoke.Run(() => {
            OnHide.Invoke();
        }, PanelWidget.fadeTime);

        // The block widget's visibility is checked at this point, and the widget is hidden after
        // the same fade delay only if it was visible.
        if (!BlockWidget.isVisible)
            yield break;

        SuperInvoke.Run(() => {
            BlockWidget.HideWidget();
        }, PanelWidget.fadeTime);
    }

}
