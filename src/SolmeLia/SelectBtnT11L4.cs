/*
 * Button for the T11L4 game. Selecting it runs the base handler, passes the object to
 * FindThiefLevel4Game's select handler and sets that panel's soundTipTime to 25. Deselecting
 * passes it to the deselect handler, and DOMyScale does nothing.
 */
using DG.Tweening;
using UnityEngine;

namespace SolmeLia
{
    public class SelectBtnT11L4 : SelectBtn
    {
        public override void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
        {
            base.OnSelect(eventData);
            FindThiefLevel4Game.Instance.selectClickHandle(this.gameObject);
            FindThiefLevel4Game.Instance.soundTipTime = 25f;
        }
        public override void DOMyScale(Transform trans)
        {
        }
        public override void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            FindThiefLevel4Game.Instance.deSelectClickHandle(this.gameObject);
        }
    }
}
