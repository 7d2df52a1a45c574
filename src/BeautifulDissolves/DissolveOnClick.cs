/*
 * Starts the dissolve on a click, through either the mouse callback or the UI pointer event.
 */
using UnityEngine.EventSystems;

namespace BeautifulDissolves
{
    public class DissolveOnClick : Dissolve, IPointerClickHandler
    {
        #region Private methods

        private void OnMouseDown()
        {
            // The flag routes each click to one path: non-UI objects dissolve here, and UI
            // elements dissolve in OnPointerClick.
            if (!m_IsUIElement)
                TriggerDissolve();
        }

        #endregion

        #region IPointerClickHandler

        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_IsUIElement)
                TriggerDissolve();
        }

        #endregion
    }
}
