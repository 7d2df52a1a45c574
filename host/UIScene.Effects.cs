// The menu effects of the UI scene (issue "Effects, animation behaviours, debug tools and the remaining
// scripts"): the items effect behind the menus shows the atlas of the chosen item set.
using System;
using System.Linq;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class UIScene
    {
        static partial void BuildEffects(Canvas canvas, Transform panels)
        {
            var effect = Object("ItemsEffect", canvas.transform);
            effect.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "ItemsEffect" };
            var atlases = Enum.GetValues(typeof(ItemType)).Cast<ItemType>()
                .Select(type => new ItemsMenuEffector.ItemsAtlas { Type = type, Atlas = new Texture2D { name = type + "Atlas" } }).ToArray();
            effect.AddComponent<ItemsMenuEffector>().Set("Atlases", atlases);
        }
    }
}
