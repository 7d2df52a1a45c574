/*
 * Plays the dissolve each time the object is enabled.
 */
using UnityEngine;

namespace BeautifulDissolves
{
    public class DissolveOnSpawn : Dissolve
    {
        #region Unity methods

        private void Reset ()
        {
            // Default curve falls linearly from 1 at time 0 to 0 at time 1.
            dissolveCurve = AnimationCurve.Linear (0f, 1f, 1f, 0f);      
        }

        private void OnEnable()
        {
            TriggerDissolve();
        }

        #endregion
    }
}
