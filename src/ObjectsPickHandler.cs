/*
 * Picks an item when the player dwells on it. Each LateUpdate it reads the first item from the
 * player's pick collider and adds up time while that same item stays first. Once the total passes
 * PickObjectTime, the scene is told the item was tapped. The target widget scales to Scale while
 * dwelling and back to 1 otherwise.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using thelab.mvc;

public class ObjectsPickHandler : View<App>
{
    #region Datamembers
    public float PickObjectTime;
    public float Radius;


    public Image Target;
    public Image Bg;

    [Header("Scaling")]
    public RectTransform ScalableWidget;
    public float Scale, ScaleTime;
    public Ease ScaleEase;

    private ItemView _previousItem;
    private ItemView _currentItem;
    private float _timer;

    private Tweener _scaleTweener;
    #endregion

    #region framework methods
    private void LateUpdate()
    {
        if (app.view.Game.Player.PickCollider == null)
        {
            return;
        }

        _currentItem = app.view.Game.Player.PickCollider.GetFirstItem();

        // On the first frame over a new item, the item is only recorded; timing starts on the next
        // frame.
        if (_currentItem != null && _currentItem == _previousItem)
        {
            SetActive(true);
            _timer += Time.deltaTime;
        }
        else
        {
            _timer = 0f;
            _previousItem = _currentItem;
            SetActive(false);
        }

        if (_timer > PickObjectTime && _currentItem != null)
        {
            app.view.Game.Scene.OnUserTapItem(_currentItem);
            // Starting from -1 means the same item needs one extra second of dwell before it is
            // picked again; for example, with PickObjectTime 2 that is 3 seconds.
            _timer = -1f;
            _currentItem = null;
            SetActive(false);
        } 
    }
    #endregion

    private void SetScale(Vector3 scale)
    {
        if (_scaleTweener != null)
        {
            // Kills any running tween so that two scale tweens never compete.
            _scaleTweener.Kill();
        }

        _scaleTweener = ScalableWidget.DOScale(scale, ScaleTime).SetEase(ScaleEase);
    }

    private bool _isActive;
    private void SetActive(bool active)
    {
        // Repeated calls with the same state return here, so the tween restarts only on a change.
        if (_isActive == active)
        {
            return;
        }
        _isActive = active;
        SetScale(Vector3.one * (_isActive ? Scale : 1f));
    }
}
