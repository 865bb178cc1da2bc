// Stand-in for Unity's immediate drawing helpers (Gizmos, GL, Graphics) and the layer and sorting
// layer tables (LayerMask, SortingLayer): drawing calls only keep the current colour and matrix;
// layers are Unity's built-in ones, and a project layer gets the next free number when first named.
// Unity is not available here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static bool exposure { get { return false; } }

        /// <summary>
        /// Every Gizmos draw call is empty here; in Unity these draw into the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
        public static void DrawGUITexture(Rect screenRect, Texture texture) { }
        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale) { }
        public static void DrawWireMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale) { }
    }

    public static class GL
    {
        public const int TRIANGLES = 4;
        public const int TRIANGLE_STRIP = 5;
        public const int QUADS = 7;
        public const int LINES = 1;
        public const int LINE_STRIP = 2;

        static readonly Stack<Matrix4x4> matrices = new Stack<Matrix4x4>();

        public static Matrix4x4 modelview { get; set; } = Matrix4x4.identity;
        public static bool wireframe { get; set; }
        public static bool sRGBWrite { get; set; }
        public static bool invertCulling { get; set; }

        public static void IssuePluginEvent(int eventID) { }
        public static void IssuePluginEvent(IntPtr callback, int eventID) { }
        public static void PushMatrix() { matrices.Push(modelview); }
        public static void PopMatrix() { if (matrices.Count > 0) modelview = matrices.Pop(); }
        /// <summary>
        /// LoadOrtho and LoadPixelMatrix leave everything unchanged here, while Unity sets the
        /// projection to an orthographic or pixel matrix; Begin, Vertex and End also draw nothing.
        /// </summary>
        public static void LoadOrtho() { }
        public static void LoadPixelMatrix() { }
        public static void LoadIdentity() { modelview = Matrix4x4.identity; }
        public static void LoadProjectionMatrix(Matrix4x4 mat) { }
        public static void MultMatrix(Matrix4x4 m) { modelview = modelview * m; }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex(Vector3 v) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Color(Color c) { }
        public static void TexCoord(Vector3 v) { }
        public static void TexCoord2(float x, float y) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth) { }
        public static void Flush() { }
        public static void InvalidateState() { }
        /// <summary>
        /// Returns the matrix unchanged; Unity adjusts it for the graphics API in use, such as
        /// depth range or a flipped render target.
        /// </summary>
        public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture) { return proj; }
    }

    public static class Graphics
    {
        /// <summary>
        /// No Blit copies anything here, so a destination texture keeps its contents; Unity copies
        /// source into dest, through the material if one is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
        public static void Blit(Texture source, Material mat) { }
        public static void DrawTexture(Rect screenRect, Texture texture) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
        public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
        public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
        public static void CopyTexture(Texture src, Texture dst) { }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { mask = intVal }; }

        /// <summary>Built-in layers keep Unity's numbers; a project layer gets the next free user layer (8 and up) when first named.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int n;
            if (layers.TryGetValue(layerName, out n)) return n;
            // Unity returns -1 for a name not defined in the project; this stub instead claims the
            // lowest free layer from 8 to 31, so NameToLayer and GetMask register any new name and
            // give -1 only once all 24 are taken.
            for (n = 8; n < 32; n++)
            {
                if (!layers.ContainsValue(n))
                {
                    layers[layerName] = n;
                    return n;
                }
            }
            return -1;
        }

        public static string LayerToName(int layer)
        {
            foreach (var p in layers)
            {
                if (p.Value == layer) return p.Key;
            }
            return string.Empty;
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            if (layerNames == null) return 0;
            foreach (string name in layerNames)
            {
                int l = NameToLayer(name);
                if (l >= 0) m |= 1 << l;
            }
            return m;
        }
    }

    public struct SortingLayer
    {
        static readonly List<string> names = new List<string> { "Default" };

        int layerId;

        public int id { get { return layerId; } }
        public string name { get { return IDToName(layerId); } }
        public int value { get { return GetLayerValueFromID(layerId); } }

        public static SortingLayer[] layers
        {
            get
            {
                SortingLayer[] result = new SortingLayer[names.Count];
                for (int i = 0; i < result.Length; i++) result[i] = new SortingLayer { layerId = i == 0 ? 0 : StableId(names[i]) };
                return result;
            }
        }

        static int StableId(string name)
        {
            return name == "Default" ? 0 : Animator.StringToHash("SortingLayer:" + name) & 0x7fffffff;
        }

        /// <summary>"Default" is 0; another name is taken as a project sorting layer, added after the ones seen so far.</summary>
        public static int NameToID(string name)
        {
            if (string.IsNullOrEmpty(name) || name == "Default") return 0;
            if (!names.Contains(name)) names.Add(name);
            return StableId(name);
        }

        public static string IDToName(int id)
        {
            foreach (string n in names)
            {
                if (StableId(n) == id) return n;
            }
            return id == 0 ? "Default" : "<unknown layer>";
        }

        public static int GetLayerValueFromID(int id)
        {
            for (int i = 0; i < names.Count; i++)
            {
                if (StableId(names[i]) == id) return i;
            }
            return 0;
        }

        public static int GetLayerValueFromName(string name)
        {
            int i = names.IndexOf(name);
            return i < 0 ? 0 : i;
        }

        public static bool IsValid(int id)
        {
            foreach (string n in names)
            {
                if (StableId(n) == id) return true;
            }
            return false;
        }
    }
}
