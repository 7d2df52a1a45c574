/*
 * Treasure that stays hidden until it is revealed by the treasures power-up or by the player
 * looking at it. Visibility is a tween of a per-instance material's fragmentum value: 0 is the
 * shown state and 1 the hidden one, and colliders are live only while the treasure is fully shown.
 * A trigger sphere flags when the player is near. A coroutine polling every VisibleCheckUpdate
 * seconds then counts how long the camera faces the treasure and shows it once the per-mode timer
 * is reached. Awake prepares the material, and Start hides the treasure and starts polling.
 */
#region

using System.Collections;
using DG.Tweening;
using UnityEngine;
using VacuumShaders.Fragmentum;

#endregion

public class GameTreasureItemView : TreasureItemView
{
    /// <summary>
    /// Disabled at the start of Hide and re-enabled only when a Show fade completes, with the same
    /// timing as the tap collider.
    /// </summary>
    [Header("Colliders")]
    [SerializeField]
    private Collider _pointing;

    [SerializeField]
    private Collider _tapCollider;

    /// <summary>
    /// Trigger sphere that detects the player; Awake overwrites this field with GetComponent.
    /// </summary>
    [Header("Visible check")]
    [SerializeField]
    private SphereCollider _playerCheckSphere;

    /// <summary>
    /// Seconds between visibility checks, and also the amount added to the look timer on each
    /// check.
    /// </summary>
    public float VisibleCheckUpdate = 1f;

    [Header("Fragmentum")]
    public float FadeTime;

    public float DisplaceAmount = 0.5f;
    public float RotationSpeed = 0.001f;
    public float RandomFragmentumInfluence = 0.5f;

    public Ease ShowEase;
    public Ease HideEase;

    public int PointId;

    [Space(10)]
    public float PowerUpShowDelay = 1.5f;
    /// <summary>
    /// When false, the treasure shows as soon as the player is in the check sphere, skipping the
    /// look timer.
    /// </summary>
    [HideInInspector]
    public bool SpawnedOnStart = true;

    protected override bool isInHideMode
    {
        get { return SpawnedOnStart; }
    }

    private float VISIBLE_ANGLE
    {
        get { return app.model.Game.Player.TreasureVisibleAngle; }
    }

    private float VISIBLE_DISTANCE
    {
        get { return app.model.Data.Configuration.Objects.Crystals.GetVisibleDistance(app.model.Game.CurrentGameMode.code); }
    }

    private float VISIBLE_TIMER
    {
        get { return app.model.Data.Configuration.Objects.Crystals.GetVisibleTimer(app.model.Game.CurrentGameMode.code); }
    }

    /// <summary>
    /// Per-instance material copy, so fragmentum writes affect only this treasure; it is freed in
    /// OnDestroy.
    /// </summary>
    private Material _initialMaterial;

    private float _timer;

    private float _fragmentumValue;

    private bool _checkPlayer;

    /// <summary>
    /// Killed before each new tween starts, so a show and a hide never drive the value at the same
    /// time.
    /// </summary>
    private Tweener _fragmentumTweener;

    protected bool isBuffActive
    {
        get { return app.model.Game.PowerUps.GetById(PowerUpId.Treasures).IsActive; }
    }

    /// <summary>
    /// Clamps to 0..1 and sends every write to the material; for example, a value of 1.2 is stored
    /// and sent as 1.
    /// </summary>
    private float fragmentumValue
    {
        get { return _fragmentumValue; }
        set
        {
            _fragmentumValue = Mathf.Clamp(value, 0f, 1f);
            cachedMeshRenderer.sharedMaterial.SetFloat("V_FR_Fragmentum", _fragmentumValue);
        }
    }

    protected override float _size
    {
        get { return 18f; }
    }

    private FragmentumController controller;

    private MeshRenderer _cachedMeshRenderer;

