// The dragons, skins and item covers panels (issue "Dragons, dragon skins and item covers: browse,
// buy, select") and the main menu's buttons that open the dragons' content categories and the covers.
using System;
using System.Linq;
using BeautifulDissolves;
using DoozyUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class UIScene
    {
        /// <summary>
        /// Builds the covers panel and the main menu's Covers button; the main menu panel must
        /// already be under panels when this runs.
        /// </summary>
        static partial void BuildDragons(Canvas canvas, Transform panels)
        {
            var covers = DragonsUI.Covers(panels);
            // The main menu's way in: the button moves on to the panel through PanelsController.
            var main = panels.GetComponentInChildren<MainMenuPanel>(true);
            // The lambda reads main.app.controller when clicked, not now, so the App only has to
            // be in place by the first click.
            Button(main, "Covers", () => main.app.controller.Panels.MoveOnToPanel(covers));
        }

        /// <summary>
        /// Implemented with the buff views and upgrade dialog; it reads menu.BuffsView and
        /// menu.BuffUpgradeWidget, so Menu calls it last, after both exist.
        /// </summary>
        static partial void BuildBuffUpgrade(DragonsMenuPanel menu);

        public static class DragonsUI
        {
            /// <summary>ContentCategoryPanel, DragonsMenuPanel and SkinsSelectionPanel under panels (the cave's UI
            /// scene, where the altar opens them).</summary>
            public static ContentCategoryPanel Panels(Transform panels)
            {
                // The three panels are siblings under panels; only the content category panel is
                // returned, and the other two are only wired here.
                var content = Panel<ContentCategoryPanel>(panels, "ContentCategory", TopWidgetElement.Other);
                Button(content, "Dragons", content.OnDragonsBtnHandler);
                Button(content, "Back", content.OnBackBtnHandler);
                Menu(Panel<DragonsMenuPanel>(panels, "DragonsMenu", TopWidgetElement.Other));
                Skins(Panel<SkinsSelectionPanel>(panels, "SkinsSelection", TopWidgetElement.Other));
                return content;
            }

            static void Menu(DragonsMenuPanel menu)
            {
                Button(menu, "Back", menu.OnBackBtnHandler);
                Button(menu, "Next", menu.OnNextBtnHandler);
                Button(menu, "Previous", menu.OnPrevBtnHandler);
                menu.BuffsView = Rect<BuffsUIView>(menu, "Buffs");
                menu.BuffsView.LeftContainer = Rect<RectTransform>(menu.BuffsView, "Left");
                menu.BuffsView.RightContainer = Rect<RectTransform>(menu.BuffsView, "Right");
                // The upgrade dialog starts inactive; GetComponent must find a UIElement on its
                // object, or naming it throws.
                menu.BuffUpgradeWidget = Rect<UIBuffUpgradeWidget>(menu, "BuffUpgrade");
                menu.BuffUpgradeWidget.gameObject.SetActive(false);
                menu.BuffUpgradeWidget.GetComponent<UIElement>().elementName = "BuffUpgrade";

                var preview = menu.PreviewWidget = Rect<UIDragonPreviewWidget>(menu, "Preview");
                var buttons = Rect<UIElement>(preview, "DragonButtons");
                buttons.elementName = "DragonButtons";
                // The Apply button is made once and reused below as the Apply state's button, so
                // ApplyButton and that entry are the same object.
                preview.ApplyButton = UIButton(buttons, "Apply", menu.OnDragonSelectBtnHandler);
                preview.Buttons = new[] {
                    new UIDragonPreviewWidget.ButtonFromState { State = UIDragonPreviewWidget.ButtonState.Buy, Button = UIButton(buttons, "Buy", menu.OnDragonBuyBtnHandler) },
                    new UIDragonPreviewWidget.ButtonFromState { State = UIDragonPreviewWidget.ButtonState.Apply, Button = preview.ApplyButton },
                    new UIDragonPreviewWidget.ButtonFromState { State = UIDragonPreviewWidget.ButtonState.Skins, Button = UIButton(buttons, "Skins", menu.OnSkinsBtnHandler) } };
                // The price goes inside the Buy state's button, looked up through the preview once
                // its Buttons are in place.
                preview.DragonPrice = Price(preview.GetActionButton(UIDragonPreviewWidget.ButtonState.Buy));
                preview.EffectDelayPercent = 0.5f;
                var effect = Rect<ParticleSystem>(preview, "UnlockEffect");
                effect.duration = 1f;
                var lockSprite = Rect<Dissolve>(preview, "Lock");
                lockSprite.Time = 0.5f;
                // These fields are filled by name, so each string must match a field of
                // UIDragonPreviewWidget; the view positions become one entry per DragonType.
                preview.Set("_dragonHeader", Rect<Text>(preview, "Name")).Set("_buttonsWidget", buttons)
                    .Set("_particleSystem", effect).Set("_lockSprite", lockSprite)
                    .Set("_viewPositions", ViewPositions(preview).Select(p => new UIDragonPreviewWidget.ViewPositionFromDragon { Type = p.Item1, ViewPosition = p.Item2 }).ToArray());
                // Parameters builds the header, the section pager and its three sections under the
                // menu.
                menu.DragonParameters = Parameters(menu);
                BuildBuffUpgrade(menu);
            }

            static UIDragonParametersWidget Parameters(Component parent)
            {
                var widget = Rect<UIDragonParametersWidget>(parent, "Parameters");
                widget.WidgetHeader = Rect<Text>(widget, "Header");
                widget.ClickInterval = 0.3f;
                Button(widget, "NextSection", widget.OnNextBtnHandler);
                Button(widget, "PreviousSection", widget.OnPrevBtnHandler);
                // The section pager scrolls between stats, skills and description, which are all
                // built as its children.
                var sections = widget.Scrolling = Rect<UIElementsScrolling>(widget, "Sections");
                sections.MoveDuration = 0.3f;
                var stats = widget.StatsWidget = Rect<UIDragonStatsWidget>(sections, "Stats");
                stats.SpeedWidget = Skill(stats, "Speed");
                stats.VisionWidget = Skill(stats, "Vision");
                stats.LuckWidget = Skill(stats, "Luck");
                var skills = widget.SkillsWidget = Rect<UIDragonSkillsWidget>(sections, "Skills");
                // One buff widget per PowerUpId, named after the id and holding it in its
                // _powerUpId field, each with its own price widget.
                skills.BuffWidgets = Enum.GetValues<PowerUpId>().Select(id =>
                {
                    var buff = Rect<UIDragonBuffWidget>(skills, id.ToString()).Set("_powerUpId", id);
                    buff.PriceWidget = Price(buff);
                    return buff;
                }).ToArray();
                widget.DescriptionWidget = Rect<UIDragonDescriptionWidget>(sections, "Description");
                widget.DescriptionWidget.Set("_dragonDescription", Rect<Text>(widget.DescriptionWidget, "Text"));
                // This array's order is the paging order, stats first; each section's transform is
                // cast to RectTransform, which throws if one isn't.
                sections.ScrollingElements = new Component[] { stats, skills, widget.DescriptionWidget }.Select(s => (RectTransform)s.transform).ToArray();
                return widget;
            }

            /// <summary>Ten indicators, lit up to the stat's value.</summary>
            static UISkillProcessWidget Skill(Component parent, string name)
            {
                // Fresh sprites named Active and Unactive give the lit and unlit states; the ten
                // indicators are named Indicator1 to Indicator10.
                var skill = Rect<UISkillProcessWidget>(parent, name);
                skill.ActiveSprite = new Sprite { name = "Active" };
                skill.UnactiveSprite = new Sprite { name = "Unactive" };
                skill.Indicators = Enumerable.Range(1, 10).Select(i => Rect<Image>(skill, "Indicator" + i)).ToArray();
                return skill;
            }

            static void Skins(SkinsSelectionPanel panel)
            {
                Button(panel, "Back", panel.OnBackBtnHandler);
                Button(panel, "Next", panel.OnNextBtnHandler);
                Button(panel, "Previous", panel.OnPrevBtnHandler);
                // Set returns the panel, so the chained assignment sets PreEffectTime on it: 0.5
                // for _hidingElementsTime and 0.2 for the pre-effect.
                panel.Set("_hidingElementsTime", 0.5f).PreEffectTime = 0.2f;
                panel.TipText = Element(panel, "SkinTip");
                // Grid nests the grid in a new Scroll child of the panel and hands its layout
                // switcher straight into panel.Switcher.
                var grid = panel.Grid = Grid<SkinsSelectionGrid>(panel, "Skins", out panel.Switcher);
                var skin = grid.Prefab = Rect<SkinsSelectionElement>(grid, "Skin");
                Rect<UIDragScrollRect>(skin, "Drag");
                // Unlike covers, skins keep a BuyWidget container inside the button group, while
                // the price and the Buy button sit on the lock.
                skin.ButtonsWidget = Rect<UIElement>(skin, "SkinButtons");
                skin.ButtonsWidget.elementName = "SkinButtons";
                skin.BuyWidget = Rect<RectTransform>(skin.ButtonsWidget, "BuyWidget").gameObject;
                skin.SelectButton = UIButton(skin.ButtonsWidget, "Select", skin.Apply);
                // The lock shows while the skin isn't bought; it holds the price and the buy button, which then refreshes the grid.
                skin.LockSprite = Rect<Dissolve>(skin, "Lock");
                skin.PriceWidget = Price(skin.LockSprite);
                UIButton(skin.LockSprite, "Buy", skin.Buy).OnClick.AddListener(grid.UpdateElements);
                skin.UnlockEffect = Rect<ParticleSystem>(skin, "UnlockEffect");
                skin.EffectDelayPercent = 0.5f;
                skin.Set("_viewPositions", ViewPositions(skin).Select(p => new SkinsSelectionElement.ViewPositionFromDragon { Type = p.Item1, ViewPosition = p.Item2 }).ToArray());
            }

            /// <summary>CoversSelectionPanel with its grid of covers.</summary>
            public static CoversSelectionPanel Covers(Transform panels)
            {
                var panel = Panel<CoversSelectionPanel>(panels, "CoversSelection", TopWidgetElement.Other);
                Button(panel, "Back", panel.OnBackBtnHandler);
                Button(panel, "Next", panel.OnNextBtnHandler);
                Button(panel, "Previous", panel.OnPrevBtnHandler);
                panel.Set("_hidingElementsTime", 0.5f).PreEffectTime = 0.2f;
                var grid = panel.Grid = Grid<CoversSelectionGrid>(panel, "Covers", out panel.Switcher);
                var cover = grid.Prefab = Rect<CoversSelectionElement>(grid, "Cover");
                Rect<UIDragScrollRect>(cover, "Drag");
                cover.ButtonsWidget = Rect<UIElement>(cover, "CoverButtons");
                cover.ButtonsWidget.elementName = "CoverButtons";
                // Here BuyWidget is the Buy button's own object, so the price below is placed
                // inside the Buy button.
                cover.BuyWidget = UIButton(cover.ButtonsWidget, "Buy", cover.Buy).gameObject;
                cover.SelectButton = UIButton(cover.ButtonsWidget, "Select", cover.Apply);
                cover.PriceWidget = Price(cover.BuyWidget.transform);
                // The lock is built after the buttons and holds no children here, unlike the
                // skin's lock.
                cover.LockSprite = Rect<Dissolve>(cover, "Lock");
                cover.EffectPlace = Rect<RectTransform>(cover, "EffectPlace");
                return panel;
            }

            /// <summary>A grid in a scroll view; its horizontal layout is what its UILayoutSwitcher centres.</summary>
            static T Grid<T>(Component panel, string name, out UILayoutSwitcher switcher) where T : Component
            {
                // Each call makes a new Scroll child holding a ScrollRect, and the grid goes under
                // it.
                var grid = Rect<T>(Rect<ScrollRect>(panel, "Scroll"), name);
                ((RectTransform)grid.transform).sizeDelta = new Vector2(900, 300);
                switcher = grid.gameObject.AddComponent<UILayoutSwitcher>();
                switcher.Layout = grid.gameObject.AddComponent<HorizontalLayoutGroup>();
                switcher.SelectedScale = 1.2f;
                switcher.TransitionTime = 0.3f;
                return grid;
            }

            /// <summary>A place for each dragon type's view.</summary>
            static (DragonType, Transform)[] ViewPositions(Component parent) =>
                Enum.GetValues<DragonType>().Select(type => (type, (Transform)Rect<RectTransform>(parent, type + "View"))).ToArray();
        }
    }
}
