// _entry's part for playing a level (issue 8): the player's body that treasures notice, the head's
// pick areas, and the scene view's explosion of coins on a correct pick.
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class EntryScene
    {
        static partial void BuildPlayParts(App app)
        {
            // The player's body (its collider, issue 9's): hidden treasures near it notice it (their check
            // spheres are triggers).
            var player = app.view.Game.Player;
            player.gameObject.tag = "Player";

            // The areas in front of the head where an item kept in view is picked (quest: within reach).
            float reach = app.model.Data.Configuration.GameModes.Quest.ObjectPickDistance;
            player.Set("_questPickCollider", PickArea(player.PlayerCamera, "QuestPick", reach))
                .Set("_arcadePickCollider", PickArea(player.PlayerCamera, "ArcadePick", 100));

            // The explosion is a prefab held inactive: each pick copies it at the item and emits coins.
            var scene = app.view.Game.Scene;
            var explosion = Object("ItemExplosion", scene.transform);
            explosion.SetActive(false);
            var effect = explosion.AddComponent<ObjectsExplosionEffect>();
            effect.MinMovementVector = new Vector3(-2, 0, -2);
            effect.MaxMovementVector = new Vector3(2, 3, 2);
            effect.MinMovementDuration = 0.5f;
            effect.MaxMovementDuration = 1f;
            var coin = Object("ExplosionCoin", explosion.transform);
            coin.SetActive(false);
            var root = Object("Model", coin.transform);
            root.AddComponent<VisCircle.PowerUpAnimation>(); // its spin quickens as it flies to the HUD's coins
            var flame = Object("Effect", coin.transform);
            flame.AddComponent<ParticleSystem>();
            coin.AddComponent<ExplosionCoin>().Set("_root", root).Effect = flame;
            effect.Prefab = coin;
            scene.ExplosionEffect = explosion;
        }

        static ObjectsPickCollider PickArea(Camera head, string name, float depth)
        {
            var area = Add<ObjectsPickCollider>(head, name);
            area.gameObject.layer = LayerMask.NameToLayer("PickCollider");
            var box = area.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0, 0, depth / 2);
            box.size = new Vector3(2, 2, depth);
            return area;
        }
    }
}
