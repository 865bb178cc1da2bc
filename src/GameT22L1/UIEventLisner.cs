/*
 * Passes pointer clicks on this GameObject to PointerClickHandler subscribers along with the event
 * data; without subscribers a click does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace GameT22L1
{
    public class UIEventLisner : MonoBehaviour, IPointerClickHandler
    {
        public event PointerClickHandler PointerClickHandler;
        public void OnPointerClick(PointerEventData eventData)
        {
            if (this.PointerClickHandler != null)
            {
                this.PointerClickHandler(eventData);
            }
        }
    }
}
