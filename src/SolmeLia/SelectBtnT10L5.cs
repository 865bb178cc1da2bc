/*
 * Button for the T10L5 game. Selecting it runs the base handler, passes the object to
 * GamePrimaryT10L5's select handler and sets that panel's soundTipTime to 35. Deselecting passes
 * it to the deselect handler, and DOMyScale does nothing.
 */
using DG.Tweening;
using UnityEngine;

namespace SolmeLia
{
    public class SelectBtnT10L5 : SelectBtn
    {
        public override void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
        {
            base.OnSelect(eventData);
            GamePrimaryT10L5.Instance.selectClickHandle(this.gameObject);
            GamePrimaryT10L5.Instance.soundTipTime = 35f;
        }
        public override void DOMyScale(Transform trans)
        {
        }
        public override void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            GamePrimaryT10L5.Instance.deSelectClickHandle(this.gameObject);
        }
    }
}
