// Stand-in for Unity's renderer components (Renderer, MeshRenderer, SpriteRenderer, LineRenderer,
// TrailRenderer, SkinnedMeshRenderer, MeshFilter, SpriteMask) and MaterialPropertyBlock: they hold
// their materials, sorting, colours, points and meshes, and report bounds from the transform; nothing
// is drawn. Unity is not available here.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }
    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }
    public enum SpriteSortPoint { Center = 0, Pivot = 1 }
    public enum SpriteTileMode { Continuous = 0, Adaptive = 1 }
    public enum LineAlignment { View = 0, TransformZ = 1 }
    public enum LineTextureMode { Stretch = 0, Tile = 1, DistributePerSegment = 2, RepeatPerSegment = 3 }
    public enum MotionVectorGenerationMode { Camera = 0, Object = 1, ForceNoMotion = 2 }
    public enum LightProbeUsage { Off = 0, BlendProbes = 1, UseProxyVolume = 2 }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public bool isEmpty { get { return values.Count == 0; } }

        public void Clear() { values.Clear(); }
        public void SetFloat(string name, float value) { values[name] = value; }
        /// <summary>
        /// A value set by id is stored under the id's digits as text, so GetFloat(name) does not
        /// find it in this stub. In Unity, a name and its Shader.PropertyToID id address the same
        /// property.
        /// </summary>
        public void SetFloat(int id, float value) { values[id.ToString()] = value; }
        public void SetInt(string name, int value) { values[name] = value; }
        public void SetColor(string name, Color value) { values[name] = value; }
        public void SetColor(int id, Color value) { values[id.ToString()] = value; }
        public void SetVector(string name, Vector4 value) { values[name] = value; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public void SetTexture(int id, Texture value) { values[id.ToString()] = value; }
        public float GetFloat(string name) { object v; return values.TryGetValue(name, out v) && v is float f ? f : 0f; }
        public int GetInt(string name) { object v; return values.TryGetValue(name, out v) && v is int i ? i : 0; }
        public Color GetColor(string name) { object v; return values.TryGetValue(name, out v) && v is Color c ? c : Color.clear; }
        public Vector4 GetVector(string name) { object v; return values.TryGetValue(name, out v) && v is Vector4 c ? c : Vector4.zero; }
        public Texture GetTexture(string name) { object v; return values.TryGetValue(name, out v) ? v as Texture : null; }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            values.Clear();
            foreach (var p in other.values) values[p.Key] = p.Value;
        }
    }

    public class Renderer : Component
    {
        readonly List<Material> shared = new List<Material>();
        readonly MaterialPropertyBlock block = new MaterialPropertyBlock();
        bool ownsInstances;
        bool enabledState = true;

        public bool enabled
        {
            get { return enabledState; }
            set { enabledState = value; }
        }

        public bool isVisible
        {
            // Only the enabled flag and the active state decide this in this stub. In Unity,
            // isVisible is true only while some camera actually renders the renderer.
            get { return enabledState && gameObject != null && gameObject.activeInHierarchy; }
        }

        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public int rendererPriority { get; set; }
        public uint renderingLayerMask { get; set; } = 1;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public MotionVectorGenerationMode motionVectorGenerationMode { get; set; }
        public LightProbeUsage lightProbeUsage { get; set; }
        public bool allowOcclusionWhenDynamic { get; set; } = true;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);
        public Transform probeAnchor { get; set; }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(sortingLayerID); }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }

        public Material sharedMaterial
        {
            get { return shared.Count > 0 ? shared[0] : null; }
            set
            {
                if (shared.Count == 0) shared.Add(value);
                else shared[0] = value;
                ownsInstances = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return shared.ToArray(); }
            set
            {
                shared.Clear();
                if (value != null) shared.AddRange(value);
                ownsInstances = false;
            }
        }

        /// <summary>The first material, copied for this renderer on first use as in Unity.</summary>
        public Material material
        {
            get
            {
                Instantiate();
                return shared.Count > 0 ? shared[0] : null;
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                Instantiate();
                return shared.ToArray();
            }
            set { sharedMaterials = value; }
        }

        void Instantiate()
        {
            if (ownsInstances) return;
            ownsInstances = true;
            if (shared.Count == 0) shared.Add(new Material(Shader.Find("Standard")) { name = "Default-Material" });
            for (int i = 0; i < shared.Count; i++)
            {
                Material m = shared[i];
                if (m == null) continue;
                Material copy = new Material(m);
                copy.name = m.name + " (Instance)";
                shared[i] = copy;
            }
        }

        public virtual Bounds bounds
        {
            get
            {
                Transform t = transform;
                return new Bounds(t == null ? Vector3.zero : t.position, t == null ? Vector3.one : t.lossyScale);
            }
        }

        public Bounds localBounds
        {
            // This stub always gives a unit box at the origin, whatever is drawn. Unity gives the
            // bounds of the actual geometry in local space.
            get { return new Bounds(Vector3.zero, Vector3.one); }
        }

        public bool HasPropertyBlock()
        {
            return !block.isEmpty;
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.CopyFrom(block);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null) block.Clear();
            else block.CopyFrom(properties);
        }

        public void GetSharedMaterials(List<Material> m)
        {
            m.Clear();
            m.AddRange(shared);
        }

        public void GetMaterials(List<Material> m)
        {
            m.Clear();
            m.AddRange(materials);
        }
    }

    public class MeshRenderer : Renderer
    {
        public Mesh additionalVertexStreams { get; set; }

        public override Bounds bounds
        {
            get
            {
                MeshFilter f = gameObject == null ? null : gameObject.GetComponent<MeshFilter>();
                if (f == null || f.sharedMesh == null) return base.bounds;
                Bounds b = f.sharedMesh.bounds;
                Transform t = transform;
                // Rotation is not applied in this stub: the centre is transformed and the size is
                // only scaled. Unity's world bounds enclose the rotated box.
                return new Bounds(t.TransformPoint(b.center), Vector3.Scale(b.size, t.lossyScale));
            }
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh meshValue;
        bool ownsMesh;

        public Mesh sharedMesh
        {
            get { return meshValue; }
            set
            {
                meshValue = value;
                ownsMesh = false;
            }
        }

        public Mesh mesh
        {
            get
            {
                if (meshValue == null)
                {
                    meshValue = new Mesh();
                    ownsMesh = true;
                }
                else if (!ownsMesh)
                {
                    meshValue = meshValue.Copy();
                    ownsMesh = true;
                }
                return meshValue;
            }
            set
            {
                meshValue = value;
                ownsMesh = true;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public bool updateWhenOffscreen { get; set; }
        public SkinQuality quality { get; set; }

        public float GetBlendShapeWeight(int index) { float w; return weights.TryGetValue(index, out w) ? w : 0f; }
        public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
        /// <summary>
        /// The body is empty in this stub, so the given mesh is left unchanged. Unity fills it with
        /// the current skinned pose.
        /// </summary>
        public void BakeMesh(Mesh mesh) { }

        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
    }

    public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }

    public sealed class SpriteRenderer : Renderer
    {
        Vector2 sizeValue = Vector2.one;
        bool sizeSet;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
        public SpriteSortPoint spriteSortPoint { get; set; }
        public SpriteTileMode tileMode { get; set; }
        public float adaptiveModeThreshold { get; set; } = 0.5f;

        public Vector2 size
        {
            get
            {
                if (sizeSet || sprite == null) return sizeValue;
                return new Vector2(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit);
            }
            set
            {
                sizeValue = value;
                sizeSet = true;
            }
        }

        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector2 s = drawMode == SpriteDrawMode.Simple && sprite != null ? new Vector2(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit) : size;
                Vector3 scale = t.lossyScale;
                // This stub centres the bounds on the transform position and ignores rotation.
                // Unity offsets the bounds by the sprite's pivot and encloses the rotated sprite.
                return new Bounds(t.position, new Vector3(Mathf.Abs(s.x * scale.x), Mathf.Abs(s.y * scale.y), 0f));
            }
        }
    }

    public sealed class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
        public float alphaCutoff { get; set; } = 0.2f;
        public bool isCustomRangeActive { get; set; }
        public int frontSortingOrder { get; set; }
        public int backSortingOrder { get; set; }
    }

    public sealed class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();

        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public AnimationCurve widthCurve { get; set; } = AnimationCurve.Linear(0f, 1f, 1f, 1f);
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public Gradient colorGradient { get; set; } = new Gradient();
        public int numCornerVertices { get; set; }
        public int numCapVertices { get; set; }
        public LineAlignment alignment { get; set; }
        public LineTextureMode textureMode { get; set; }
        public bool generateLightingData { get; set; }

        public int positionCount
        {
            get { return points.Count; }
            set
            {
                value = Math.Max(0, value);
                while (points.Count < value) points.Add(Vector3.zero);
                if (points.Count > value) points.RemoveRange(value, points.Count - value);
            }
        }

        [Obsolete("Use positionCount")]
        public int numPositions
        {
            get { return positionCount; }
            set { positionCount = value; }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Count) throw new ArgumentOutOfRangeException("index", "Index out of bounds");
            points[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= points.Count) throw new ArgumentOutOfRangeException("index", "Index out of bounds");
            return points[index];
        }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < points.Count; i++) points[i] = positions[i];
        }

        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, points.Count);
            for (int i = 0; i < n; i++) positions[i] = points[i];
            return n;
        }

        [Obsolete("Use positionCount")]
        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        [Obsolete("Use startWidth and endWidth")]
        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        [Obsolete("Use startColor and endColor")]
        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        /// <summary>
        /// The body is empty in this stub, so no points are removed. Unity drops points that lie
        /// within the tolerance of the simplified line.
        /// </summary>
        public void Simplify(float tolerance)
        {
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public AnimationCurve widthCurve { get; set; } = AnimationCurve.Linear(0f, 1f, 1f, 1f);
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public Gradient colorGradient { get; set; } = new Gradient();
        public float minVertexDistance { get; set; } = 0.1f;
        public bool autodestruct { get; set; }
        public bool emitting { get; set; } = true;
        public int numCornerVertices { get; set; }
        public int numCapVertices { get; set; }
        /// <summary>
        /// This is always 0 in this stub, since no trail points are recorded. Unity counts the
        /// points of the current trail.
        /// </summary>
        public int positionCount { get { return 0; } }

        /// <summary>
        /// The body is empty in this stub, which keeps no points to clear. Unity removes all points
        /// of the trail.
        /// </summary>
        public void Clear()
        {
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
    public enum BlendMode { Zero = 0, One = 1, DstColor = 2, SrcColor = 3, OneMinusDstColor = 4, SrcAlpha = 5, OneMinusSrcColor = 6, DstAlpha = 7, OneMinusDstAlpha = 8, SrcAlphaSaturate = 9, OneMinusSrcAlpha = 10 }
    public enum CompareFunction { Disabled = 0, Never = 1, Less = 2, Equal = 3, LessEqual = 4, Greater = 5, NotEqual = 6, GreaterEqual = 7, Always = 8 }
    public enum StencilOp { Keep = 0, Zero = 1, Replace = 2, IncrementSaturate = 3, DecrementSaturate = 4, Invert = 5, IncrementWrap = 6, DecrementWrap = 7 }
    public enum CullMode { Off = 0, Front = 1, Back = 2 }
    public enum RenderQueue { Background = 1000, Geometry = 2000, AlphaTest = 2450, GeometryLast = 2500, Transparent = 3000, Overlay = 4000 }
    public enum ColorWriteMask { Alpha = 1, Blue = 2, Green = 4, Red = 8, All = 15 }

    /// <summary>Groups renderers for sorting; it only keeps its sorting values.</summary>
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(sortingLayerID); }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }
    }

    public static class GraphicsSettings
    {
        public static bool useScriptableRenderPipelineBatching { get; set; }
    }
}
