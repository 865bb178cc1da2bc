/*
 * Holds settings for a draggable UI element: target, canvas, drag callback, base position,
 * auto-return with its time, trigger entries and a DOTween tweener. It is configured through
 * setters that return the same instance so calls can be chained.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Solraro
{
    public class UpdateDragContent
    {
        public GameObject target;
        public RectTransform canvas;
        public Action<Vector3> onDrag;

        public Vector3 basePosition;

        public bool autoBack;

        public float backTime = 0.5f;

        public bool dragAble = false;
        public List<EventTrigger.Entry> entries;
        public DG.Tweening.Tweener tweener;

        public UpdateDragContent()
        {
            // entries starts as an empty list, never null.
            this.entries = new List<EventTrigger.Entry>();
        }

        /// <summary>
        /// Sets dragAble and turns the target's Graphic raycastTarget and, if present, its
        /// EventTrigger on or off together. target must already be assigned and carry a Graphic, or
        /// the raycastTarget access fails.
        /// </summary>
        public UpdateDragContent SetCanDrag(bool canDrag)
        {
            this.dragAble = canDrag;
            if (!canDrag)
            {
                this.target.GetComponent<Graphic>().raycastTarget = false;
                EventTrigger eventTrigger = this.target.GetComponent<EventTrigger>();
                if (eventTrigger != null)
                    eventTrigger.enabled = false;
            }
            else
            {
                this.target.GetComponent<Graphic>().raycastTarget = true;
                EventTrigger eventTrigger = this.target.GetComponent<EventTrigger>();
                if (eventTrigger != null)
                    eventTrigger.enabled = true;
            }
            return this;
        }

        /// <summary>
        /// Only stores the callback, replacing any earlier one, and invokes nothing.
        /// </summary>
        public UpdateDragContent OnDrag(Action<Vector3> action)
        {
            this.onDrag = action;
            return this;
        }
    }
}
