// The dragons' parts of _entry (issue "Dragons, dragon skins and item covers: browse, buy, select"):
// each dragon's menu and game view for DragonsViewFactory (blank art); the power-ups that the
// dragons' buffs name are the level's (EntryScene.Levels.cs).
using System;
using System.Linq;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class EntryScene
    {
        static partial void BuildDragonParts(App app)
        {
            // The views are prefabs: they wait under an inactive object, and Instantiate makes live copies.
            var factory = app.GetComponentInChildren<DragonsViewFactory>(true);
            var prefabs = Object("Prefabs", factory.transform);
            prefabs.SetActive(false);
            factory.Set("_gameDragonParent", app.GetComponentInChildren<PlayerView>(true).transform)
                .Set("_dragons", Enum.GetValues<DragonType>().Select(type => new DragonsViewFactory.DragonPrefabs
                {
                    Type = type,
                    UIView = DragonView(prefabs.transform, type + "Menu").gameObject,
                    GameView = DragonView(prefabs.transform, type + "Game")
                }).ToArray());
        }

        /// <summary>A dragon model: its animator, a body and eyes that take a skin's materials, open and closed eyes.</summary>
        static DragonView DragonView(Transform parent, string name)
        {
            var view = Add<DragonView>(parent, name);
            var closed = Object("EyesClosed", view.transform);
            closed.SetActive(false);
            view.gameObject.AddComponent<DragoEyes>().Set("_eyesStates", new[] { closed, Object("EyesOpen", view.transform) });
            return view.Set("_dragonAnimator", view.gameObject.AddComponent<Animator>())
                .Set("_bodyRenderers", new Renderer[] { Add<MeshRenderer>(view, "Body") })
                .Set("_eyesRenderers", new Renderer[] { Add<MeshRenderer>(view, "Eyes") });
        }
    }
}
