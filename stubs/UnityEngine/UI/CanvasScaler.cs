// Stand-in for Unity's UnityEngine.UI.CanvasScaler and GraphicRaycaster: scaling settings as
// state (the canvas scale factor follows the screen against the reference resolution);
// GraphicRaycaster finds raycast-target graphics under a screen point by their rectangles.
// Nothing is drawn. Unity is not available here.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        public enum Unit { Centimeters = 0, Millimeters = 1, Inches = 2, Points = 3, Picas = 4 }

        public ScaleMode uiScaleMode { get; set; } = ScaleMode.ConstantPixelSize;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public ScreenMatchMode screenMatchMode { get; set; } = ScreenMatchMode.MatchWidthOrHeight;
        public float matchWidthOrHeight { get; set; }
        public Unit physicalUnit { get; set; } = Unit.Points;
        public float fallbackScreenDPI { get; set; } = 96f;
        public float defaultSpriteDPI { get; set; } = 96f;
        public float dynamicPixelsPerUnit { get; set; } = 1f;

        protected CanvasScaler()
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Handle();
        }

        protected virtual void Update()
        {
            Handle();
        }

        protected virtual void Handle()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas) return;
            if (canvas.renderMode == RenderMode.WorldSpace)
            {
                canvas.scaleFactor = 1f;
                return;
            }
            switch (uiScaleMode)
            {
                case ScaleMode.ConstantPixelSize:
                    canvas.scaleFactor = scaleFactor;
                    break;
                case ScaleMode.ScaleWithScreenSize:
                    canvas.scaleFactor = ScreenScale();
                    break;
                // ConstantPhysicalSize lands here and gives a factor of 1 in this stub. Unity
                // derives the factor from the screen DPI, or fallbackScreenDPI, together with
                // physicalUnit.
                default:
                    canvas.scaleFactor = 1f;
                    break;
            }
            canvas.referencePixelsPerUnit = referencePixelsPerUnit;
        }

        float ScreenScale()
        {
            if (referenceResolution.x <= 0f || referenceResolution.y <= 0f) return 1f;
            float sx = Screen.width / referenceResolution.x;
            float sy = Screen.height / referenceResolution.y;
            switch (screenMatchMode)
            {
                case ScreenMatchMode.Expand:
                    return Mathf.Min(sx, sy);
                case ScreenMatchMode.Shrink:
                    return Mathf.Max(sx, sy);
                default:
                    // 按对数插值宽高比例
                    float logW = Mathf.Log(sx, 2f);
                    float logH = Mathf.Log(sy, 2f);
                    return Mathf.Pow(2f, Mathf.Lerp(logW, logH, matchWidthOrHeight));
            }
        }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }

        public bool ignoreReversedGraphics { get; set; } = true;
        public BlockingObjects blockingObjects { get; set; } = BlockingObjects.None;

        protected GraphicRaycaster()
        {
        }

        public override int sortOrderPriority
        {
            get
            {
                Canvas c = GetComponent<Canvas>();
                return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.sortingOrder : base.sortOrderPriority;
            }
        }

        public override Camera eventCamera
        {
            get
            {
                Canvas c = GetComponent<Canvas>();
                if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay) return null;
                return c.worldCamera != null ? c.worldCamera : Camera.main;
            }
        }

        /// <summary>
        /// This stub does not consult blockingObjects or ignoreReversedGraphics, which Unity uses
        /// to filter hits. Hit order here comes from hierarchy position, not from the render depth
        /// Unity sorts by.
        /// </summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Camera cam = eventCamera;
            var hits = new List<Graphic>();
            foreach (Graphic g in GetComponentsInChildren<Graphic>())
            {
                if (!g.raycastTarget || !g.isActiveAndEnabled || g.canvasRenderer.cull) continue;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, cam)) continue;
                if (!g.Raycast(eventData.position, cam)) continue;
                hits.Add(g);
            }
            // 层级里越靠后的画得越上面，排在前
            hits.Reverse();
            for (int i = 0; i < hits.Count; i++)
            {
                var r = new RaycastResult();
                r.gameObject = hits[i].gameObject;
                r.module = this;
                r.index = resultAppendList.Count;
                r.depth = hits.Count - i;
                r.screenPosition = eventData.position;
                resultAppendList.Add(r);
            }
        }
    }
}
