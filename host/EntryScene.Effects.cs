// The _entry scene's part for issue "Effects, animation behaviours, debug tools and the remaining scripts":
// the configuration's editor updater sits on the ConfigModel it requires (in a player it leaves the values alone).
using UnityEngine;

namespace Host
{
    public static partial class EntryScene
    {
        static partial void BuildEffectParts(App app)
        {
            app.model.Data.Configuration.gameObject.AddComponent<ConfigEditorUpdater>();
        }
    }
}
