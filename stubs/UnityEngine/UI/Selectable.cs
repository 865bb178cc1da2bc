// Stand-in for Unity's UnityEngine.UI.Selectable with Navigation, ColorBlock, SpriteState and
// AnimationTriggers: interactable state, selection through EventSystem, pointer/select state
// transitions (color tint through the target graphic's CanvasRenderer, sprite swap through the
// image's override sprite), and navigation to explicit or nearest selectables. Unity is not
// available here.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct Navigation : IEquatable<Navigation>
    {
        [Flags]
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        [SerializeField]
        Mode m_Mode;
        [SerializeField]
        bool m_WrapAround;
        [SerializeField]
        Selectable m_SelectOnUp;
        [SerializeField]
        Selectable m_SelectOnDown;
        [SerializeField]
        Selectable m_SelectOnLeft;
        [SerializeField]
        Selectable m_SelectOnRight;

        public Mode mode { get { return m_Mode; } set { m_Mode = value; } }
        public bool wrapAround { get { return m_WrapAround; } set { m_WrapAround = value; } }
        public Selectable selectOnUp { get { return m_SelectOnUp; } set { m_SelectOnUp = value; } }
        public Selectable selectOnDown { get { return m_SelectOnDown; } set { m_SelectOnDown = value; } }
        public Selectable selectOnLeft { get { return m_SelectOnLeft; } set { m_SelectOnLeft = value; } }
        public Selectable selectOnRight { get { return m_SelectOnRight; } set { m_SelectOnRight = value; } }

        public static Navigation defaultNavigation
        {
            get
            {
                var n = new Navigation();
                n.m_Mode = Mode.Automatic;
                n.m_WrapAround = false;
                return n;
            }
        }

        public bool Equals(Navigation other)
        {
            return mode == other.mode && selectOnUp == other.selectOnUp && selectOnDown == other.selectOnDown
                && selectOnLeft == other.selectOnLeft && selectOnRight == other.selectOnRight;
        }
    }

    [Serializable]
    public struct ColorBlock : IEquatable<ColorBlock>
    {
        [SerializeField] Color m_NormalColor;
        [SerializeField] Color m_HighlightedColor;
        [SerializeField] Color m_PressedColor;
        [SerializeField] Color m_SelectedColor;
        [SerializeField] Color m_DisabledColor;
        [SerializeField] float m_ColorMultiplier;
        [SerializeField] float m_FadeDuration;

        public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
        public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }
        public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }
        public Color selectedColor { get { return m_SelectedColor; } set { m_SelectedColor = value; } }
        public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }
        public float colorMultiplier { get { return m_ColorMultiplier; } set { m_ColorMultiplier = value; } }
        public float fadeDuration { get { return m_FadeDuration; } set { m_FadeDuration = value; } }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                var c = new ColorBlock();
                c.m_NormalColor = new Color32(255, 255, 255, 255);
                c.m_HighlightedColor = new Color32(245, 245, 245, 255);
                c.m_PressedColor = new Color32(200, 200, 200, 255);
                c.m_SelectedColor = new Color32(245, 245, 245, 255);
                c.m_DisabledColor = new Color32(200, 200, 200, 128);
                c.m_ColorMultiplier = 1f;
                c.m_FadeDuration = 0.1f;
                return c;
            }
        }

        public bool Equals(ColorBlock other)
        {
            return normalColor == other.normalColor && highlightedColor == other.highlightedColor && pressedColor == other.pressedColor
                && selectedColor == other.selectedColor && disabledColor == other.disabledColor
                && colorMultiplier == other.colorMultiplier && fadeDuration == other.fadeDuration;
        }

        public override bool Equals(object obj)
        {
            return obj is ColorBlock && Equals((ColorBlock)obj);
        }

        public override int GetHashCode()
        {
            return normalColor.GetHashCode() ^ pressedColor.GetHashCode();
        }

        public static bool operator ==(ColorBlock a, ColorBlock b) { return a.Equals(b); }
        public static bool operator !=(ColorBlock a, ColorBlock b) { return !a.Equals(b); }
    }

    [Serializable]
    public struct SpriteState : IEquatable<SpriteState>
    {
        [SerializeField] Sprite m_HighlightedSprite;
        [SerializeField] Sprite m_PressedSprite;
        [SerializeField] Sprite m_SelectedSprite;
        [SerializeField] Sprite m_DisabledSprite;

        public Sprite highlightedSprite { get { return m_HighlightedSprite; } set { m_HighlightedSprite = value; } }
        public Sprite pressedSprite { get { return m_PressedSprite; } set { m_PressedSprite = value; } }
        public Sprite selectedSprite { get { return m_SelectedSprite; } set { m_SelectedSprite = value; } }
        public Sprite disabledSprite { get { return m_DisabledSprite; } set { m_DisabledSprite = value; } }

        public bool Equals(SpriteState other)
        {
            return highlightedSprite == other.highlightedSprite && pressedSprite == other.pressedSprite
                && selectedSprite == other.selectedSprite && disabledSprite == other.disabledSprite;
        }
    }

    [Serializable]
    public class AnimationTriggers
    {
        public string normalTrigger { get; set; } = "Normal";
        public string highlightedTrigger { get; set; } = "Highlighted";
        public string pressedTrigger { get; set; } = "Pressed";
        public string selectedTrigger { get; set; } = "Selected";
        public string disabledTrigger { get; set; } = "Disabled";
    }

    public class Selectable : UIBehaviour,
        IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler,
        ISelectHandler, IDeselectHandler
    {
        public enum Transition
        {
            None = 0,
            ColorTint = 1,
            SpriteSwap = 2,
            Animation = 3
        }

        protected enum SelectionState
        {
            Normal = 0,
            Highlighted = 1,
            Pressed = 2,
            Selected = 3,
            Disabled = 4
        }

        // 当前启用的全部可选控件（自动导航在其中找邻居）
        static readonly List<Selectable> s_Enabled = new List<Selectable>();

        [SerializeField]
        Navigation m_Navigation = Navigation.defaultNavigation;
        [SerializeField]
        Transition m_Transition = Transition.ColorTint;
        [SerializeField]
        ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField]
        SpriteState m_SpriteState;
        [SerializeField]
        AnimationTriggers m_AnimationTriggers = new AnimationTriggers();
        [SerializeField]
        bool m_Interactable = true;
        [SerializeField]
        Graphic m_TargetGraphic;

        bool pointerInside;
        bool pointerDown;
        bool selected;

        protected Selectable()
        {
        }

        public static Selectable[] allSelectablesArray
        {
            get { return s_Enabled.ToArray(); }
        }

        public static int allSelectableCount
        {
            get { return s_Enabled.Count; }
        }

        [Obsolete("Replaced with allSelectablesArray to have better performance when disabling a element", false)]
        public static List<Selectable> allSelectables
        {
            get { return new List<Selectable>(s_Enabled); }
        }

        public static int AllSelectablesNoAlloc(Selectable[] selectables)
        {
            int n = Math.Min(selectables.Length, s_Enabled.Count);
            for (int i = 0; i < n; i++) selectables[i] = s_Enabled[i];
            return n;
        }

        public Navigation navigation
        {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        public Transition transition
        {
            get { return m_Transition; }
            set { if (m_Transition != value) { m_Transition = value; Refresh(false); } }
        }

        public ColorBlock colors
        {
            get { return m_Colors; }
            set { if (m_Colors != value) { m_Colors = value; Refresh(false); } }
        }

        public SpriteState spriteState
        {
            get { return m_SpriteState; }
            set { m_SpriteState = value; Refresh(false); }
        }

        public AnimationTriggers animationTriggers
        {
            get { return m_AnimationTriggers; }
            set { m_AnimationTriggers = value; Refresh(false); }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { if (!ReferenceEquals(m_TargetGraphic, value)) { m_TargetGraphic = value; Refresh(false); } }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                // 变为不可交互时，若正被选中则取消选中（与 Unity 相同）
                if (!value)
                {
                    EventSystem es = EventSystem.current;
                    if (es != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
                }
                Refresh(false);
            }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        // 动画过渡：这里没有 Animator，只记下最后一个触发器名
        public string lastAnimationTrigger { get; private set; }

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable()) return SelectionState.Disabled;
                if (pointerDown) return SelectionState.Pressed;
                if (selected) return SelectionState.Selected;
                return pointerInside ? SelectionState.Highlighted : SelectionState.Normal;
            }
        }

        protected override void Awake()
        {
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }

        // 父级 CanvasGroup 允许交互吗（遇到 ignoreParentGroups 的组就不再往上看）
        bool GroupsAllowInteraction()
        {
            // The parent chain is walked on every call, and only the first CanvasGroup on each
            // object is read. Unity reads every CanvasGroup on each object and caches the result
            // when groups change. So the two can disagree when one object holds several groups.
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!g.interactable) return false;
                if (g.ignoreParentGroups) return true;
            }
            return true;
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable && GroupsAllowInteraction();
        }

        protected override void OnCanvasGroupChanged()
        {
            Refresh(false);
        }

        protected override void OnDidApplyAnimationProperties()
        {
            Refresh(false);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Enabled.Contains(this)) s_Enabled.Add(this);
            EventSystem es = EventSystem.current;
            selected = es != null && es.currentSelectedGameObject == gameObject;
            pointerDown = false;
            Refresh(true);
        }

        protected override void OnTransformParentChanged()
        {
            base.OnTransformParentChanged();
            Refresh(false);
        }

        protected override void OnDisable()
        {
            s_Enabled.Remove(this);
            InstantClearState();
            base.OnDisable();
        }

        protected virtual void InstantClearState()
        {
            pointerInside = false;
            pointerDown = false;
            selected = false;
            if (m_Transition == Transition.ColorTint) TintTo(Color.white, true);
            else if (m_Transition == Transition.SpriteSwap) SwapTo(null);
            else if (m_Transition == Transition.Animation) lastAnimationTrigger = m_AnimationTriggers.normalTrigger;
        }

        void Refresh(bool instant)
        {
            DoStateTransition(currentSelectionState, instant);
        }

        Color StateColor(SelectionState state)
        {
            if (state == SelectionState.Highlighted) return m_Colors.highlightedColor;
            if (state == SelectionState.Pressed) return m_Colors.pressedColor;
            if (state == SelectionState.Selected) return m_Colors.selectedColor;
            if (state == SelectionState.Disabled) return m_Colors.disabledColor;
            return m_Colors.normalColor;
        }

        Sprite StateSprite(SelectionState state)
        {
            if (state == SelectionState.Highlighted) return m_SpriteState.highlightedSprite;
            if (state == SelectionState.Pressed) return m_SpriteState.pressedSprite;
            if (state == SelectionState.Selected) return m_SpriteState.selectedSprite;
            if (state == SelectionState.Disabled) return m_SpriteState.disabledSprite;
            return null;
        }

        string StateTrigger(SelectionState state)
        {
            if (state == SelectionState.Highlighted) return m_AnimationTriggers.highlightedTrigger;
            if (state == SelectionState.Pressed) return m_AnimationTriggers.pressedTrigger;
            if (state == SelectionState.Selected) return m_AnimationTriggers.selectedTrigger;
            if (state == SelectionState.Disabled) return m_AnimationTriggers.disabledTrigger;
            return m_AnimationTriggers.normalTrigger;
        }

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (gameObject == null || !gameObject.activeInHierarchy) return;
            switch (m_Transition)
            {
                case Transition.ColorTint:
                    TintTo(StateColor(state) * m_Colors.colorMultiplier, instant);
                    break;
                case Transition.SpriteSwap:
                    SwapTo(StateSprite(state));
                    break;
                // Unity resets the Animator's state triggers before setting the new one. Here only
                // lastAnimationTrigger changes.
                case Transition.Animation:
                    string trigger = StateTrigger(state);
                    if (!string.IsNullOrEmpty(trigger)) lastAnimationTrigger = trigger;
                    break;
            }
        }

        void TintTo(Color c, bool instant)
        {
            if (m_TargetGraphic != null) m_TargetGraphic.CrossFadeColor(c, instant ? 0f : m_Colors.fadeDuration, true, true);
        }

        void SwapTo(Sprite sprite)
        {
            if (image != null) image.overrideSprite = sprite;
        }

        protected bool IsHighlighted()
        {
            return IsActive() && IsInteractable() && pointerInside && !pointerDown && !selected;
        }

        protected bool IsPressed()
        {
            return IsActive() && IsInteractable() && pointerDown;
        }

        void RefreshIfUsable()
        {
            if (IsActive() && IsInteractable()) Refresh(false);
        }

        static Vector3 WorldCenter(Selectable s)
        {
            RectTransform rt = s.transform as RectTransform;
            return rt == null ? s.transform.position : s.transform.TransformPoint(rt.rect.center);
        }

        // 自动导航：在 dir 方向（前方 ±90° 内）的启用控件里，取"前进距离 + 2 倍横向偏移"最小的那个；
        // 开了 wrapAround 又没找到时，取反方向最远的那个
        public Selectable FindSelectable(Vector3 dir)
        {
            // Candidates are ranked from this control's centre by forward distance plus twice the
            // sideways offset. Unity starts from the point on this rect's edge that faces dir and
            // prefers the highest dot product divided by the squared distance. So the stub and
            // Unity can pick different neighbours for the same layout.
            if (dir == Vector3.zero) return null;
            dir = dir.normalized;
            Vector3 from = WorldCenter(this);
            Selectable best = null;
            float bestCost = float.MaxValue;
            Selectable farthest = null;
            float farthestBack = 0f;

            foreach (Selectable other in s_Enabled)
            {
                if (other == null || other == this || !other.IsInteractable()) continue;
                if (other.navigation.mode == Navigation.Mode.None) continue;
                Vector3 d = WorldCenter(other) - from;
                float ahead = Vector3.Dot(d, dir);
                if (ahead <= 0.001f)
                {
                    if (-ahead > farthestBack)
                    {
                        farthestBack = -ahead;
                        farthest = other;
                    }
                    continue;
                }
                float side = (d - dir * ahead).magnitude;
                float cost = ahead + 2f * side;
                if (cost < bestCost)
                {
                    bestCost = cost;
                    best = other;
                }
            }

            bool wrap = m_Navigation.wrapAround && (m_Navigation.mode == Navigation.Mode.Horizontal || m_Navigation.mode == Navigation.Mode.Vertical);
            if (best == null && wrap) return farthest;
            return best;
        }

        Selectable FindOn(Selectable explicitTarget, Navigation.Mode axisFlag, Vector3 localDir)
        {
            if (m_Navigation.mode == Navigation.Mode.Explicit) return explicitTarget;
            if ((m_Navigation.mode & axisFlag) == 0) return null;
            return FindSelectable(transform.rotation * localDir);
        }

        public virtual Selectable FindSelectableOnLeft()
        {
            return FindOn(m_Navigation.selectOnLeft, Navigation.Mode.Horizontal, Vector3.left);
        }

        public virtual Selectable FindSelectableOnRight()
        {
            return FindOn(m_Navigation.selectOnRight, Navigation.Mode.Horizontal, Vector3.right);
        }

        public virtual Selectable FindSelectableOnUp()
        {
            return FindOn(m_Navigation.selectOnUp, Navigation.Mode.Vertical, Vector3.up);
        }

        public virtual Selectable FindSelectableOnDown()
        {
            return FindOn(m_Navigation.selectOnDown, Navigation.Mode.Vertical, Vector3.down);
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable target = null;
            if (eventData.moveDir == MoveDirection.Left) target = FindSelectableOnLeft();
            else if (eventData.moveDir == MoveDirection.Right) target = FindSelectableOnRight();
            else if (eventData.moveDir == MoveDirection.Up) target = FindSelectableOnUp();
            else if (eventData.moveDir == MoveDirection.Down) target = FindSelectableOnDown();
            if (target != null && target.IsActive()) eventData.selectedObject = target.gameObject;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            // 按下时选中自己（不导航的控件除外）
            EventSystem es = EventSystem.current;
            if (es != null && IsInteractable() && navigation.mode != Navigation.Mode.None) es.SetSelectedGameObject(gameObject, eventData);
            pointerDown = true;
            RefreshIfUsable();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            pointerDown = false;
            RefreshIfUsable();
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            pointerInside = true;
            RefreshIfUsable();
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            pointerInside = false;
            RefreshIfUsable();
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            selected = true;
            RefreshIfUsable();
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            selected = false;
            RefreshIfUsable();
        }

        public virtual void Select()
        {
            EventSystem es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }
    }
}
