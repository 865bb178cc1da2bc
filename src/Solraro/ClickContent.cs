/*
 * Collects a click target, its trigger entries, canvas and an enabled flag, plus two callbacks:
 * one with no arguments and one that receives a Vector3 position. The setters replace any earlier
 * callback and return the instance for chaining.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Solraro
{
    public class ClickContent
    {
        public GameObject target;
        public Action onclick;

        public Action<Vector3> onClickWithPosition;

        public List<EventTrigger.Entry> entries;

        public RectTransform canvas;

        public bool canClick;

        public ClickContent()
        {
            entries = new List<EventTrigger.Entry>();
        }

        public ClickContent SetCanClick(bool canClick)
        {
            this.canClick = canClick;
            return this;
        }

        public ClickContent OnClick(Action onClick)
        {
            onclick = onClick;
            return this;
        }

        public ClickContent OnClickWithPosition(Action<Vector3> onClickWithPos)
        {
            onClickWithPosition = onClickWithPos;
            return this;
        }
    }
}
