/*
 * Sprite item that turns to face away from the player. Start assigns ObjectTexture to the child
 * sprite renderer and caches the player transform. In Quest mode a coroutine re-aims the item
 * every UpdateRotationDelay seconds, while in Arcade the aim is set once when a game starts. Layer
 * and sorting setters forward to the sprite renderer or the cover.
 */
using System.Collections;
using UnityEngine;

public class ItemSpriteView : ItemView
{
    private SpriteRenderer _cachedSpriteRenderer;
    public SpriteRenderer CachedSpriteRenderer { get { return _cachedSpriteRenderer; } }
    public Sprite ObjectTexture;
    private Transform _player;
    public bool RotatedToPlayer = true;
    public float UpdateRotationDelay = 0.5f;

    public override void Awake()
    {
        base.Awake();

        _cachedSpriteRenderer = GetComponentInChildren<SpriteRenderer>();
        app.model.Game.OnGameStartEvent += OnGameStartEvent;
    }

    public virtual void OnDestroy()
    {
        app.model.Game.OnGameStartEvent -= OnGameStartEvent;
    }

    private void OnGameStartEvent(GameModel.GameStatus gameStatus)
    {
        if (app.model.Game.CurrentGameMode.code == GameModeModel.Code.Arcade && RotatedToPlayer)
        {
            // Setting forward to minus the player direction points the item away from the player:
            // a player at (0,0,10) and an item at the origin give forward (0,0,-1).
            cachedTransform.forward = -VectorToPlayer.normalized;
        }
    }

    protected override void Start()
    {
        base.Start();

        CachedSpriteRenderer.sprite = ObjectTexture;
        _player = app.view.Game.Player.cachedTransform;

        if (app.model.Game.CurrentGameMode.code == GameModeModel.Code.Quest)
        {
            StartCoroutine(RotationUpdateCoroutine());
        }

    }

    /// <summary>
    /// Two views are equal when Name, ObjectTexture and ObjectType all match; anything that is not
    /// an ItemSpriteView is unequal.
    /// </summary>
    public override bool Equals(object o)
    {
        var itemSpriteView = (o as ItemSpriteView);
        if (itemSpriteView == null) return false;

        return itemSpriteView.Name == Name && itemSpriteView.ObjectTexture == ObjectTexture && ObjectType == itemSpriteView.ObjectType;
    }

    private IEnumerator RotationUpdateCoroutine()
    {
        while (true)
        {
            if (RotatedToPlayer)
            {
                cachedTransform.forward = -VectorToPlayer.normalized;
            }

            yield return new WaitForSeconds(UpdateRotationDelay);
        }
    }

    public void SetLayer(string sortingLayer)
    {
        CachedSpriteRenderer.gameObject.layer = LayerMask.NameToLayer(sortingLayer);
    }

    public void SetSortingOrder(int sortingOrder)
    {
        CachedSpriteRenderer.sortingOrder = sortingOrder;
    }

    public void SetCoverLayer(string sortingLayer)
    {
        if (_cover == null)
            return;

        _cover.SetSortingLayer(sortingLayer);
    }

    public void SetCoverSortingOrder(int sortingOrder)
    {
        _cover.cachedEffectRenderer.sortingOrder = sortingOrder;
    }

    /// <summary>
    /// Requires Start to have cached the player transform first.
    /// </summary>
    public Vector3 VectorToPlayer
    {
        get { return _player.position - cachedTransform.position; }
    }
}
