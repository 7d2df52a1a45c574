/*
 * Dissolves when the chosen key goes down. In toggle mode, presses alternate between dissolving
 * and reversing.
 */
using UnityEngine;

namespace BeautifulDissolves
{
    public class DissolveOnKeyPress : Dissolve
    {
        #region Inspector variables

        public KeyCode key;
        public bool isToggle;

        #endregion

        #region Private variables

        /// <summary>
        /// Direction of the next toggle press: false dissolves, true reverses.
        /// </summary>
        private bool toggle;

        #endregion

        #region Private methods

        private void Update()
        {
            if (Input.GetKeyDown(key))
            {
                if (isToggle)
                {
                    if (!toggle)
                        TriggerDissolve();
                    else
                        TriggerReverseDissolve();

                    // Flipped after the call, so the first toggle-mode press dissolves.
                    toggle = !toggle;
                }
                else
                    TriggerDissolve();
            }
        }

        #endregion
    }
}
