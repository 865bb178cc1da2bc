/*
 * Configures dragging of a target: begin, per-move and end callbacks, a drag-enabled flag, an
 * autoBack flag with its backTime, a basePosition and the trigger entries. The setters return the
 * instance for chaining.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Solraro
{
    public class DragContent
    {
        public GameObject target;
        public RectTransform canvas;
        public Action beginDrag;
        public Action endDrag;
        /// <summary>
        /// Unlike the begin and end callbacks, this one receives the pointer event data for each
        /// move.
        /// </summary>
        public Action<PointerEventData> onDrag;

        public Vector3 basePosition;

        public bool autoBack;
        public float backTime = 0.5f;

        public bool dragAble;

        public List<EventTrigger.Entry> entries;

        public DragContent()
        {
            entries = new List<EventTrigger.Entry>();
        }

        public DragContent SetCanDrag(bool canDrag)
        {
            dragAble = canDrag;
            return this;
        }

        /// <summary>
        /// Leaving out backtime resets backTime to 0.5, even if a different value was set earlier.
        /// </summary>
        public DragContent SetAutoBack(bool isAutoBack, float backtime = 0.5f)
        {
            autoBack = isAutoBack;
            backTime = backtime;
            return this;
        }

        public DragContent BeginDrag(Action action)
        {
            beginDrag = action;
            return this;
        }

        public DragContent OnDrag(Action<PointerEventData> action)
        {
            onDrag = action;
            return this;
        }

        public DragContent EndDrag(Action action)
        {
            endDrag = action;
            return this;
        }
    }
}
