/*
 * Base behaviour for an item in the scene. In Awake it puts the item's collider on the Items
 * layer, and in Start it sets the item's scale and starts its animator. It shows and hides the
 * item through a dissolve effect found among its children, plus an optional cover. isVisible
 * records the current state, so Show and Hide act only when the state changes. StartBurn turns the
 * burn effect on only while the Objects power-up is active, and the effect is turned off again
 * when that power-up stops, on hide and on destroy.
 */
using System.Collections;
using BeautifulDissolves;
using UnityEngine;
using thelab.mvc;

public class ItemView : View<App>, IResourceModel
{
    #region datamembers
    public string Name;
    
    [SerializeField]
    protected ItemCoverView _cover;
    public ItemType ObjectType;
    [SerializeField]
    private GameObject _burnEffect;

    private Transform _cachedTransform;
    protected Collider _cachedCollider;
    private Dissolve _dissolve;
    private Animator _cachedAnimator;

    #endregion

    #region properties
    /// <summary>
    /// Adds an Animator when the object has none, so Start always has one to set parameters on.
    /// </summary>
    private Animator cachedAnimator
    {
        get
        {
            if (_cachedAnimator==null)
            {
                _cachedAnimator = gameObject.AddMissingComponent<Animator>();
            }
            return _cachedAnimator;
        }
    }

    /// <summary>
    /// Uniform scale applied in Start; subclasses can override it to resize the item.
    /// </summary>
    protected virtual float _size
    {
        get { return 1.1f; }
    }

    private float VISIBLE_DISTANCE
    {
        get
        {
            return 30f;
        }
    }

    public SpawnPointView SpawnPoint { get; set; }
    #endregion

    #region framework methods
    /// <summary>
    /// Editor hook that fills an empty Name from the object's name, which GetIdentifier then
    /// returns.
    /// </summary>
    void OnValidate()
    {
        if (string.IsNullOrEmpty(Name))
        {
            Name = gameObject.name;
        }
    }

    public override void Awake()
    {
        base.Awake();
        _cachedTransform = transform;
        // Items start out visible, so Show does nothing until a Hide has run.
        isVisible = true;
        if (cachedCollider)
        {
            // The collider may sit on a child, and it is that child's object that moves to the
            // Items layer.
            cachedCollider.gameObject.layer = LayerMask.NameToLayer("Items");
        }
    }

    protected Transform cameraTransform 
    {
        get { return Camera.main.transform; }
    }

    public bool isVisible { get; protected set; }

    protected virtual bool shouldShow
    {
        get { return true; }
    }

    protected virtual bool isInHideMode
    {
        get { return true; }
    }

    protected virtual void Start()
    {
        cachedTransform.localScale = Vector3.one * _size;
        // A random StartOffset between 0 and 1 gives each item its own phase in the start
        // animation.
        cachedAnimator.SetFloat("StartOffset", Random.Range(0.0f, 1.0f));
        cachedAnimator.SetTrigger("Start");

        if (_burnEffect!=null)
        {
            _burnEffect.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so a disabled item receives no power-up
        // events.
        app.model.Game.PowerUps.OnPowerUpStopped += OnPowerUpStopped;
    }

    private void OnDisable()
    {
        app.model.Game.PowerUps.OnPowerUpStopped -= OnPowerUpStopped;
    }

    private void OnPowerUpStopped(IPowerUp powerUp)
    {
        // Only the Objects power-up drives the burn effect.
        if (powerUp.Id != PowerUpId.Objects)
        {
            return;
        }

        StopBurn();
    }
    #endregion

    // initialize
    public virtual void InitializeCover()
    {
        if (_cover!=null)
        {
            _cover.Initialize();   
        }
    }
    #region Show/Hide
    public virtual void Show()
    {
        if (isVisible)
        {
            return;
        }
        isVisible = true;

        // The reverse dissolve fades the item back in. Dissolve is looked up lazily among the
        // children and then cached.
        Dissolve.TriggerReverseDissolve();
        
        if (_cover!=null)
        {
            _cover.Show();
        }
    }

    public virtual void Hide(System.Action callback=null)
    {
        if (!isVisible)
        {
            return;
        }
        isVisible = false;

        StartCoroutine(HideCoroutine());
    }

    public virtual void Destroy()
    {
        StartCoroutine(DestroyCoroutine());
    }

    private IEnumerator HideCoroutine()
    {
        Dissolve.TriggerDissolve();
        // An item may have no cover, as in Show.
        if (_cover!=null)
        {
            _cover.Hide(() => { });
        }

        if (_burnEffect!=null)
        {
            _burnEffect.SetActive(false);
        }
        yield break;
    }

    public void AddUnscaledParticle()
    {
        if (_cover==null)
        {
            return;
        }
        // Adds UnscaledTimeParticle to the explosion effect's children and grandchildren only;
        // deeper levels are not touched.
        foreach (Transform child in _cover.ExplosionEffect.transform)
        {
            child.gameObject.AddComponent<UnscaledTimeParticle>();
            foreach (Transform child1 in child)
            {
                child1.gameObject.AddComponent<UnscaledTimeParticle>();
            }
        }
    }
    private IEnumerator DestroyCoroutine()
    {
        // Clears isVisible so that a Hide during the destroy delay returns early and does not start
        // a second dissolve.
        isVisible = false;
        if (_burnEffect!=null)
        {
            _burnEffect.SetActive(false);
        }
        if (_cover!=null)
        {
            _cover.Hide(() => { });
        }
        Dissolve.TriggerDissolve();
        // A real-time wait keeps running even when Time.timeScale is zero, which gives the
        // dissolve one second before the object is removed.
        yield return new WaitForSecondsRealtime(1.0f);
        Destroy(gameObject);
    }
    #endregion

    #region IResourceModel implementation
    public string GetIdentifier()
    {
        return Name;
    }
    #endregion

    public virtual void StartBurn(float duration)
    {
        // Does nothing unless the Objects power-up is active at the moment of the call.
        if (!app.model.Game.PowerUps.GetById(PowerUpId.Objects).IsActive)
        {
            return;
        }
        if (_burnEffect!=null)
        {
            _burnEffect.SetActive(true);
        }
    }

    public virtual void StopBurn()
    {
        if (_burnEffect!=null)
        {
            _burnEffect.SetActive(false);
        }
    }

    public Transform cachedTransform
    {
        get
        {
            return _cachedTransform;
        }
    }

    public virtual Collider cachedCollider
    {
        get
        {
            if (_cachedCollider == null)
            {
                // Passing true also searches inactive children; the first collider found is
                // cached.
                _cachedCollider = gameObject.GetComponentInChildren<Collider>(true);
            }
            return _cachedCollider;
        }
    }

    protected Dissolve Dissolve
    {
        get
        {
            if (_dissolve==null)
            {
                _dissolve = gameObject.GetComponentInChildren<Dissolve>();
            }
            return _dissolve;
        }
    }
}
