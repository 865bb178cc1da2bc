// Stand-in for Unity's UnityEngine.UI.ScrollRect: content, viewport and movement settings as
// state; the normalized position moves the content inside the viewport and fires
// onValueChanged; dragging moves the content by the pointer delta. No inertia simulation.
// Unity is not available here.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }
        public enum ScrollbarVisibility { Permanent = 0, AutoHide = 1, AutoHideAndExpandViewport = 2 }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        public RectTransform viewport { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
        public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
        public float horizontalScrollbarSpacing { get; set; }
        public float verticalScrollbarSpacing { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public Vector2 velocity { get; set; }

        protected ScrollRect()
        {
        }

        RectTransform viewRect
        {
            get { return viewport != null ? viewport : transform as RectTransform; }
        }

        // 内容比视口多出来的部分（每个轴）
        float Hidden(int axis)
        {
            if (content == null || viewRect == null) return 0f;
            return content.rect.size[axis] - viewRect.rect.size[axis];
        }

        float GetNormalized(int axis)
        {
            float hidden = Hidden(axis);
            if (content == null || hidden <= 0f) return 0f;
            float pos = content.anchoredPosition[axis];
            // 水平：内容向左移为正；垂直：内容向上移到底为 0，顶为 1
            return axis == 0 ? Mathf.Clamp01(-pos / hidden) : Mathf.Clamp01(1f - pos / hidden);
        }

        void SetNormalized(float value, int axis)
        {
            if (content == null) return;
            float hidden = Mathf.Max(0f, Hidden(axis));
            Vector2 p = content.anchoredPosition;
            float target = axis == 0 ? -value * hidden : (1f - value) * hidden;
            if (Mathf.Abs(p[axis] - target) < 0.01f) return;
            p[axis] = target;
            content.anchoredPosition = p;
            velocity = Vector2.zero;
            UpdateScrollbars();
            // Fires immediately, whereas Unity's ScrollRect raises onValueChanged later, in
            // LateUpdate, after it sees the content move.
            onValueChanged.Invoke(normalizedPosition);
        }

        void UpdateScrollbars()
        {
            if (horizontalScrollbar != null) horizontalScrollbar.SetValueWithoutNotify(GetNormalized(0));
            if (verticalScrollbar != null) verticalScrollbar.SetValueWithoutNotify(GetNormalized(1));
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalized(0); }
            set { SetNormalized(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalized(1); }
            set { SetNormalized(value, 1); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalized(value.x, 0);
                SetNormalized(value.y, 1);
            }
        }

        public virtual void StopMovement()
        {
            velocity = Vector2.zero;
        }

        void MoveBy(Vector2 delta)
        {
            if (content == null) return;
            if (!horizontal) delta.x = 0f;
            if (!vertical) delta.y = 0f;
            if (delta == Vector2.zero) return;
            Vector2 p = content.anchoredPosition + delta;
            // Only Clamped limits the position here; Elastic acts like Unrestricted, without
            // Unity's spring-back.
            if (movementType == MovementType.Clamped)
            {
                p.x = Mathf.Clamp(p.x, -Mathf.Max(0f, Hidden(0)), 0f);
                p.y = Mathf.Clamp(p.y, 0f, Mathf.Max(0f, Hidden(1)));
            }
            content.anchoredPosition = p;
            UpdateScrollbars();
            onValueChanged.Invoke(normalizedPosition);
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            // Adds the raw screen-pixel delta straight to anchoredPosition, whereas Unity converts
            // the pointer into the viewport's local space first.
            MoveBy(eventData.delta);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive()) return;
            Vector2 d = data.scrollDelta;
            // Unlike Unity, a vertical-only ScrollRect does not move a dominant horizontal wheel
            // delta onto the y axis.
            d.y *= -1f;
            MoveBy(d * scrollSensitivity);
        }
    }
}