    /// <summary>
    /// Starts with isVisible true and value 0 so the Hide in Start really fades out; if it started
    /// hidden, that Hide would return at once.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        app.model.Game.PowerUps.OnPowerUpActivate += OnPowerUpActivate;
        app.model.Game.PowerUps.OnPowerUpStopped += OnPowerUpStopped;

        isVisible = true;

        _initialMaterial = new Material(cachedMeshRenderer.sharedMaterial);
        _initialMaterial.SetFloat("V_FR_DisplaceAmount", DisplaceAmount);
        _initialMaterial.SetFloat("V_FR_RotateSpeed", RotationSpeed);
        cachedMeshRenderer.sharedMaterial = _initialMaterial;
        _playerCheckSphere = GetComponent<SphereCollider>();


        fragmentumValue = 0f;
        _cachedCollider = null;

        _playerCheckSphere.gameObject.layer = LayerMask.NameToLayer("TreasuresCheck");
        cachedCollider.gameObject.layer = LayerMask.NameToLayer("TreasuresTap");
    }

    /// <summary>
    /// Ending the power-up fades the treasure out, even one the player had already revealed.
    /// </summary>
    private void OnPowerUpStopped(IPowerUp powerUp)
    {
        if(powerUp.Id != PowerUpId.Treasures) return;

        Hide(null);
    }

    private void OnPowerUpActivate(IPowerUp powerUp)
    {
        if (powerUp.Id != PowerUpId.Treasures) return;

        StartCoroutine(PowerUpShowCoroutine());
    }

    private IEnumerator PowerUpShowCoroutine()
    {
        yield return new WaitForSeconds(PowerUpShowDelay);

        // A power-up stopped during the delay shows nothing.
        if (isBuffActive)
            Show();
    }

    protected override void Start()
    {
        base.Start();

        // With _size 18, a visible distance of 36 gives a radius of 2.
        _playerCheckSphere.radius = VISIBLE_DISTANCE / _size;

        ObjectToHide.SetActive(false);
        Hide(null);

        StartCoroutine(VisibleCheckCoroutine());
    }

    /// <summary>
    /// On each tick, in order: an active buff or an absent player skips the tick; outside hide mode
    /// the treasure shows at once; otherwise the timer grows while the treasure is looked at and
    /// resets when it is not. With a 1 second update and VISIBLE_TIMER 3, three looking checks in a
    /// row reveal it.
    /// </summary>
    private IEnumerator VisibleCheckCoroutine()
    {
        while (true)
        {
            if (isBuffActive)
            {
                yield return new WaitForSeconds(VisibleCheckUpdate);
                continue;
            }

            if (!_checkPlayer)
            {
                yield return new WaitForSeconds(VisibleCheckUpdate);
                continue;
            }

            if (!isInHideMode)
            {
                Show();
                _playerCheckSphere.enabled = false;
                yield return new WaitForSeconds(VisibleCheckUpdate);
                continue;
            }

            if (shouldShow)
            {
                _timer += VisibleCheckUpdate;
            }
            else
            {
                _timer = 0f;
            }

            if (_timer >= VISIBLE_TIMER)
            {
                Show();
                _playerCheckSphere.enabled = false;
                _timer = 0f;
            }

            yield return new WaitForSeconds(VisibleCheckUpdate);
        }
    }

    /// <summary>
    /// If the treasure is already hidden, this returns at once without calling the callback.
    /// Colliders go off before the fade so a fading treasure can't be tapped. The callback runs
    /// only when the fade completes, so if a Show kills this tween first, the callback never runs.
    /// </summary>
    public override void Hide(System.Action callback = null)
    {
        if (!isVisible)
        {
            return;
        }
        isVisible = false;

        cachedCollider.enabled = false;
        _pointing.enabled = false;

        if (SpawnPoint != null)
            SpawnPoint.HideImmediatly();

        if (_fragmentumTweener != null)
        {
            _fragmentumTweener.Kill();
        }
        _fragmentumTweener = DOTween.To(() => fragmentumValue, v => { fragmentumValue = v; }, 1f, FadeTime);
        _fragmentumTweener.SetEase(HideEase);
        _fragmentumTweener.OnComplete(() =>
        {
            ObjectToHide.SetActive(false);
            if (callback != null)
                callback();
        });
    }

    /// <summary>
    /// The object is activated before fading in so the fade can be seen.
    /// </summary>
    public override void Show()
    {
        if (isVisible) return;
        isVisible = true;

        ObjectToHide.SetActive(true);

        if (_fragmentumTweener != null)
        {
            _fragmentumTweener.Kill();
        }
        _fragmentumTweener = DOTween.To(() => fragmentumValue, v => { fragmentumValue = v; }, 0f, FadeTime);
        _fragmentumTweener.SetEase(ShowEase);
        _fragmentumTweener.OnComplete(() =>
        {
            cachedCollider.enabled = true;
            _pointing.enabled = true;
        });
    }

    private void OnDestroy()
    {
        app.model.Game.PowerUps.OnPowerUpActivate -= OnPowerUpActivate;
        app.model.Game.PowerUps.OnPowerUpStopped -= OnPowerUpStopped;
        Destroy(_initialMaterial);
    }

    private MeshRenderer cachedMeshRenderer
    {
        get
        {
            if(_cachedMeshRenderer == null)
            {
                _cachedMeshRenderer = gameObject.GetComponentInChildren<MeshRenderer>();
            }

            return _cachedMeshRenderer;
        }
    }

    /// <summary>
    /// With VISIBLE_ANGLE 30, a treasure 20 degrees off the camera's forward direction counts, and
    /// one at 40 degrees does not.
    /// </summary>
    protected override bool shouldShow
    {
        get
        {
            return Vector3.Angle(cameraTransform.forward, cachedTransform.position - cameraTransform.position) < VISIBLE_ANGLE;
        }
    }

    public override Collider cachedCollider
    {
        get
        {
            return _tapCollider;
        }
    }

    /// <summary>
    /// Only Player-tagged colliders change the flag.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player") return;

        _checkPlayer = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag != "Player") return;

        _checkPlayer = false;
    }

    /// <summary>
    /// Holding S and pressing T shows the treasure at once, skipping the look timer and the buff
    /// checks.
    /// </summary>
    void Update()
    {
        if (Input.GetKey(KeyCode.S) && Input.GetKeyDown(KeyCode.T))
        {
            Show();
        }
    }

    /// <summary>
    /// Editor setup: moves the sphere collider radius from ObjectToHide to a new child TapCollider
    /// on the TreasuresTap layer. It then adds a convex trigger mesh collider to ObjectToHide as
    /// the pointing collider on the Treasures layer.
    /// </summary>
    [ContextMenu("Configure")]
    public void Configure()
    {
        _playerCheckSphere = GetComponent<SphereCollider>();

        SphereCollider oldSphere = ObjectToHide.GetComponent<SphereCollider>();
        float radius = oldSphere.radius;

        if (oldSphere) DestroyImmediate(oldSphere);

        GameObject tapColliderGameObject = new GameObject("TapCollider");
        tapColliderGameObject.transform.SetParent(transform);
        tapColliderGameObject.transform.localPosition = Vector3.zero;
        tapColliderGameObject.transform.localRotation = Quaternion.identity;
        tapColliderGameObject.transform.localScale = Vector3.one;
        SphereCollider sphereCollider = tapColliderGameObject.AddComponent<SphereCollider>();
        sphereCollider.radius = radius;

        _tapCollider = sphereCollider;
        _tapCollider.gameObject.layer = LayerMask.NameToLayer("TreasuresTap");

        MeshCollider meshCollider = ObjectToHide.AddComponent<MeshCollider>();
        meshCollider.convex = true;
        meshCollider.isTrigger = true;

        _pointing = meshCollider;
        _pointing.gameObject.layer = LayerMask.NameToLayer("Treasures");
    }
}
