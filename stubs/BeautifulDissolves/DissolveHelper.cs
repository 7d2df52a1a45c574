// Stand-in for Beautiful Dissolves (BeautifulDissolves.DissolveHelper): layer test for the trigger components.
using UnityEngine;

namespace BeautifulDissolves
{
    public static class DissolveHelper
    {
        public static bool IsInLayerMask(GameObject obj, LayerMask mask)
        {
            return (mask.value & (1 << obj.layer)) != 0;
        }
    }
}
