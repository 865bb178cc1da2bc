// Stand-in for Unity's UnityEngine.UI layout (ILayoutElement, LayoutElement, LayoutGroup and
// the horizontal/vertical/grid groups, ContentSizeFitter, AspectRatioFitter, LayoutRebuilder,
// LayoutUtility): settings as state; a rebuild places the active children of a group in rows,
// columns or a grid by their preferred or cell sizes. Unity is not available here.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    public interface ILayoutGroup : ILayoutController
    {
    }

    public interface ILayoutSelfController : ILayoutController
    {
    }

    public interface ILayoutIgnorer
    {
        bool ignoreLayout { get; }
    }

    public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
    {
        /// <summary>
        /// These setters do not mark the layout for rebuild, unlike Unity's, which call SetDirty on
        /// a change. The same holds for the auto-properties of the layout groups and
        /// AspectRatioFitter below.
        /// </summary>
        public virtual bool ignoreLayout { get; set; }
        public virtual float minWidth { get; set; } = -1f;
        public virtual float minHeight { get; set; } = -1f;
        public virtual float preferredWidth { get; set; } = -1f;
        public virtual float preferredHeight { get; set; } = -1f;
        public virtual float flexibleWidth { get; set; } = -1f;
        public virtual float flexibleHeight { get; set; } = -1f;
        public virtual int layoutPriority { get; set; } = 1;

        protected LayoutElement()
        {
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
    }

    public static class LayoutUtility
    {
        static float Get(RectTransform rect, System.Func<ILayoutElement, float> getter, float fallback)
        {
            if (rect == null) return 0f;
            float result = fallback;
            int priority = int.MinValue;
            foreach (Component c in rect.GetComponents<Component>())
            {
                ILayoutElement e = c as ILayoutElement;
                if (e == null) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                float v = getter(e);
                if (v < 0f) continue;
                if (e.layoutPriority > priority)
                {
                    priority = e.layoutPriority;
                    result = v;
                }
                else if (e.layoutPriority == priority && v > result)
                {
                    result = v;
                }
            }
            return result;
        }

        public static float GetMinWidth(RectTransform rect) { return Get(rect, e => e.minWidth, 0f); }
        public static float GetMinHeight(RectTransform rect) { return Get(rect, e => e.minHeight, 0f); }
        public static float GetPreferredWidth(RectTransform rect) { return Mathf.Max(GetMinWidth(rect), Get(rect, e => e.preferredWidth, 0f)); }
        public static float GetPreferredHeight(RectTransform rect) { return Mathf.Max(GetMinHeight(rect), Get(rect, e => e.preferredHeight, 0f)); }
        public static float GetFlexibleWidth(RectTransform rect) { return Get(rect, e => e.flexibleWidth, 0f); }
        public static float GetFlexibleHeight(RectTransform rect) { return Get(rect, e => e.flexibleHeight, 0f); }

        public static float GetMinSize(RectTransform rect, int axis) { return axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect); }
        public static float GetPreferredSize(RectTransform rect, int axis) { return axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect); }
        public static float GetFlexibleSize(RectTransform rect, int axis) { return axis == 0 ? GetFlexibleWidth(rect) : GetFlexibleHeight(rect); }
    }

    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
    {
        [SerializeField]
        protected RectOffset m_Padding = new RectOffset();
        [SerializeField]
        protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        readonly List<RectTransform> m_RectChildren = new List<RectTransform>();
        Vector2 m_TotalPreferred;

        protected LayoutGroup()
        {
        }

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; SetDirty(); }
        }

        public TextAnchor childAlignment
        {
            get { return m_ChildAlignment; }
            set { m_ChildAlignment = value; SetDirty(); }
        }

        protected RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        protected List<RectTransform> rectChildren
        {
            get { return m_RectChildren; }
        }

        protected void CollectChildren()
        {
            m_RectChildren.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform rect = transform.GetChild(i) as RectTransform;
                if (rect == null || !rect.gameObject.activeInHierarchy) continue;
                ILayoutIgnorer ig = rect.GetComponent<ILayoutIgnorer>();
                if (ig != null && ig.ignoreLayout) continue;
                m_RectChildren.Add(rect);
            }
        }

        protected void SetTotalPreferred(Vector2 size)
        {
            m_TotalPreferred = size;
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
            CollectChildren();
        }

        public abstract void CalculateLayoutInputVertical();
        /// <summary>
        /// minWidth and minHeight count only padding, and the flexible sizes are always -1, unlike
        /// Unity, which sums the children's minimum and flexible sizes into these values.
        /// </summary>
        public virtual float minWidth { get { return padding.horizontal; } }
        public virtual float preferredWidth { get { return m_TotalPreferred.x; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return padding.vertical; } }
        public virtual float preferredHeight { get { return m_TotalPreferred.y; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }

        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        // 子物体放在父矩形内 (左上为原点，向右向下) 的 pos 处，大小 size
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect == null) return;
            rect.anchorMin = new Vector2(0f, 1f);
            rect.anchorMax = new Vector2(0f, 1f);
            Vector2 sd = rect.sizeDelta;
            sd[axis] = size;
            rect.sizeDelta = sd;
            Rect parent = rectTransform.rect;
            Vector2 p = rect.anchoredPosition;
            // 锚点在父矩形左上角；换算成相对父物体原点的本地坐标
            if (axis == 0) p.x = parent.xMin + pos + size * rect.pivot.x;
            else p.y = parent.yMax - pos - size * (1f - rect.pivot.y);
            rect.anchoredPosition = p;
        }

        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float requiredSpace = requiredSpaceWithoutPadding + (axis == 0 ? padding.horizontal : padding.vertical);
            float availableSpace = axis == 0 ? rectTransform.rect.width : rectTransform.rect.height;
            float surplus = availableSpace - requiredSpace;
            float alignment = GetAlignmentOnAxis(axis);
            return (axis == 0 ? padding.left : padding.top) + surplus * alignment;
        }

        protected float GetAlignmentOnAxis(int axis)
        {
            int a = (int)childAlignment;
            return axis == 0 ? (a % 3) * 0.5f : (a / 3) * 0.5f;
        }

        protected void SetDirty()
        {
            if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        protected virtual void OnTransformChildrenChanged()
        {
            SetDirty();
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField]
        protected float m_Spacing;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; SetDirty(); } }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;
        /// <summary>
        /// childScaleWidth and childScaleHeight are stored but never read, unlike Unity, which
        /// multiplies child sizes by their local scale when these are set.
        /// </summary>
        public bool childScaleWidth { get; set; }
        public bool childScaleHeight { get; set; }
        public bool reverseArrangement { get; set; }

        float ChildSize(RectTransform child, int axis, bool control, float available, bool forceExpand)
        {
            if (!control) return child.sizeDelta[axis];
            float pref = LayoutUtility.GetPreferredSize(child, axis);
            return forceExpand ? Mathf.Max(pref, available) : pref;
        }

        protected void CalcAlongAxis(int axis, bool isVertical)
        {
            float total = 0f;
            float max = 0f;
            bool along = (axis == 1) == isVertical;
            for (int i = 0; i < rectChildren.Count; i++)
            {
                bool control = axis == 0 ? childControlWidth : childControlHeight;
                float s = control ? LayoutUtility.GetPreferredSize(rectChildren[i], axis) : rectChildren[i].sizeDelta[axis];
                total += s;
                max = Mathf.Max(max, s);
            }
            if (along && rectChildren.Count > 1) total += spacing * (rectChildren.Count - 1);
            float pad = axis == 0 ? padding.horizontal : padding.vertical;
            Vector2 sizes = new Vector2(preferredWidth, preferredHeight);
            sizes[axis] = (along ? total : max) + pad;
            SetTotalPreferred(sizes);
        }

        protected void SetChildrenAlongAxis(int axis, bool isVertical)
        {
            bool along = (axis == 1) == isVertical;
            bool control = axis == 0 ? childControlWidth : childControlHeight;
            bool expand = axis == 0 ? childForceExpandWidth : childForceExpandHeight;
            float inner = (axis == 0 ? rectTransform.rect.width - padding.horizontal : rectTransform.rect.height - padding.vertical);
            if (!along)
            {
                for (int i = 0; i < rectChildren.Count; i++)
                {
                    RectTransform child = rectChildren[i];
                    float size = ChildSize(child, axis, control, inner, expand);
                    float start = GetStartOffset(axis, size);
                    SetChildAlongAxis(child, axis, start, size);
                }
                return;
            }

            int n = rectChildren.Count;
            float[] sizesArr = new float[n];
            float used = 0f;
            for (int i = 0; i < n; i++)
            {
                sizesArr[i] = ChildSize(rectChildren[i], axis, control, 0f, false);
                used += sizesArr[i];
            }
            float spacingTotal = n > 1 ? spacing * (n - 1) : 0f;
            // When preferred sizes overflow the inner space, children keep those sizes and run
            // past the edge, unlike Unity, which shrinks them toward their minimum sizes. Surplus
            // space is split in equal shares here, with none of Unity's weighting by flexible
            // size.
            if (control && expand && n > 0 && inner > used + spacingTotal)
            {
                float extra = (inner - used - spacingTotal) / n;
                for (int i = 0; i < n; i++) sizesArr[i] += extra;
                used = inner - spacingTotal;
            }
            float pos = GetStartOffset(axis, used + spacingTotal);
            for (int k = 0; k < n; k++)
            {
                int i = reverseArrangement ? n - 1 - k : k;
                SetChildAlongAxis(rectChildren[i], axis, pos, sizesArr[i]);
                pos += sizesArr[i] + spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected HorizontalLayoutGroup()
        {
        }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxis(0, false);
        }

        public override void CalculateLayoutInputVertical()
        {
            CalcAlongAxis(1, false);
        }

        public override void SetLayoutHorizontal()
        {
            SetChildrenAlongAxis(0, false);
        }

        public override void SetLayoutVertical()
        {
            SetChildrenAlongAxis(1, false);
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected VerticalLayoutGroup()
        {
        }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxis(0, true);
        }

        public override void CalculateLayoutInputVertical()
        {
            CalcAlongAxis(1, true);
        }

        public override void SetLayoutHorizontal()
        {
            SetChildrenAlongAxis(0, true);
        }

        public override void SetLayoutVertical()
        {
            SetChildrenAlongAxis(1, true);
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        protected GridLayoutGroup()
        {
        }

        public Corner startCorner { get { return m_StartCorner; } set { m_StartCorner = value; SetDirty(); } }
        public Axis startAxis { get { return m_StartAxis; } set { m_StartAxis = value; SetDirty(); } }
        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; SetDirty(); } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; SetDirty(); } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; SetDirty(); } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); SetDirty(); } }

        // 每行（按起始轴）放几个
        int CellsPerLine()
        {
            int count = Mathf.Max(1, rectChildren.Count);
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                return m_StartAxis == Axis.Horizontal ? m_ConstraintCount : Mathf.CeilToInt(count / (float)m_ConstraintCount);
            }
            if (m_Constraint == Constraint.FixedRowCount)
            {
                return m_StartAxis == Axis.Vertical ? m_ConstraintCount : Mathf.CeilToInt(count / (float)m_ConstraintCount);
            }
            int axis = (int)m_StartAxis;
            float size = axis == 0 ? rectTransform.rect.width - padding.horizontal : rectTransform.rect.height - padding.vertical;
            return Mathf.Max(1, Mathf.FloorToInt((size + m_Spacing[axis] + 0.001f) / (m_CellSize[axis] + m_Spacing[axis])));
        }

        /// <summary>
        /// With the Flexible constraint, the preferred size follows how many cells fit the current
        /// width or height. Unity instead prefers a column count of the square root of the child
        /// count, rounded up.
        /// </summary>
        void Measure()
        {
            int n = rectChildren.Count;
            int perLine = CellsPerLine();
            int lines = n == 0 ? 0 : Mathf.CeilToInt(n / (float)perLine);
            int cols = m_StartAxis == Axis.Horizontal ? Mathf.Min(perLine, n) : lines;
            int rows = m_StartAxis == Axis.Horizontal ? lines : Mathf.Min(perLine, n);
            SetTotalPreferred(new Vector2(
                padding.horizontal + cols * m_CellSize.x + Mathf.Max(0, cols - 1) * m_Spacing.x,
                padding.vertical + rows * m_CellSize.y + Mathf.Max(0, rows - 1) * m_Spacing.y));
        }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            Measure();
        }

        public override void CalculateLayoutInputVertical()
        {
            Measure();
        }

        public override void SetLayoutHorizontal()
        {
            SetCells(0);
        }

        public override void SetLayoutVertical()
        {
            SetCells(1);
        }

        void SetCells(int axis)
        {
            int n = rectChildren.Count;
            if (n == 0) return;
            int perLine = CellsPerLine();
            int lines = Mathf.CeilToInt(n / (float)perLine);
            int cols = m_StartAxis == Axis.Horizontal ? Mathf.Min(perLine, n) : lines;
            int rows = m_StartAxis == Axis.Horizontal ? lines : Mathf.Min(perLine, n);
            bool fromRight = m_StartCorner == Corner.UpperRight || m_StartCorner == Corner.LowerRight;
            bool fromBottom = m_StartCorner == Corner.LowerLeft || m_StartCorner == Corner.LowerRight;
            float need = axis == 0 ? cols * m_CellSize.x + (cols - 1) * m_Spacing.x : rows * m_CellSize.y + (rows - 1) * m_Spacing.y;
            float start = GetStartOffset(axis, need);
            for (int i = 0; i < n; i++)
            {
                int x, y;
                if (m_StartAxis == Axis.Horizontal)
                {
                    x = i % perLine;
                    y = i / perLine;
                }
                else
                {
                    x = i / perLine;
                    y = i % perLine;
                }
                if (fromRight) x = cols - 1 - x;
                if (fromBottom) y = rows - 1 - y;
                int index = axis == 0 ? x : y;
                SetChildAlongAxis(rectChildren[i], axis, start + index * (m_CellSize[axis] + m_Spacing[axis]), m_CellSize[axis]);
            }
        }
    }

    public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }

        [SerializeField] protected FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] protected FitMode m_VerticalFit = FitMode.Unconstrained;

        protected ContentSizeFitter()
        {
        }

        public FitMode horizontalFit { get { return m_HorizontalFit; } set { m_HorizontalFit = value; SetDirty(); } }
        public FitMode verticalFit { get { return m_VerticalFit; } set { m_VerticalFit = value; SetDirty(); } }

        RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        void Fit(int axis)
        {
            FitMode mode = axis == 0 ? m_HorizontalFit : m_VerticalFit;
            if (mode == FitMode.Unconstrained) return;
            float size = mode == FitMode.MinSize ? LayoutUtility.GetMinSize(rectTransform, axis) : LayoutUtility.GetPreferredSize(rectTransform, axis);
            rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);
        }

        public virtual void SetLayoutHorizontal()
        {
            Fit(0);
        }

        public virtual void SetLayoutVertical()
        {
            Fit(1);
        }

        protected void SetDirty()
        {
            if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }
    }

    public class AspectRatioFitter : UIBehaviour, ILayoutSelfController
    {
        public enum AspectMode { None = 0, WidthControlsHeight = 1, HeightControlsWidth = 2, FitInParent = 3, EnvelopeParent = 4 }

        /// <summary>
        /// FitInParent and EnvelopeParent change nothing here, unlike Unity, which sizes the rect
        /// to fit inside or to cover its parent at this ratio.
        /// </summary>
        public AspectMode aspectMode { get; set; } = AspectMode.None;
        public float aspectRatio { get; set; } = 1f;

        protected AspectRatioFitter()
        {
        }

        public virtual void SetLayoutHorizontal()
        {
            RectTransform rt = transform as RectTransform;
            if (aspectMode == AspectMode.HeightControlsWidth) rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.rect.height * aspectRatio);
        }

        public virtual void SetLayoutVertical()
        {
            RectTransform rt = transform as RectTransform;
            if (aspectMode == AspectMode.WidthControlsHeight && aspectRatio != 0f) rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.rect.width / aspectRatio);
        }
    }

    public class LayoutRebuilder
    {
        static readonly HashSet<RectTransform> s_Pending = new HashSet<RectTransform>();

        // 立即按 Unity 的顺序重算：先子后父地算输入，再先父后子地摆放
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            s_Pending.Remove(layoutRoot);
            // Both axes' inputs are gathered before any placement, and each controller then sets
            // horizontal and vertical in turn. Unity instead runs the whole horizontal pass
            // (inputs, then placement) before the vertical pass, so heights that depend on a width
            // just set can be stale here.
            CalculateInputs(layoutRoot);
            SetLayouts(layoutRoot);
        }

        static void CalculateInputs(RectTransform rect)
        {
            for (int i = 0; i < rect.childCount; i++)
            {
                RectTransform child = rect.GetChild(i) as RectTransform;
                if (child != null && child.gameObject.activeInHierarchy) CalculateInputs(child);
            }
            foreach (Component c in rect.GetComponents<Component>())
            {
                ILayoutElement e = c as ILayoutElement;
                if (e != null && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled))
                {
                    e.CalculateLayoutInputHorizontal();
                    e.CalculateLayoutInputVertical();
                }
            }
        }

        static void SetLayouts(RectTransform rect)
        {
            foreach (Component c in rect.GetComponents<Component>())
            {
                ILayoutController lc = c as ILayoutController;
                if (lc != null && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled))
                {
                    lc.SetLayoutHorizontal();
                    lc.SetLayoutVertical();
                }
            }
            for (int i = 0; i < rect.childCount; i++)
            {
                RectTransform child = rect.GetChild(i) as RectTransform;
                if (child != null && child.gameObject.activeInHierarchy) SetLayouts(child);
            }
        }

        /// <summary>
        /// The given rect itself is queued, unlike Unity, which walks up to the topmost parent
        /// layout group and queues that as the root.
        /// </summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null) return;
            s_Pending.Add(rect);
        }

        // 还没有重建的布局根（帧末由 Canvas.ForceUpdateCanvases 处理）
        internal static void RebuildPending()
        {
            var list = new List<RectTransform>(s_Pending);
            s_Pending.Clear();
            foreach (RectTransform rt in list)
            {
                if (rt != null && rt.gameObject.activeInHierarchy) ForceRebuildLayoutImmediate(rt);
            }
        }

        static LayoutRebuilder()
        {
            Canvas.willRenderCanvases += RebuildPending;
        }
    }
}
