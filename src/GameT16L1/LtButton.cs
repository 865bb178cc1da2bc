/*
 * Lets a number card be dragged onto a slot. During a drag the card follows the pointer, and a
 * non-clone card also obtains a clone from gamePrimary once per drag. On release it raycasts for a
 * NumberCard on the "Map" layer, asks gamePrimary whether the drop is allowed, tweens to that slot
 * or back home, and on arrival reports FillInBox or NotFillInBox. originalPos, captured when
 * enabled, is both the home position and the test that tells the two outcomes apart.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameT16L1
{
    public class LtButton : ButtonEx, IDragHandler, IEndDragHandler
    {
        private Vector3 originalPos;
        public Vector3 endPos;
        public bool isCanDray;
        private float moveSpeed = 50;
        private bool isDraying;
        private bool isStartDray;
        /// <summary>
        /// Move duration set by MoveToTarget; Update counts it down and sets isDraying once it runs
        /// out, and OnEndDrag clears isDraying again.
        /// </summary>
        private float endTime;
        public GamePrimaryT16L1 gamePrimary;
        private int index;

        public GameObject
            currentClonNumber; //Current Clon Number, When the number is clone and be used to fill the space box of NumberCard.

        private bool startDragRay; //StartDragRay, Only Once

        protected override void OnEnable()
        {
            base.OnEnable();
            // Home position and sibling index are captured on every enable; Start captures the
            // position again after the first enable.
            this.originalPos = this.transform.position;
            endPos = this.originalPos;
            this.index = this.transform.GetSiblingIndex();
        }

        protected override void Start()
        {
            this.originalPos = this.transform.position;
            endPos = this.originalPos;
        }

        private void Update()
        {
            if (isDraying == false)
            {
                this.endTime -= Time.deltaTime;
                if (endTime <= 0)
                {
                    isDraying = true;
                }
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (this.isCanDray)
            {
                // On the first drag event, a slot under the pointer that already holds a card is
                // emptied, its card sent back to its own parent.
                if (startDragRay == false) //StartDragRay, Only Once
                {
                    startDragRay = true;
                    NumberCard card = RayCast(eventData);
                    if (card != null)
                    {
                        card.ReSetCard();
                    }
                }

                if (isStartDray == false && this.GetComponent<SelectCard>().isClon == false)
                {
                    isStartDray = true;
                    currentClonNumber = gamePrimary.GetClonNumber(this);
                    currentClonNumber.transform.SetSiblingIndex(10);
                }
                else if (this.GetComponent<SelectCard>().isClon == true)
                {
                    currentClonNumber = this.gameObject;
                }

                // The dragged object itself follows the pointer at z 89 via the main camera; for a
                // non-clone the clone is not moved here.
                Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
                pos = new Vector3(pos.x, pos.y, 89);
                this.transform.position = pos;
            }
        }

        //Ray Cast To Get NumberCard, And Then To Set Card
        private NumberCard RayCast(PointerEventData eventData)
        {
            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);

            foreach (var item in results)
            {
                if (item.gameObject.layer == LayerMask.NameToLayer("Map"))
                {
                    return item.gameObject.GetComponent<NumberCard>();
                }
            }

            return null;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (this.isCanDray)
            {
                // Home is the default target; it is replaced only when a slot is hit and
                // OnDragTrriger accepts the dropped clone.
                this.endPos = this.originalPos;
                startDragRay = false; //OnEndDrag Back To Init, It May be use in next dragRay

                isStartDray = false;
                isDraying = false;
                NumberCard card = RayCast(eventData);
                if (card &&
                    gamePrimary.OnDragTrriger(card, currentClonNumber.GetComponent<SelectCard>()))
                {
                    this.endPos = card.transform.position;
                }

                MoveToTarget(endPos);
            }
        }

        private void FillInBox()
        {
            if (currentClonNumber && this.GetComponent<SelectCard>().isClon == false)
            {
                // The clone takes the slot position while the dragged original snaps back home.
                currentClonNumber.transform.position = this.endPos;
                this.transform.position = originalPos;
            }
            else if (this.GetComponent<SelectCard>().isClon == true)
            {
            }

            gamePrimary.FillInBox(this.GetComponent<CardBase>());
        }

        private void NotFillInBox()
        {
            if (currentClonNumber)
            {
                // A clone left unplaced is deactivated, not destroyed.
                currentClonNumber.SetActive(false);
            }

            gamePrimary.NotFillInBox(this.GetComponent<CardBase>());
        }

        public bool isDrag
        {
            get
            {
                // Unity's Vector3 inequality is approximate, so only a shift beyond its small
                // tolerance counts as dragged.
                if (originalPos != this.transform.position)
                {
                    return true;
                }

                return false;
            }
        }

        public void MoveToTarget(Vector3 target)
        {
            // Duration is distance over 50 units per second: a 25-unit move takes 0.5 seconds.
            this.endTime = Vector3.Distance(target, this.transform.position) / moveSpeed;
            this.transform.DOMove(target, this.endTime).OnComplete(() =>
            {
                // Decides by the target, not the arrival point: an end position within 0.1 of home
                // means the drop was rejected.
                if (Vector3.Distance(this.endPos, this.originalPos) < 0.1f)
                {
                    this.NotFillInBox();
                }
                else
                {
                    this.FillInBox();
                }
            });
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            if (this.isCanDray)
            {
                // Sibling index 20 lifts the selected draggable card above its siblings;
                // OnDeselect restores the index saved on enable.
                this.transform.SetSiblingIndex(20);
            }

            // The cursor Spine is reparented and centred so it follows this card.
            this.gamePrimary.Cursor_Spine.transform.SetParent(this.transform);
            this.gamePrimary.Cursor_Spine.transform.localPosition = Vector3.zero;
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            if (this.isCanDray)
            {
                this.transform.SetSiblingIndex(this.index);
            }
        }
    }
}
