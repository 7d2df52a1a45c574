/*
 * Displays one sprite item in a cell with a highlight animation, a dissolve image and a burn
 * effect. Initialize puts the item's sprite into both images, sets the dissolve value to 1 and
 * hides the dissolve image. StopHighlight clears the highlight flag and, one real-time second
 * later, brings that image back with a reverse dissolve. The burn effect is hidden in Start and
 * toggled by StartBurning and StopBurning, and the components are looked up on first use and
 * cached.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BeautifulDissolves;
using DoozyUI;
using I2.Loc;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using thelab.mvc;

[RequireComponent(typeof (RectTransform))]
[RequireComponent(typeof (Image))]
public class UIItemCell : View<App>
{
    RectTransform _rectCashed;
    Image         _imageCashed;
    [Header("Цвета состояний:")]
    [SerializeField] Color _activeColor;

    [SerializeField] Color _unactiveColor;

    [SerializeField] private float _blinkDuration;

    /// <summary>
    /// These four read blink timing and distance limits from the quest mode configuration on each
    /// access; nothing here caches them.
    /// </summary>
    public float ClosestBlinksInSecond => app.model.Data.Configuration.GameModes.Quest.GetBlinkSec(Limit.Max);
    public float FarthestBlinksInSecond  => app.model.Data.Configuration.GameModes.Quest.GetBlinkSec(Limit.Min);
    public float MinDistance           => app.model.Data.Configuration.GameModes.Quest.GetBlinkDist(Limit.Min);
    public float MaxDistance           => app.model.Data.Configuration.GameModes.Quest.GetBlinkDist(Limit.Max);
    

    public RectTransform RectCashed {
        get {
            if (_rectCashed == null)
            {
                _rectCashed = GetComponent<RectTransform>();
            }

            return _rectCashed;
        }
    }

    public Image ImageCashed {
        get {
            if (_imageCashed == null)
            {
                _imageCashed = GetComponent<Image>();
            }

            return _imageCashed;
        }
    }

    public Image ItemImage;

    public Image DissolveImage;

    public SpriteItemResource Item;

    [Header("Effects")]
    public UIEffect BurnEffect;




    void Start()
    {
        BurnEffect.Hide();
    }

    public void Initialize(SpriteItemResource item)
    {
        Item = item;
        ItemImage.sprite = item.Sprite;
        DissolveImage.sprite = item.Sprite;
        // Setting the value before deactivating relies on DissolveImage being assigned, since the
        // cached Dissolve is obtained on its GameObject through AddMissingComponent on first
        // access.
        cachedDissolve.Value = 1;
        DissolveImage.gameObject.SetActive(false);
    }

    private bool _isHighlighted = false;

    public void StartHighlight()
    {
        _isHighlighted = true;
        cachedAnimator.SetBool("highlight", _isHighlighted);
    }

    public void StopHighlight()
    {
        _isHighlighted = false;
        cachedAnimator.SetBool("highlight", _isHighlighted);
        // Unity cannot start a coroutine on an inactive object, so while the cell is hidden it
        // skips the reverse dissolve and the dissolve image stays off.
        if (gameObject.activeInHierarchy) StartCoroutine(ReverseDissolveCoroutine());
    }

    IEnumerator ReverseDissolveCoroutine()
    {
        // A real-time wait, so the one-second delay still passes when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(1);
        DissolveImage.gameObject.SetActive(true);
        cachedDissolve.TriggerReverseDissolve();
    }
    
    Animator _cachedAnimator;
    public Animator cachedAnimator
    {
        get
        {
            if (_cachedAnimator == null)
            {
                _cachedAnimator = gameObject.GetComponent<Animator>();
            }
            return _cachedAnimator;
        }
    }
    
    Dissolve _cachedDissolve;
    Dissolve cachedDissolve
    {
        get
        {
            if(_cachedDissolve == null)
            {
                _cachedDissolve = DissolveImage.gameObject.AddMissingComponent<Dissolve>();
            }
            return _cachedDissolve;
        }
    }
    
    public void BlinkSound()
    {
    }

    public float DistanceToTarget { get; set; }
    public float BlinkSpeedFactor = 1;

    
    public void StartBurning()
    {
        BurnEffect.Show();
    }

    public void StopBurning()
    {
        BurnEffect.Hide();
    }

    
}
