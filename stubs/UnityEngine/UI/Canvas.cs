// Stand-in for Unity's UnityEngine.Canvas, RenderMode and CanvasRenderer: sorting, render mode,
// camera and the renderer's color/alpha are held as state; nothing is drawn. Unity is not
// available here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [Flags]
    public enum AdditionalCanvasShaderChannels
    {
        None = 0,
        TexCoord1 = 1,
        TexCoord2 = 2,
        TexCoord3 = 4,
        Normal = 8,
        Tangent = 16
    }

    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();

        public static event WillRenderCanvases willRenderCanvases;

        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        /// <summary>
        /// This stub keeps the name apart from sortingLayerID, so setting one does not change the
        /// other. In Unity both refer to the same sorting layer.
        /// </summary>
        public string sortingLayerName { get; set; } = "Default";
        public int renderOrder { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public bool overridePixelPerfect { get; set; }
        public int targetDisplay { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        public float normalizedSortingGridSize { get; set; } = 0.1f;

        public bool isRootCanvas
        {
            get
            {
                Transform p = transform.parent;
                return p == null || p.GetComponentInParent<Canvas>() == null;
            }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }

        public Rect pixelRect
        {
            // This stub always gives the full screen. In Unity, a canvas rendered by a camera
            // reports that camera's pixel rectangle.
            get { return new Rect(0, 0, Screen.width, Screen.height); }
        }

        public int cachedSortingLayerValue
        {
            get { return sortingLayerID; }
        }

        public static void ForceUpdateCanvases()
        {
            WillRenderCanvases h = willRenderCanvases;
            if (h != null) h();
        }

        public static Material GetDefaultCanvasMaterial()
        {
            // This stub returns a new material with no shader on every call. Unity returns one
            // shared built-in UI material.
            return new Material((Shader)null);
        }

        public static Material GetETC1SupportedCanvasMaterial()
        {
            return GetDefaultCanvasMaterial();
        }
    }

    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        readonly List<Material> m_Materials = new List<Material>();
        Texture m_Texture;
        Texture m_AlphaTexture;

        public bool cull { get; set; }
        public bool cullTransparentMesh { get; set; }
        public bool hasPopInstruction { get; set; }
        public bool hasRectClipping { get; private set; }
        public int absoluteDepth { get; internal set; }
        public bool hasMoved { get; internal set; }
        public int relativeDepth { get; internal set; }
        public Rect clipRect { get; private set; }

        public int materialCount
        {
            get { return m_Materials.Count; }
            set
            {
                while (m_Materials.Count < value) m_Materials.Add(null);
                while (m_Materials.Count > value) m_Materials.RemoveAt(m_Materials.Count - 1);
            }
        }

        public int popMaterialCount { get; set; }

        public void SetColor(Color color) { m_Color = color; }
        public Color GetColor() { return m_Color; }
        public float GetAlpha() { return m_Color.a; }

        public void SetAlpha(float alpha)
        {
            Color c = m_Color;
            c.a = alpha;
            m_Color = c;
        }

        public float GetInheritedAlpha()
        {
            float alpha = m_Color.a;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null)
                {
                    alpha *= g.alpha;
                    if (g.ignoreParentGroups) break;
                }
            }
            return alpha;
        }

        public void SetMaterial(Material material, int index)
        {
            if (index >= m_Materials.Count) materialCount = index + 1;
            m_Materials[index] = material;
        }

        public void SetMaterial(Material material, Texture texture)
        {
            SetMaterial(material, 0);
            m_Texture = texture;
        }

        public Material GetMaterial() { return GetMaterial(0); }
        public Material GetMaterial(int index) { return index >= 0 && index < m_Materials.Count ? m_Materials[index] : null; }
        /// <summary>
        /// The material is ignored in this stub, and GetPopMaterial always gives null. Unity stores
        /// pop materials by index.
        /// </summary>
        public void SetPopMaterial(Material material, int index) { }
        public Material GetPopMaterial(int index) { return null; }
        public void SetTexture(Texture texture) { m_Texture = texture; }
        public void SetAlphaTexture(Texture texture) { m_AlphaTexture = texture; }
        public void Clear() { m_Texture = null; m_AlphaTexture = null; m_Materials.Clear(); }
        public void EnableRectClipping(Rect rect) { hasRectClipping = true; clipRect = rect; }
        public void DisableRectClipping() { hasRectClipping = false; }
    }
}
