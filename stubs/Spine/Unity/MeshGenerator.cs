// Stand-in for Spine-Unity's MeshGenerator: the class that turns a skeleton into mesh buffers.
// Nothing is drawn here, so it holds empty buffers. The Spine runtime is not available here.
using UnityEngine;

namespace Spine.Unity
{
    public class MeshGenerator
    {
        public struct Settings
        {
            public bool useClipping;
            public float zSpacing;
            public bool pmaVertexColors;
            public bool tintBlack;
            public bool calculateTangents;
            public bool addNormals;
            public bool immutableTriangles;

            public static Settings Default
            {
                get
                {
                    return new Settings { pmaVertexColors = true, useClipping = true };
                }
            }
        }

        public Settings settings = Settings.Default;

        readonly ExposedList<Vector3> vertexBuffer = new ExposedList<Vector3>();
        readonly ExposedList<Vector2> uvBuffer = new ExposedList<Vector2>();
        readonly ExposedList<Color32> colorBuffer = new ExposedList<Color32>();

        public int VertexCount { get { return vertexBuffer.Count; } }
        public ExposedList<Vector3> VertexBuffer { get { return vertexBuffer; } }
        public ExposedList<Vector2> UvBuffer { get { return uvBuffer; } }
        public ExposedList<Color32> ColorBuffer { get { return colorBuffer; } }

        /// <summary>
        /// This only clears the buffers; unlike Spine-Unity, nothing in this stub ever fills them,
        /// so VertexCount stays 0 and every handler gets empty arrays.
        /// </summary>
        public void Begin()
        {
            vertexBuffer.Clear(false);
            uvBuffer.Clear(false);
            colorBuffer.Clear(false);
        }

        /// <summary>The buffers as handed to OnPostProcessVertices.</summary>
        public MeshGeneratorBuffers Buffers
        {
            get
            {
                return new MeshGeneratorBuffers
                {
                    vertexCount = VertexCount,
                    vertexBuffer = vertexBuffer.Items,
                    uvBuffer = uvBuffer.Items,
                    colorBuffer = colorBuffer.Items,
                    meshGenerator = this,
                };
            }
        }
    }
}
