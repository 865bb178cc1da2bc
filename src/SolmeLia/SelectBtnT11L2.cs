/*
 * Button for the T11L2 game. Selecting it runs the base handler, passes the object to
 * AnimalSpotLevel's select handler and sets that panel's soundTipTime to 15. Deselecting passes it
 * to the deselect handler, and DOMyScale does nothing.
 */
using DG.Tweening;
using UnityEngine;

namespace SolmeLia
{
    public class SelectBtnT11L2 : SelectBtn
    {
        public override void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
        {
            base.OnSelect(eventData);
            AnimalSpotLevel.Instance.selectClickHandle(this.gameObject);
            AnimalSpotLevel.Instance.soundTipTime = 15f;
        }
        public override void DOMyScale(Transform trans)
        {
        }
        public override void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            AnimalSpotLevel.Instance.deSelectClickHandle(this.gameObject);
        }
    }
}
