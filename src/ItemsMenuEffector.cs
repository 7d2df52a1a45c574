/*
 * Sets the renderer's main texture to the atlas registered for an item type whenever the game
 * model reports a changed items model. The handler is subscribed in Awake and removed in
 * OnDestroy.
 */
using System;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class ItemsMenuEffector : MenuEffector
{
    [Serializable]
    public struct ItemsAtlas
    {
        public ItemType Type;
        public Texture Atlas;
    }

    [SerializeField] private ItemsAtlas[] Atlases;

    private Renderer _rendererCached;

    public Renderer RendererCached
    {
        get
        {
            if(_rendererCached == null)
                _rendererCached = GetComponent<Renderer>();
            return _rendererCached;
        }
    }

    public override void Awake()
    {
        base.Awake();

        app.model.Game.OnItemsModelChanged += OnItemsModelChangedHandler;
    }

    void OnDestroy()
    {
        app.model.Game.OnItemsModelChanged -= OnItemsModelChangedHandler;
    }

    void OnItemsModelChangedHandler(ItemsModel model)
    {
        // Renderer.material returns this renderer's own material instance, so other objects
        // sharing the material keep their texture.
        RendererCached.material.mainTexture = GetAtlasByItemType(model.code);
    }

    public override void EnableEffect()
    {
        // nothing do here
        base.EnableEffect();
    }

    public override void DisableEffect()
    {
        // nothing do here
        base.DisableEffect();
    }

    Texture GetAtlasByItemType(ItemType type)
    {
        // A type with no entry yields the default struct, so the texture becomes null; with
        // duplicate entries the first one wins.
        return Atlases.FirstOrDefault(a => a.Type == type).Atlas;
    }
}
