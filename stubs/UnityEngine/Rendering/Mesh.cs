// Stand-in for Unity's Mesh: it keeps vertices, triangles, uvs, colours and normals, and works out
// its bounds and flat normals from them; nothing is uploaded or drawn. Unity is not available here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        int[] tris = new int[0];
        Vector2[] uv0 = new Vector2[0];
        Vector2[] uv1 = new Vector2[0];
        Vector3[] norms = new Vector3[0];
        Vector4[] tans = new Vector4[0];
        Color[] cols = new Color[0];
        Bounds box;

        public Mesh()
        {
        }

        internal Mesh Copy()
        {
            Mesh m = new Mesh { name = name };
            m.verts = (Vector3[])verts.Clone();
            m.tris = (int[])tris.Clone();
            m.uv0 = (Vector2[])uv0.Clone();
            m.uv1 = (Vector2[])uv1.Clone();
            m.norms = (Vector3[])norms.Clone();
            m.tans = (Vector4[])tans.Clone();
            m.cols = (Color[])cols.Clone();
            m.box = box;
            return m;
        }

        public bool isReadable { get { return true; } }
        public int vertexCount { get { return verts.Length; } }
        public int subMeshCount { get; set; } = 1;

        public Vector3[] vertices
        {
            get { return (Vector3[])verts.Clone(); }
            set
            {
                verts = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public int[] triangles
        {
            get { return (int[])tris.Clone(); }
            set
            {
                int[] t = value ?? new int[0];
                foreach (int i in t)
                {
                    if (i < 0 || i >= verts.Length) throw new ArgumentException("Mesh.triangles is out of bounds");
                }
                tris = (int[])t.Clone();
            }
        }

        public Vector2[] uv { get { return (Vector2[])uv0.Clone(); } set { uv0 = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
        public Vector2[] uv2 { get { return (Vector2[])uv1.Clone(); } set { uv1 = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public Vector4[] tangents { get { return (Vector4[])tans.Clone(); } set { tans = value == null ? new Vector4[0] : (Vector4[])value.Clone(); } }
        public Color[] colors { get { return (Color[])cols.Clone(); } set { cols = value == null ? new Color[0] : (Color[])value.Clone(); } }

        public Color32[] colors32
        {
            get
            {
                Color32[] c = new Color32[cols.Length];
                for (int i = 0; i < c.Length; i++) c[i] = cols[i];
                return c;
            }
            set
            {
                cols = new Color[value == null ? 0 : value.Length];
                for (int i = 0; i < cols.Length; i++) cols[i] = value[i];
            }
        }

        public Bounds bounds
        {
            get { return box; }
            set { box = value; }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool keepVertexLayout)
        {
            verts = new Vector3[0];
            tris = new int[0];
            uv0 = new Vector2[0];
            uv1 = new Vector2[0];
            norms = new Vector3[0];
            tans = new Vector4[0];
            cols = new Color[0];
            box = new Bounds();
        }

        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
        public void SetNormals(List<Vector3> inNormals) { normals = inNormals.ToArray(); }
        public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }
        public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); else uv2 = uvs.ToArray(); }
        /// <summary>
        /// The submesh argument is ignored here: all submeshes share one index list and the
        /// topology given to SetIndices is dropped, whereas Unity keeps separate indices and
        /// topology per submesh.
        /// </summary>
        public void SetTriangles(int[] triangles, int submesh) { this.triangles = triangles; }
        public void SetTriangles(List<int> triangles, int submesh) { this.triangles = triangles.ToArray(); }
        public void SetIndices(int[] indices, MeshTopology topology, int submesh) { triangles = indices; }
        public int[] GetTriangles(int submesh) { return triangles; }
        public int[] GetIndices(int submesh) { return triangles; }
        public void GetVertices(List<Vector3> list) { list.Clear(); list.AddRange(verts); }
        public void MarkDynamic() { }
        /// <summary>
        /// Does nothing, so isReadable stays true even after markNoLongerReadable; in Unity that
        /// makes the mesh data unreadable from scripts.
        /// </summary>
        public void UploadMeshData(bool markNoLongerReadable) { }
        public void Optimize() { }
        /// <summary>
        /// Leaves tangents unchanged; Unity computes them from the normals and uv.
        /// </summary>
        public void RecalculateTangents() { }

        public void RecalculateBounds()
        {
            if (verts.Length == 0)
            {
                box = new Bounds();
                return;
            }
            Vector3 min = verts[0];
            Vector3 max = verts[0];
            foreach (Vector3 v in verts)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            box = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Averages the face normals of the triangles around each vertex.</summary>
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[verts.Length];
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = verts[tris[i]], b = verts[tris[i + 1]], c = verts[tris[i + 2]];
                Vector3 f = Vector3.Cross(b - a, c - a);
                n[tris[i]] += f;
                n[tris[i + 1]] += f;
                n[tris[i + 2]] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            norms = n;
        }
    }
}
