/*
 * Button for the T24L4 game. Selecting or deselecting it runs the base handler and then passes the
 * object to the matching handler on GamePrimaryT24L4. DOMyScale is overridden to do nothing.
 */
using DG.Tweening;
using UnityEngine;

namespace SolmeLia
{
    public class SelectBtnT24L4 : SelectBtn
    {
        public override void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
        {
            base.OnSelect(eventData);
            GamePrimaryT24L4.Instance.selectClickHandle(this.gameObject);
        }
        public override void DOMyScale(Transform trans)
        {
        }
        public override void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            GamePrimaryT24L4.Instance.deSelectClickHandle(this.gameObject);
        }
    }
}
