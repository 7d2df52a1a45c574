// _entry's part for the power-ups (issue "Power-ups: use a buff in a level, upgrade a buff"): under
// PowerUpsView, one PowerUpView per buff with its on-screen effect, hidden until the buff runs.
using System;
using static Host.Inspector;

namespace Host
{
    public static partial class EntryScene
    {
        static partial void BuildBuffParts(App app)
        {
            foreach (var id in Enum.GetValues<PowerUpId>())
            {
                var view = Add<PowerUpView>(app.view.Game.PowerUps, id + "View");
                var effect = Object(id + "Effect", view.transform);
                effect.SetActive(false);
                view.Set("_id", id).Set("_effect", effect);
            }
        }
    }
}
