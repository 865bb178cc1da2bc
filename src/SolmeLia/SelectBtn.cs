/*
 * Extends the UGUI Selectable with selection feedback and its own click list. Selecting plays a
 * sound and a short scale pulse, deselecting re-arms the pulse, and OnClick passes the button's
 * GameObject to every registered SelectClickHandle. Subclasses change the pulse, move a finger, or
 * forward select and deselect to a game's Instance delegates.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SolmeLia
{
    public class SelectBtn : Selectable
    {
        /// <summary>
        /// OnSelect sets this to true and OnDeselect sets it to false.
        /// </summary>
        public bool selected;


        /// <summary>
        /// OnClick invokes these handlers in the order they were added.
        /// </summary>
        protected List<SelectClickHandle> onClicks = new List<SelectClickHandle>();


        /// <summary>
        /// The pulse runs only when both flags are true. OnDeselect re-arms canAnim and the
        /// finished pulse sequence re-arms doingAnim, so one selection gives at most one pulse and
        /// pulses never overlap.
        /// </summary>
        protected bool canAnim = true;
        protected bool doingAnim = true;


        public override void OnSelect(BaseEventData eventData)
        {
            selected = true;
            PlaySelectSound();
            if (canAnim && doingAnim)
            {
                canAnim = false;
                doingAnim = false;
                // Scales the object the event reports as selected.
                DOMyScale(eventData.selectedObject.transform);
            }

        }


        public virtual void PlaySelectSound()
        {
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
        }

        /// <summary>
        /// Grows the scale by 0.2 on each axis over 0.1 s, then returns over 0.1 s; for example,
        /// (1,1,1) goes to (1.2,1.2,1.2) and back. The return target is read at the start, which is
        /// why a new pulse must not begin mid-pulse.
        /// </summary>
        public virtual void DOMyScale(Transform trans)
        {
            Debug.Log("SelectBtn DOMyScale");
            Sequence seq;
            seq = DOTween.Sequence();
            Vector3 newSacle = trans.localScale;
            Vector3 scaleSec = new Vector3(newSacle.x + 0.2f, newSacle.y + 0.2f, newSacle.z + 0.2f);
            var tween1 = trans.DOScale(scaleSec, 0.1f).SetEase(Ease.Linear).SetLoops(1).SetAutoKill(false);
            var tween2 = trans.DOScale(newSacle, 0.1f).SetEase(Ease.Linear).SetLoops(1).SetAutoKill(false);
            seq.OnComplete(() =>
            {
                doingAnim = true;
            });
            seq.Append((tween1)).Append(tween2);
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            canAnim = true;
            selected = false;
        }


        /// <summary>
        /// Adding the same handler twice has no effect.
        /// </summary>
        public void AddClickEvent(SelectClickHandle onclick)
        {
            if (!onClicks.Contains(onclick))
            {
                onClicks.Add(onclick);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            onClicks.Clear();
        }
        public void RemoveAllEventHandle()
        {
            onClicks.Clear();
        }
        /// <summary>
        /// The confirm sound plays before the enabled and interactable check, so it plays even when
        /// the click is ignored. The loop rereads Count on every pass, so a handler that calls
        /// RemoveAllEventHandle, as FindThiefLevel4Game does on a right answer, stops the remaining
        /// calls.
        /// </summary>
        public void OnClick()
        {
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            if (!enabled || !interactable)
                return;
            for (int i = 0; i < onClicks.Count; i++)
            {
                onClicks[i](gameObject);
            }
        }
    }

    /// <summary>
    /// 游戏62
    /// </summary>
    public class SelectBtn62 : SelectBtn
    {
        public GameObject finger;
        /// <summary>
        /// Makes the finger a sibling of this button and places it at (75, 5) in that parent's
        /// local space.
        /// </summary>
        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            finger.transform.SetParent(transform.parent);
            finger.transform.localPosition = new Vector3(75, 5, 0);
        }


        /// <summary>
        /// A gentler, slower pulse than the base one: +0.1 on each axis over 0.3 s, then back over
        /// 0.3 s.
        /// </summary>
        public override void DOMyScale(Transform trans)
        {
            Sequence seq;
            seq = DOTween.Sequence();
            Vector3 newSacle = trans.localScale;
            Vector3 scaleSec = new Vector3(newSacle.x + 0.1f, newSacle.y + 0.1f, newSacle.z + 0.1f);
            var tween1 = trans.DOScale(scaleSec, 0.3f).SetEase(Ease.Linear).SetLoops(1).SetAutoKill(false);
            Debug.Log(transform.name);
            var tween2 = trans.DOScale(newSacle, 0.3f).SetEase(Ease.Linear).SetLoops(1).SetAutoKill(false);
            seq.OnComplete(() =>
            {
                doingAnim = true;
            });
            seq.Append((tween1)).Append(tween2);
        }
    }

    /// <summary>
    /// 游戏10第一关
    /// </summary>
    public class SelectBtnT10L1 : SelectBtn
    {
        /// <summary>
        /// Keeps the base sound and state handling, then forwards the selection to the level's
        /// selectClickHandle.
        /// </summary>
        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            GamePrimaryT10L1.Instance.selectClickHandle(gameObject);
        }
        /// <summary>
        /// The empty override removes the scale pulse for these buttons, while the select sound
        /// still plays.
        /// </summary>
        public override void DOMyScale(Transform trans)
        {
        }
        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            GamePrimaryT10L1.Instance.deSelectClickHandle(gameObject);
        }
    }

    /// <summary>
    /// 游戏10第二关
    /// </summary>
    public class SelectBtnT10L2 : SelectBtn
    {
        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            GamePrimaryT10L2.Instance.selectClickHandle(gameObject);
            // Each selection resets the level's soundTipTime to 15; the fourth level uses 35.
            GamePrimaryT10L2.Instance.soundTipTime = 15;
        }
        public override void DOMyScale(Transform trans)
        {
        }
        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            GamePrimaryT10L2.Instance.deSelectClickHandle(gameObject);
        }
    }

    /// <summary>
    /// 游戏10第三关
    /// </summary>
    public class SelectBtnT10L3 : SelectBtn
    {
        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            GamePrimaryT10L3.Instance.selectClickHandle(gameObject);
            GamePrimaryT10L3.Instance.soundTipTime = 15;
        }
        public override void DOMyScale(Transform trans)
        {
        }
        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            GamePrimaryT10L3.Instance.deSelectClickHandle(gameObject);
        }
    }

    /// <summary>
    /// 游戏10第四关
    /// </summary>
    public class SelectBtnT10L4 : SelectBtn
    {
        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            GamePrimaryT10L4.Instance.selectClickHandle(gameObject);
            GamePrimaryT10L4.Instance.soundTipTime = 35;
        }
        public override void DOMyScale(Transform trans)
        {
        }
        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            GamePrimaryT10L4.Instance.deSelectClickHandle(gameObject);
        }
    }
}
