// The cave's part of _entry: ScenesModel's cave scene names and the cave elements' unlock requirements
// (CaveDataModel's inspector list).
using System.Collections.Generic;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class EntryScene
    {
        /// <summary>
        /// Each entry names a cave element and the elements it requires: Lair and Pool each require
        /// Food, and Circle requires Lair, so Circle's chain leads back through Lair to Food.
        /// </summary>
        static partial void BuildCaveParts(App app)
        {
            app.model.Scenes.Set("_caveScene", GameHost.CaveScene).Set("_caveUIScene", GameHost.CaveUIScene);
            app.model.Data.Cave.Set("_elementsDependencies", new List<CaveElementDependency>
            {
                Requires(CaveElement.Lair, CaveElement.Food),
                Requires(CaveElement.Circle, CaveElement.Lair),
                Requires(CaveElement.Pool, CaveElement.Food),
            });
        }

        /// <summary>
        /// Because of params, a call can name one or several required elements; the List
        /// constructor copies them into a new list.
        /// </summary>
        static CaveElementDependency Requires(CaveElement element, params CaveElement[] required)
        {
            return new CaveElementDependency { Element = element, RequiredElements = new List<CaveElement>(required) };
        }
    }
}
