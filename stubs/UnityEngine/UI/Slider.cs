// Stand-in for Unity's UnityEngine.UI.Slider and Scrollbar: value is clamped to the range
// (rounded for whole numbers) and fires onValueChanged; the fill/handle rects follow the
// normalized value through their anchors; moves with the arrow direction step the value.
// Nothing is drawn. Unity is not available here.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction
        {
            LeftToRight = 0,
            RightToLeft = 1,
            BottomToTop = 2,
            TopToBottom = 3
        }

        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] RectTransform m_FillRect;
        [SerializeField] RectTransform m_HandleRect;
        [SerializeField] Direction m_Direction = Direction.LeftToRight;
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        protected Slider()
        {
        }

        public RectTransform fillRect { get { return m_FillRect; } set { m_FillRect = value; UpdateVisuals(); } }
        public RectTransform handleRect { get { return m_HandleRect; } set { m_HandleRect = value; UpdateVisuals(); } }
        public Direction direction { get { return m_Direction; } set { m_Direction = value; UpdateVisuals(); } }

        public float minValue
        {
            get { return m_MinValue; }
            set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value); UpdateVisuals(); } }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); UpdateVisuals(); } }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value); UpdateVisuals(); } }
        }

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public virtual float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        public float normalizedValue
        {
            get
            {
                if (Mathf.Approximately(minValue, maxValue)) return 0f;
                return Mathf.InverseLerp(minValue, maxValue, value);
            }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }

        float ClampValue(float input)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers) newValue = Mathf.Round(newValue);
            return newValue;
        }

        protected virtual void Set(float input, bool sendCallback = true)
        {
            float newValue = ClampValue(input);
            if (m_Value == newValue) return;
            m_Value = newValue;
            UpdateVisuals();
            if (sendCallback) m_OnValueChanged.Invoke(newValue);
        }

        bool reverseValue
        {
            get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; }
        }

        int axis
        {
            get { return (m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft) ? 0 : 1; }
        }

        // 填充条与滑块的位置用锚点表示
        void UpdateVisuals()
        {
            float n = normalizedValue;
            // Anchors are set even when the fill is an Image of Filled type. Unity sets that
            // image's fillAmount in that case and leaves the fill anchors at full size.
            if (m_FillRect != null)
            {
                Vector2 anchorMin = Vector2.zero;
                Vector2 anchorMax = Vector2.one;
                if (reverseValue) anchorMin[axis] = 1f - n;
                else anchorMax[axis] = n;
                m_FillRect.anchorMin = anchorMin;
                m_FillRect.anchorMax = anchorMax;
            }
            if (m_HandleRect != null)
            {
                Vector2 anchorMin = Vector2.zero;
                Vector2 anchorMax = Vector2.one;
                anchorMin[axis] = anchorMax[axis] = reverseValue ? 1f - n : n;
                m_HandleRect.anchorMin = anchorMin;
                m_HandleRect.anchorMax = anchorMax;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
            UpdateVisuals();
        }

        float stepSize
        {
            get { return wholeNumbers ? 1f : (maxValue - minValue) * 0.1f; }
        }

        /// <summary>
        /// In this stub the value follows the pointer only while dragging, measured across this
        /// object's own rect. Unity's Slider also jumps the value to the clicked point on pointer
        /// down. It measures across the handle's (or fill's) parent rect and keeps the offset from
        /// where the handle was grabbed.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable() || eventData.button != PointerEventData.InputButton.Left) return;
            RectTransform area = transform as RectTransform;
            Vector2 local;
            if (area == null || !RectTransformUtility.ScreenPointToLocalPointInRectangle(area, eventData.position, eventData.pressEventCamera, out local)) return;
            Rect r = area.rect;
            float size = r.size[axis];
            if (size <= 0f) return;
            float t = Mathf.Clamp01((local[axis] - r.min[axis]) / size);
            normalizedValue = reverseValue ? 1f - t : t;
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            eventData.useDragThreshold = false;
        }

        public override void OnMove(AxisEventData eventData)
        {
            ValueStepper.Move(this, eventData, axis == 0, reverseValue, value, stepSize, v => Set(v), base.OnMove);
        }
    }

    public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction
        {
            LeftToRight = 0,
            RightToLeft = 1,
            BottomToTop = 2,
            TopToBottom = 3
        }

        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField] RectTransform m_HandleRect;
        [SerializeField] Direction m_Direction = Direction.LeftToRight;
        [SerializeField] float m_Value;
        [SerializeField] float m_Size = 0.2f;
        [SerializeField] int m_NumberOfSteps;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

        protected Scrollbar()
        {
        }

        public RectTransform handleRect { get { return m_HandleRect; } set { m_HandleRect = value; UpdateVisuals(); } }
        public Direction direction { get { return m_Direction; } set { m_Direction = value; UpdateVisuals(); } }
        public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public float value
        {
            get
            {
                float v = m_Value;
                if (m_NumberOfSteps > 1) v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
                return v;
            }
            set { Set(value); }
        }

        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        public float size
        {
            get { return m_Size; }
            set { m_Size = Mathf.Clamp01(value); UpdateVisuals(); }
        }

        public int numberOfSteps
        {
            get { return m_NumberOfSteps; }
            set { m_NumberOfSteps = value; Set(m_Value); UpdateVisuals(); }
        }

        void Set(float input, bool sendCallback = true)
        {
            float currentValue = m_Value;
            m_Value = Mathf.Clamp01(input);
            if (currentValue == value) return;
            UpdateVisuals();
            if (sendCallback) m_OnValueChanged.Invoke(value);
        }

        int axis
        {
            get { return (m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft) ? 0 : 1; }
        }

        bool reverseValue
        {
            get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; }
        }

        void UpdateVisuals()
        {
            if (m_HandleRect == null) return;
            Vector2 anchorMin = Vector2.zero;
            Vector2 anchorMax = Vector2.one;
            float movement = Mathf.Clamp01(value) * (1f - size);
            if (reverseValue)
            {
                anchorMin[axis] = 1f - movement - size;
                anchorMax[axis] = 1f - movement;
            }
            else
            {
                anchorMin[axis] = movement;
                anchorMax[axis] = movement + size;
            }
            m_HandleRect.anchorMin = anchorMin;
            m_HandleRect.anchorMax = anchorMax;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
            UpdateVisuals();
        }

        float stepSize
        {
            get { return m_NumberOfSteps > 1 ? 1f / (m_NumberOfSteps - 1) : 0.1f; }
        }

        /// <summary>
        /// This stub leaves the method empty, so during a drag the handle centre jumps under the
        /// pointer. Unity's Scrollbar records the grab offset here, so the handle keeps its place
        /// relative to the pointer.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable() || eventData.button != PointerEventData.InputButton.Left) return;
            RectTransform area = transform as RectTransform;
            Vector2 local;
            if (area == null || !RectTransformUtility.ScreenPointToLocalPointInRectangle(area, eventData.position, eventData.pressEventCamera, out local)) return;
            Rect r = area.rect;
            float span = r.size[axis] * (1f - size);
            if (span <= 0f) return;
            float t = Mathf.Clamp01((local[axis] - r.min[axis] - r.size[axis] * size * 0.5f) / span);
            Set(reverseValue ? 1f - t : t);
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            eventData.useDragThreshold = false;
        }

        public override void OnMove(AxisEventData eventData)
        {
            ValueStepper.Move(this, eventData, axis == 0, reverseValue, value, stepSize, v => Set(v), base.OnMove);
        }
    }

    /// <summary>
    /// Slider 与 Scrollbar 共用：方向键沿自身的轴、且那一侧没有可导航的控件时改变数值，否则按导航移动焦点
    /// </summary>
    static class ValueStepper
    {
        internal static void Move(Selectable owner, AxisEventData eventData, bool horizontal, bool reverse, float value, float step, Action<float> set, Action<AxisEventData> baseMove)
        {
            if (!owner.IsActive() || !owner.IsInteractable())
            {
                baseMove(eventData);
                return;
            }
            bool alongAxis;
            Selectable neighbour;
            bool increase;
            switch (eventData.moveDir)
            {
                case MoveDirection.Left:
                    alongAxis = horizontal; neighbour = owner.FindSelectableOnLeft(); increase = reverse;
                    break;
                case MoveDirection.Right:
                    alongAxis = horizontal; neighbour = owner.FindSelectableOnRight(); increase = !reverse;
                    break;
                case MoveDirection.Up:
                    alongAxis = !horizontal; neighbour = owner.FindSelectableOnUp(); increase = !reverse;
                    break;
                case MoveDirection.Down:
                    alongAxis = !horizontal; neighbour = owner.FindSelectableOnDown(); increase = reverse;
                    break;
                default:
                    return;
            }
            // In Unity, a Slider or Scrollbar with Automatic navigation returns no neighbour along
            // its own axis, so arrows on that axis always step the value. Here, a neighbour found
            // on that side takes the focus instead.
            if (alongAxis && neighbour == null) set(increase ? value + step : value - step);
            else baseMove(eventData);
        }
    }
}
