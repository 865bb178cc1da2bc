/*
 * Configures a pointer area divided into up, down, left and right zones, each with hover, pressed
 * and released callbacks, plus callbacks for pointer down and up. Each setter stores exactly one
 * action, replacing any earlier one rather than adding to it, and returns the instance so calls
 * chain. The remaining public fields are state for the code that drives the area; nothing here
 * reads them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Solraro
{
    public class CrossAreaContent
    {
        public RectTransform canvas;
        public List<EventTrigger.Entry> entries;


        public Tweener tweener;
        public bool canPress;
        public GameObject target;
        /// <summary>
        /// Defaults to false; nothing in this class sets it.
        /// </summary>
        public bool hasOut;

        public Action onUpHover;
        public Action onUpPressed;
        public Action onUpUp;

        public Action onDownHover;
        public Action onDownPressed;
        public Action onDownUp;

        public Action onRightHover;
        public Action onRightPressed;
        public Action onRightUp;

        public Action onLeftHover;
        public Action onLeftPressed;
        public Action onLeftUp;


        public Action onPointerDown;
        public Action onPointerUp;

        /// <summary>
        /// Stays -1 until some direction value is stored in it.
        /// </summary>
        public int lastDir = -1;

        /// <summary>
        /// The entries list starts empty rather than null, so callers can add trigger entries right
        /// after construction.
        /// </summary>
        public CrossAreaContent()
        {
            entries = new List<EventTrigger.Entry>();
        }

        /// <summary>
        /// Stores the flag only; whether pressing is honoured depends on code that reads canPress.
        /// </summary>
        public CrossAreaContent SetCanPress(bool canPress)
        {
            this.canPress = canPress;
            return this;
        }

        public CrossAreaContent OnUpHover(Action action)
        {
            onUpHover = action;
            return this;
        }

        public CrossAreaContent OnUpPressed(Action action)
        {
            onUpPressed = action;
            return this;
        }

        public CrossAreaContent OnUpUp(Action action)
        {
            onUpUp = action;
            return this;
        }

        public CrossAreaContent OnDownHover(Action action)
        {
            onDownHover = action;
            return this;
        }

        public CrossAreaContent OnDownPressed(Action action)
        {
            onDownPressed = action;
            return this;
        }

        public CrossAreaContent OnDownUp(Action action)
        {
            onDownUp = action;
            return this;
        }

        public CrossAreaContent OnRightHover(Action action)
        {
            onRightHover = action;
            return this;
        }

        public CrossAreaContent OnRightPressed(Action action)
        {
            onRightPressed = action;
            return this;
        }

        public CrossAreaContent OnRightUp(Action action)
        {
            onRightUp = action;
            return this;
        }

        public CrossAreaContent OnLeftHover(Action action)
        {
            onLeftHover = action;
            return this;
        }

        public CrossAreaContent OnLeftPressed(Action action)
        {
            onLeftPressed = action;
            return this;
        }

        public CrossAreaContent OnLeftUp(Action action)
        {
            onLeftUp = action;
            return this;
        }


        public CrossAreaContent OnPointerDown(Action action)
        {
            onPointerDown = action;
            return this;
        }

        public CrossAreaContent OnPointerUp(Action action)
        {
            onPointerUp = action;
            return this;
        }
    }
}
