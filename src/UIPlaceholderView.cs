/*
 * Chooses which background placeholder is shown as panels open, using the cave state and the
 * opened panel's type. Outside the cave, game and level menus show the Location element with the
 * current location's sprite. Shop and worlds menus return to Main, and the location sprite is
 * cleared half a second later. Shop and settings menus also darken Main with its fade overlay.
 * Alpha and colour for each element come from the background configuration. The panel subscription
 * is made on enable and removed on disable.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using thelab.mvc;

[RequireComponent(typeof(RectTransform))]
public class UIPlaceholderView : View<App> {

    [System.Serializable]
    public struct BackgroundByType
    {
        public Locations Type;
        public Sprite BackgroundImage;
    }

    [SerializeField]
    [Header("Elements")]
    private UIPlaceholderElement[] _elements;

    [SerializeField]
    private List<GameObject> _effects;

    [SerializeField]
    private BackgroundByType[] _backgrounds;

    private void OnEnable()
    {
        app.model.Panels.OnShowPanelEvent += Panels_OnShowPanelEvent;
        
    }

    /// <summary>
    /// Returns null when no element has the type. Callers use the result directly, so each type
    /// they ask for must be present in _elements.
    /// </summary>
    private UIPlaceholderElement GetElementByType(UIPlaceholderElement.ElementType type)
    {
        return _elements.FirstOrDefault(e => e.Type == type);
    }

    private void Start()
    {
        // The initial state is Main with its configured alpha and colour outside the cave, and
        // nothing at all inside it.
        if (!app.model.Cave.IsInCave)
        {
            HideWithout(UIPlaceholderElement.ElementType.Main);
            Show(UIPlaceholderElement.ElementType.Main);
            GetElementByType(UIPlaceholderElement.ElementType.Main).SetAlpha(app.model.Data.Configuration.NewConfig.General.Background.MainBackAlpha);
            GetElementByType(UIPlaceholderElement.ElementType.Main).SetColor(app.model.Data.Configuration.NewConfig.General.Background.MainBackColor);
        }
        else
        {
            HideAll();
        }
    }

    private void Panels_OnShowPanelEvent(System.Type type)
    {
        // In the cave, only the cave HUD clears every background; any other panel shows the Cave
        // element.
        if (app.model.Cave.IsInCave)
        {
            if (type == typeof(CaveHudPanel))
                HideAll();
            else
            {
                Show(UIPlaceholderElement.ElementType.Cave);
                GetElementByType(UIPlaceholderElement.ElementType.Cave).SetAlpha(app.model.Data.Configuration.NewConfig.General.Background.CaveBackAlpha);
                GetElementByType(UIPlaceholderElement.ElementType.Cave).SetColor(app.model.Data.Configuration.NewConfig.General.Background.CaveBackColor);

            }
        }
        else
        {
            if (type == typeof(GameMenuPanel) || type == typeof(LevelsMenuPanel))
            {
                // The sprite goes in before alpha and colour, because SetSprite resets the image
                // to opaque white. A removal still pending from the shop or worlds panel is dropped.
                CancelInvoke("RemoveLocationBackground");
                SetLocationBackground(app.model.Game.Scene.Locations.CurrentLocation.Location);

                HideWithout(UIPlaceholderElement.ElementType.Location);
                Show(UIPlaceholderElement.ElementType.Location);
                GetElementByType(UIPlaceholderElement.ElementType.Location).SetAlpha(app.model.Data.Configuration.NewConfig.General.Background.LocationBackAlpha);
                GetElementByType(UIPlaceholderElement.ElementType.Location).SetColor(app.model.Data.Configuration.NewConfig.General.Background.LocationBackColor);
            }
            else
            if (type == typeof(ShopMenuPanel) || type == typeof(WorldsMenuPanel))
            {
                // Clears the location sprite after half a second, unless a game or levels panel
                // cancels it first.
                Invoke("RemoveLocationBackground", .5f);

                HideWithout(UIPlaceholderElement.ElementType.Main);
                Show(UIPlaceholderElement.ElementType.Main);
                GetElementByType(UIPlaceholderElement.ElementType.Main).SetAlpha(app.model.Data.Configuration.NewConfig.General.Background.MainBackAlpha);
                GetElementByType(UIPlaceholderElement.ElementType.Main).SetColor(app.model.Data.Configuration.NewConfig.General.Background.MainBackColor);
            }

            // Any panel outside the cave other than shop or settings removes Main's fade overlay.
            if (type == typeof(ShopMenuPanel) || type == typeof(SettingsMenuPanel))
            {
                GetElementByType(UIPlaceholderElement.ElementType.Main).FadeOut();
            }
            else
            {
                GetElementByType(UIPlaceholderElement.ElementType.Main).FadeIn();
            }
        }


        // Effects stay on for every panel except the game and levels menus, whether or not the
        // player is in the cave.
        foreach (var item in _effects)
        {
            item.SetActive(type != typeof(GameMenuPanel) && type != typeof(LevelsMenuPanel));
        }

    }

    private void OnDisable()
    {
        app.model.Panels.OnShowPanelEvent -= Panels_OnShowPanelEvent;
    }

    /// <summary>
    /// Shows each element of the given type and hides every other element.
    /// </summary>
    private void Show(UIPlaceholderElement.ElementType type)
    {
        foreach (var e in _elements)
        {
            if (e.Type == type)
            {
                e.Show();
            }
            else
                e.Hide();
        }
    }

    /// <summary>
    /// The inverse of Show: hides elements of the type and shows all the rest.
    /// </summary>
    private void Hide(UIPlaceholderElement.ElementType type)
    {
        foreach (var e in _elements)
        {
            if (e.Type == type)
            {
                e.Hide();
            }
            else
                e.Show();
        }
    }


    /// <summary>
    /// Hides elements of other types and leaves the given type's state unchanged.
    /// </summary>
    private void HideWithout(UIPlaceholderElement.ElementType type)
    {
        foreach (var e in _elements)
        {
            if (e.Type != type)
            {
                e.Hide();
            }
        }
    }

    private void HideAll()
    {
        foreach (var e in _elements)
        {
            e.Hide();
        }
    }


    private void ShowAll()
    {
        foreach (var e in _elements)
        {
            e.Show();
        }
    }

    private void SetLocationBackground(Locations loc)
    {
        // With no entry for loc, FirstOrDefault yields a default struct whose sprite is null, and
        // SetSprite then throws. Each location used needs an entry in _backgrounds.
        GetElementByType(UIPlaceholderElement.ElementType.Location).SetSprite(_backgrounds.FirstOrDefault(b => b.Type == loc).BackgroundImage);
    }

    private void RemoveLocationBackground()
    {
        GetElementByType(UIPlaceholderElement.ElementType.Location).RemoveSprite();
    }
}
