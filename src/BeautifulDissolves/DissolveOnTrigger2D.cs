/*
 * Starts the dissolve when a 2D trigger is entered by an object whose layer passes the mask.
 */
using UnityEngine;

namespace BeautifulDissolves
{
    public class DissolveOnTrigger2D : Dissolve
    {
        #region Inspector variables

        /// <summary>
        /// -1 sets every bit of the mask.
        /// </summary>
        public LayerMask collisionLayer = -1;

        #endregion

        #region Private methods

        private void OnTriggerEnter2D(Collider2D col)
        {
            if (DissolveHelper.IsInLayerMask(col.gameObject, collisionLayer))
                TriggerDissolve();
        }

        #endregion
    }
}
