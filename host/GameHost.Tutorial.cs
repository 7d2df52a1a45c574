// The tutorial's part of the HUD scene (issue "Tutorial: guided sections and tasks"): the CloseTooltipQuestBuff task's
// entity and its view. While the task runs the player's control and the timer stop, the HUD's buttons are blocked and a
// tooltip shows; two taps on the screen complete it and give everything back with the buffs refreshed.
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class GameHost
    {
        /// <summary>The tutorial's objects are built only while Configuration.General.IsTutorialActive is on.</summary>
        internal static bool IsTutorialActive(App app)
        {
            app = app ?? UnityEngine.Object.FindObjectOfType<App>();
            return app.model.Data.Configuration.General.IsTutorialActive;
        }

        static partial void BuildHudTutorialParts(Canvas canvas, Transform panels)
        {
            if (!IsTutorialActive(null)) return;
            var tooltip = UIScene.TutorialTooltip(canvas.transform);
            var root = Object("Tutorial", canvas.transform, true);
            root.SetActive(false);
            var entity = Add<CloseTooltipQuestBuffTutorialEntity>(root.transform, "CloseTooltipQuestBuff");
            entity.TutorialTaskCode = TutorialTaskCode.CloseTooltipQuestBuff;
            entity.TutorialTooltipWidget = tooltip;
            entity.MainTextLocalizationKey = "Tutorial/Buffs/Main";
            entity.SecondaryTextLocalizationKey = "Tutorial/Buffs/Secondary";
            entity.ButtonsBlock = UIScene.Block(canvas, "ButtonsBlock");
            Button(entity.ButtonsBlock, "TutorialScreen", entity.OnScreenClick);
            UIScene.TaskView(root, TutorialTaskCode.CloseTooltipQuestBuff,
                () => { entity.FreezeControl(); entity.DisableTimer(); entity.ActivateButtonsBlock(); entity.ShowTooltipWidget(); },
                () =>
                {
                    entity.HideTooltipWidget(); entity.ButtonsBlock.gameObject.SetActive(false);
                    entity.EnableTimer(); entity.ReleaseControl(); entity.RefreshBuffs();
                });
            root.AddComponent<TutorialView>();
            root.SetActive(true);
        }

        static partial void BuildHudTutorialParts(Canvas canvas, Transform panels);

        /// <summary>A state machine action that calls a method of the scene (PlayMaker's call-method action).</summary>
        internal class Call : FsmStateAction
        {
            readonly System.Action _call;

            public Call(System.Action call)
            {
                _call = call;
            }

            public override void OnEnter()
            {
                _call();
                Finish();
            }
        }
    }
}
