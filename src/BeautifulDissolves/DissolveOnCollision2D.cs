/*
 * Starts the dissolve when a 2D collision begins with an object whose layer passes the mask.
 */
using UnityEngine;

namespace BeautifulDissolves
{
    public class DissolveOnCollision2D : Dissolve
    {
        #region Inspector variables

        /// <summary>
        /// -1 sets every bit of the mask.
        /// </summary>
        public LayerMask collisionLayer = -1;

        #endregion

        #region Private methods

        private void OnCollisionEnter2D(Collision2D col)
        {
            if (DissolveHelper.IsInLayerMask(col.gameObject, collisionLayer))
                TriggerDissolve();
        }

        #endregion
    }
}
