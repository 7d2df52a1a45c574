// The dragons menu's buff upgrade parts (issue "Power-ups: use a buff in a level, upgrade a buff"):
// a view per buff with its upgrade dots and button, and the upgrade dialog with the buff's old and
// new values, the price, apply and cancel.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class UIScene
    {
        static partial void BuildBuffUpgrade(DragonsMenuPanel menu)
        {
            menu.BuffsView.Buttons = Enum.GetValues<PowerUpId>().Select(id =>
            {
                var view = BuffView<UpgradeBuffUIView>(menu.BuffsView, id);
                view.DragonsPanel = menu;
                view.Dots = Enumerable.Range(1, 5).Select(n => new UpgradeBuffUIView.DotByUpdate { UpdateNumber = n, Icon = Rect<Image>(view, "Dot" + n) }).ToArray();
                view.UpgradeButton = Rect<DoozyUI.UIButton>(view, "Upgrade");
                view.UpgradeButton.OnClick.AddListener(view.OnUpgradeBtnHandler);
                return (BuffUIView)view;
            }).ToList();

            var widget = menu.BuffUpgradeWidget;
            var stats = Rect<UIBuffStatsWidget>(widget, "Stats");
            foreach (var row in new[] { "duration", "cooldown", "radius", "acceleration" })
            {
                var rect = Rect<RectTransform>(stats, char.ToUpper(row[0]) + row.Substring(1));
                stats.Set("_" + row + "Stats", rect).Set("_" + row + "Old", Rect<Text>(rect, "Old")).Set("_" + row + "New", Rect<Text>(rect, "New"));
            }
            widget.Set("_buffName", Rect<Text>(widget, "Name")).Set("_statsWidget", stats).Set("_priceWidget", Price(widget));
            Button(widget, "Apply", widget.OnApplyBtnClicked);
            Button(widget, "Cancel", widget.OnCancelBtnClicked);
        }

        /// <summary>A buff's view (in the dragons menu or the level's HUD) with its crystals for each upgrade level.</summary>
        internal static T BuffView<T>(Component parent, PowerUpId id) where T : BuffUIView
        {
            var view = Rect<T>(parent, id.ToString());
            view.BuffCode = id;
            view.Crystals = Enumerable.Range(1, 5).Select(n => new BuffUIView.CrystalsByUpdate { UpdateNumber = n, CrystalsView = Rect<RectTransform>(view, "Crystals" + n) }).ToArray();
            return view;
        }
    }
}
