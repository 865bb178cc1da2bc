// Stand-in for Unity's UnityEngine.UI.Graphic, MaskableGraphic and ICanvasElement: color,
// material, raycast target and the CanvasRenderer's cross-fades are real state (a fade runs over
// the frame loop); the mesh is built into a VertexHelper on request; nothing is drawn. Unity is
// not available here.
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        Transform transform { get; }
        void LayoutComplete();
        void GraphicUpdateComplete();
        bool IsDestroyed();
    }

    public interface IMaterialModifier
    {
        Material GetModifiedMaterial(Material baseMaterial);
    }

    public interface IMaskable
    {
        void RecalculateMasking();
    }

    public interface IClippable
    {
        GameObject gameObject { get; }
        void RecalculateClipping();
        RectTransform rectTransform { get; }
        void Cull(Rect clipRect, bool validRect);
        void SetClipRect(Rect value, bool validRect);
    }

    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }

    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        static Material s_DefaultUI;
        static Texture2D s_WhiteTexture;

        [SerializeField]
        protected Material m_Material;
        [SerializeField]
        Color m_Color = Color.white;
        [SerializeField]
        bool m_RaycastTarget = true;
        [SerializeField]
        Vector4 m_RaycastPadding;

        RectTransform m_RectTransform;
        CanvasRenderer m_CanvasRenderer;
        Canvas m_Canvas;
        Coroutine m_Fade;

        protected bool useLegacyMeshGeneration { get; set; }

        protected Graphic()
        {
        }

        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultUI == null)
                {
                    s_DefaultUI = Canvas.GetDefaultCanvasMaterial();
                    s_DefaultUI.name = "Default UI Material";
                }
                return s_DefaultUI;
            }
        }

        public static Texture2D s_WhiteTexture2D
        {
            get
            {
                if (s_WhiteTexture == null) s_WhiteTexture = new Texture2D(4, 4);
                return s_WhiteTexture;
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public Vector4 raycastPadding
        {
            get { return m_RaycastPadding; }
            set { m_RaycastPadding = value; }
        }

        public int depth
        {
            get { return canvasRenderer.absoluteDepth; }
        }

        public RectTransform rectTransform
        {
            get
            {
                if (m_RectTransform == null) m_RectTransform = transform as RectTransform;
                return m_RectTransform;
            }
        }

        public Canvas canvas
        {
            get
            {
                if (m_Canvas == null) m_Canvas = gameObject.GetComponentInParent<Canvas>();
                return m_Canvas;
            }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (m_CanvasRenderer == null) m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value) return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        public virtual Material materialForRendering
        {
            get
            {
                Material current = material;
                foreach (Component c in GetComponents<Component>())
                {
                    IMaterialModifier m = c as IMaterialModifier;
                    if (m != null && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)) current = m.GetModifiedMaterial(current);
                }
                return current;
            }
        }

        public virtual Texture mainTexture
        {
            get { return s_WhiteTexture2D; }
        }

        // 脏标记：这里没有绘制，只记下需要重建的部分
        public bool verticesDirty { get; private set; }
        public bool materialDirty { get; private set; }
        public bool layoutDirty { get; private set; }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        /// <summary>
        /// Each dirty setter here only raises its flag. It checks no IsActive state and queues
        /// nothing, unlike Unity, which registers the graphic for a canvas rebuild (layout through
        /// LayoutRebuilder) and fires the dirty callbacks. The flags are cleared only by Rebuild at
        /// PreRender and by LayoutComplete.
        /// </summary>
        public virtual void SetLayoutDirty()
        {
            layoutDirty = true;
        }

        public virtual void SetVerticesDirty()
        {
            verticesDirty = true;
        }

        public virtual void SetMaterialDirty()
        {
            materialDirty = true;
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update == CanvasUpdate.PreRender)
            {
                if (verticesDirty) UpdateGeometry();
                if (materialDirty) UpdateMaterial();
            }
        }

        public virtual void LayoutComplete()
        {
            layoutDirty = false;
        }

        public virtual void GraphicUpdateComplete()
        {
        }

        protected virtual void UpdateMaterial()
        {
            canvasRenderer.materialCount = 1;
            canvasRenderer.SetMaterial(materialForRendering, 0);
            canvasRenderer.SetTexture(mainTexture);
            materialDirty = false;
        }

        /// <summary>
        /// The built mesh is thrown away when the VertexHelper is disposed, unlike Unity, which
        /// fills a mesh and hands it to the CanvasRenderer.
        /// </summary>
        protected virtual void UpdateGeometry()
        {
            using (VertexHelper vh = new VertexHelper())
            {
                PopulateMesh(vh);
            }
            verticesDirty = false;
        }

        // 生成网格（含 IMeshModifier 修改），供测试或效果组件查看
        public void PopulateMesh(VertexHelper vh)
        {
            if (rectTransform != null && rectTransform.rect.width >= 0 && rectTransform.rect.height >= 0) OnPopulateMesh(vh);
            else vh.Clear();
            foreach (Component c in GetComponents<Component>())
            {
                IMeshModifier m = c as IMeshModifier;
                if (m != null && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)) m.ModifyMesh(vh);
            }
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();
            Vector4 v = new Vector4(r.x, r.y, r.x + r.width, r.y + r.height);
            Color32 color32 = color;
            vh.Clear();
            vh.AddVert(new Vector3(v.x, v.y), color32, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(v.x, v.w), color32, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(v.z, v.w), color32, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(v.z, v.y), color32, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public virtual void SetNativeSize()
        {
        }

        /// <summary>
        /// The screen point and camera are ignored, and no ICanvasRaycastFilter or CanvasGroup up
        /// the hierarchy is consulted, unlike Unity, which runs those filters. raycastTarget is
        /// tested here as well.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            return isActiveAndEnabled && raycastTarget;
        }

        /// <summary>
        /// The point comes back unchanged even on a pixel-perfect canvas, unlike Unity, which snaps
        /// it to pixels there. GetPixelAdjustedRect below likewise returns the raw rect.
        /// </summary>
        public Vector2 PixelAdjustPoint(Vector2 point)
        {
            return point;
        }

        public Rect GetPixelAdjustedRect()
        {
            return rectTransform == null ? new Rect() : rectTransform.rect;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            StopFade();
            base.OnDisable();
        }

        protected override void OnTransformParentChanged()
        {
            m_Canvas = null;
            SetAllDirty();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            SetVerticesDirty();
        }

        public virtual void OnCullingChanged()
        {
        }

        void StopFade()
        {
            if (m_Fade != null)
            {
                StopCoroutine(m_Fade);
                m_Fade = null;
            }
        }

        // 与 Unity 一样，淡入淡出改的是 CanvasRenderer 的颜色，不改 color
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (!useRGB && !useAlpha) return;
            Color current = canvasRenderer.GetColor();
            if (current.Equals(targetColor))
            {
                StopFade();
                return;
            }
            Color target = targetColor;
            if (!useRGB) target = new Color(current.r, current.g, current.b, targetColor.a);
            if (!useAlpha) target = new Color(targetColor.r, targetColor.g, targetColor.b, current.a);
            StopFade();
            if (duration <= 0f || !gameObject.activeInHierarchy)
            {
                canvasRenderer.SetColor(target);
                return;
            }
            m_Fade = StartCoroutine(FadeRoutine(current, target, duration, ignoreTimeScale));
        }

        IEnumerator FadeRoutine(Color from, Color to, float duration, bool ignoreTimeScale)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                canvasRenderer.SetColor(Color.Lerp(from, to, Mathf.Clamp01(elapsed / duration)));
                yield return null;
            }
            canvasRenderer.SetColor(to);
            m_Fade = null;
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
        }

        /// <summary>
        /// These register nothing, and no dirty call invokes them, unlike Unity, which keeps the
        /// actions and calls them when the matching part is marked dirty.
        /// </summary>
        public void RegisterDirtyLayoutCallback(UnityAction action) { }
        public void UnregisterDirtyLayoutCallback(UnityAction action) { }
        public void RegisterDirtyVerticesCallback(UnityAction action) { }
        public void UnregisterDirtyVerticesCallback(UnityAction action) { }
        public void RegisterDirtyMaterialCallback(UnityAction action) { }
        public void UnregisterDirtyMaterialCallback(UnityAction action) { }
    }

    public abstract class MaskableGraphic : Graphic, IClippable, IMaskable, IMaterialModifier
    {
        [SerializeField]
        bool m_Maskable = true;

        [System.Serializable]
        public class CullStateChangedEvent : UnityEvent<bool>
        {
        }

        public CullStateChangedEvent onCullStateChanged = new CullStateChangedEvent();

        protected MaskableGraphic()
        {
        }

        public bool maskable
        {
            get { return m_Maskable; }
            set
            {
                if (m_Maskable == value) return;
                m_Maskable = value;
                SetMaterialDirty();
            }
        }

        public bool isMaskingGraphic { get; set; }

        /// <summary>
        /// The base material comes back as is, unlike Unity, which swaps in a stencil material when
        /// the graphic is maskable and under a Mask.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial)
        {
            return baseMaterial;
        }

        public virtual void Cull(Rect clipRect, bool validRect)
        {
            bool cull = !validRect || !clipRect.Overlaps(rectTransform.rect, true);
            if (canvasRenderer.cull != cull)
            {
                canvasRenderer.cull = cull;
                onCullStateChanged.Invoke(cull);
                OnCullingChanged();
            }
        }

        public virtual void SetClipRect(Rect clipRect, bool validRect)
        {
            if (validRect) canvasRenderer.EnableRectClipping(clipRect);
            else canvasRenderer.DisableRectClipping();
        }

        /// <summary>
        /// This is empty here, unlike Unity, which passes the softness to the CanvasRenderer.
        /// </summary>
        public virtual void SetClipSoftness(Vector2 clipSoftness)
        {
        }

        public virtual void RecalculateClipping()
        {
        }

        public virtual void RecalculateMasking()
        {
            SetMaterialDirty();
        }
    }
}
