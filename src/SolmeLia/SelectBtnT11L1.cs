/*
 * Button for the T11L1 game. Selecting it runs the base handler, passes the object to
 * GamePrimaryT11L1's select handler and sets that panel's soundTipTime to 15. Deselecting passes
 * it to the deselect handler, and DOMyScale does nothing.
 */
using DG.Tweening;
using UnityEngine;

namespace SolmeLia
{
    public class SelectBtnT11L1 : SelectBtn
    {
        public override void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
        {
            base.OnSelect(eventData);
            GamePrimaryT11L1.Instance.selectClickHandle(this.gameObject);
            GamePrimaryT11L1.Instance.soundTipTime = 15f;
        }
        public override void DOMyScale(Transform trans)
        {
        }
        public override void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            GamePrimaryT11L1.Instance.deSelectClickHandle(this.gameObject);
        }
    }
}
