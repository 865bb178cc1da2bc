// Stand-in for Unity's UnityEngine.UI.Mask and RectMask2D: mask settings as state, and the
// plain rectangle test of whether a point lies inside; nothing is drawn or stencilled. Unity is
// not available here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Mask : UIBehaviour, IMaterialModifier
    {
        [SerializeField]
        bool m_ShowMaskGraphic = true;
        Graphic m_Graphic;
        RectTransform m_RectTransform;

        protected Mask()
        {
        }

        public RectTransform rectTransform
        {
            get
            {
                if (m_RectTransform == null) m_RectTransform = transform as RectTransform;
                return m_RectTransform;
            }
        }

        public bool showMaskGraphic
        {
            get { return m_ShowMaskGraphic; }
            set
            {
                if (m_ShowMaskGraphic == value) return;
                m_ShowMaskGraphic = value;
                if (graphic != null) graphic.SetMaterialDirty();
            }
        }

        public Graphic graphic
        {
            get
            {
                if (m_Graphic == null) m_Graphic = GetComponent<Graphic>();
                return m_Graphic;
            }
        }

        public virtual bool MaskEnabled()
        {
            return IsActive() && graphic != null;
        }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return true;
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }

        /// <summary>
        /// Always returns the material unchanged; Unity's Mask returns a stencil-writing material
        /// whenever the mask is enabled.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial)
        {
            return baseMaterial;
        }
    }

    public class RectMask2D : UIBehaviour, IClipper
    {
        RectTransform m_RectTransform;

        protected RectMask2D()
        {
        }

        public Vector4 padding { get; set; }
        public Vector2Int softness { get; set; }

        public RectTransform rectTransform
        {
            get
            {
                if (m_RectTransform == null) m_RectTransform = transform as RectTransform;
                return m_RectTransform;
            }
        }

        /// <summary>
        /// Gives the rect in the transform's own local space, where Unity's RectMask2D gives it in
        /// canvas space.
        /// </summary>
        public Rect canvasRect
        {
            get { return rectTransform.rect; }
        }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return true;
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }

        /// <summary>
        /// Empty here, so nothing is ever clipped; Unity's RectMask2D computes a clip rect and
        /// applies it to its registered clippables.
        /// </summary>
        public virtual void PerformClipping()
        {
        }

        public void AddClippable(IClippable clippable)
        {
        }

        public void RemoveClippable(IClippable clippable)
        {
        }
    }

    public interface IClipper
    {
        void PerformClipping();
    }
}
