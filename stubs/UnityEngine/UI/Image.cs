// Stand-in for Unity's UnityEngine.UI.Image: sprite, override sprite, image type and fill
// settings are held as state (SetNativeSize sizes the rect to the sprite); nothing is drawn.
// Unity is not available here.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic, ILayoutElement
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public enum FillMethod
        {
            Horizontal = 0,
            Vertical = 1,
            Radial90 = 2,
            Radial180 = 3,
            Radial360 = 4
        }

        public enum OriginHorizontal { Left = 0, Right = 1 }
        public enum OriginVertical { Bottom = 0, Top = 1 }
        public enum Origin90 { BottomLeft = 0, TopLeft = 1, TopRight = 2, BottomRight = 3 }
        public enum Origin180 { Bottom = 0, Left = 1, Top = 2, Right = 3 }
        public enum Origin360 { Bottom = 0, Right = 1, Top = 2, Left = 3 }

        [SerializeField]
        Sprite m_Sprite;
        Sprite m_OverrideSprite;
        [SerializeField]
        Type m_Type = Type.Simple;
        [SerializeField]
        bool m_PreserveAspect;
        [SerializeField]
        bool m_FillCenter = true;
        [SerializeField]
        FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField]
        float m_FillAmount = 1f;
        [SerializeField]
        bool m_FillClockwise = true;
        [SerializeField]
        int m_FillOrigin;
        [SerializeField]
        float m_AlphaHitTestMinimumThreshold;
        [SerializeField]
        bool m_UseSpriteMesh;
        [SerializeField]
        float m_PixelsPerUnitMultiplier = 1f;

        protected Image()
        {
            useLegacyMeshGeneration = false;
        }

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (ReferenceEquals(m_Sprite, value)) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public Sprite overrideSprite
        {
            get { return activeSprite; }
            set
            {
                if (ReferenceEquals(m_OverrideSprite, value)) return;
                m_OverrideSprite = value;
                SetAllDirty();
            }
        }

        Sprite activeSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
        }

        /// <summary>
        /// Type, fill and sprite-mesh settings only mark vertices dirty. The mesh stays Graphic's
        /// single quad over the rect, unlike Unity, which builds sliced, tiled and filled geometry
        /// from them.
        /// </summary>
        public Type type
        {
            get { return m_Type; }
            set { if (m_Type != value) { m_Type = value; SetVerticesDirty(); } }
        }

        public bool preserveAspect
        {
            get { return m_PreserveAspect; }
            set { if (m_PreserveAspect != value) { m_PreserveAspect = value; SetVerticesDirty(); } }
        }

        public bool fillCenter
        {
            get { return m_FillCenter; }
            set { if (m_FillCenter != value) { m_FillCenter = value; SetVerticesDirty(); } }
        }

        public FillMethod fillMethod
        {
            get { return m_FillMethod; }
            set
            {
                if (m_FillMethod == value) return;
                m_FillMethod = value;
                m_FillOrigin = 0;
                SetVerticesDirty();
            }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_FillAmount == v) return;
                m_FillAmount = v;
                SetVerticesDirty();
            }
        }

        public bool fillClockwise
        {
            get { return m_FillClockwise; }
            set { if (m_FillClockwise != value) { m_FillClockwise = value; SetVerticesDirty(); } }
        }

        public int fillOrigin
        {
            get { return m_FillOrigin; }
            set { if (m_FillOrigin != value) { m_FillOrigin = value; SetVerticesDirty(); } }
        }

        /// <summary>
        /// The threshold is stored but never tested, so every hit passes, unlike Unity, where a
        /// value above zero rejects hits on sprite pixels whose alpha is below it.
        /// </summary>
        public float alphaHitTestMinimumThreshold
        {
            get { return m_AlphaHitTestMinimumThreshold; }
            set { m_AlphaHitTestMinimumThreshold = value; }
        }

        public bool useSpriteMesh
        {
            get { return m_UseSpriteMesh; }
            set { if (m_UseSpriteMesh != value) { m_UseSpriteMesh = value; SetVerticesDirty(); } }
        }

        public float pixelsPerUnitMultiplier
        {
            get { return m_PixelsPerUnitMultiplier; }
            set { m_PixelsPerUnitMultiplier = Mathf.Max(0.01f, value); }
        }

        public bool hasBorder
        {
            get
            {
                Sprite s = activeSprite;
                return s != null && s.border.sqrMagnitude > 0f;
            }
        }

        public float pixelsPerUnit
        {
            get
            {
                float spritePixelsPerUnit = 100f;
                if (activeSprite != null) spritePixelsPerUnit = activeSprite.pixelsPerUnit;
                float referencePixelsPerUnit = canvas != null ? canvas.referencePixelsPerUnit : 100f;
                return spritePixelsPerUnit / referencePixelsPerUnit;
            }
        }

        public override Texture mainTexture
        {
            get
            {
                Sprite s = activeSprite;
                if (s == null) return material != null && material.mainTexture != null ? material.mainTexture : s_WhiteTexture2D;
                return s.texture;
            }
        }

        public override void SetNativeSize()
        {
            Sprite s = activeSprite;
            if (s == null || rectTransform == null) return;
            float w = s.rect.width / pixelsPerUnit;
            float h = s.rect.height / pixelsPerUnit;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(w, h);
            SetAllDirty();
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0f; } }
        /// <summary>
        /// Sliced and tiled images still report the full sprite size here, unlike Unity, which uses
        /// the sprite's border size for those types.
        /// </summary>
        public virtual float preferredWidth { get { return activeSprite == null ? 0f : activeSprite.rect.width / pixelsPerUnit; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float preferredHeight { get { return activeSprite == null ? 0f : activeSprite.rect.height / pixelsPerUnit; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }

        public override bool Raycast(Vector2 screenPoint, Camera eventCamera)
        {
            return base.Raycast(screenPoint, eventCamera);
        }
    }
}
