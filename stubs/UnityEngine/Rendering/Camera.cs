// Stand-in for Unity's Camera and Light: a camera keeps its projection settings and converts between
// screen, viewport and world points with real projection arithmetic (orthographic or perspective,
// from its transform and Screen's size); Camera.main is the first enabled camera tagged MainCamera.
// (stubs/UnityEngine/UI/Camera.cs on the UI branch holds a smaller copy of this class; keep one.)
// Lights only keep their settings. Nothing is rendered. Unity is not available here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }
    public enum OpaqueSortMode { Default = 0, FrontToBack = 1, NoDistanceSort = 2 }
    public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2, CustomAxis = 3 }
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3, Rectangle = 3, Disc = 4 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();

        public Camera()
        {
            all.Add(this);
        }

        /// <summary>No camera is ever rendering here; this gives the main camera, as the UI code expects.</summary>
        public static Camera current
        {
            get { return main; }
        }

        static IEnumerable<Camera> Live()
        {
            all.RemoveAll(c => c == null);
            foreach (Camera c in all.ToArray())
            {
                if (c.gameObject != null && !c.gameObject.isAsset && c.isActiveAndEnabled) yield return c;
            }
        }

        /// <summary>The first enabled camera whose GameObject is tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Live())
                {
                    if (c.gameObject.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get { return new List<Camera>(Live()).ToArray(); }
        }

        public static int allCamerasCount
        {
            get { return allCameras.Length; }
        }

        public static int GetAllCameras(Camera[] cameras)
        {
            Camera[] live = allCameras;
            int n = Math.Min(cameras.Length, live.Length);
            Array.Copy(live, cameras, n);
            return n;
        }

        float aspectValue = -1f;
        Rect viewport = new Rect(0f, 0f, 1f, 1f);

        /// <summary>Starts orthographic, as the game's 2D cameras are (Unity's own default is perspective).</summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19215f, 0.30196f, 0.47451f, 0f);
        public RenderTexture targetTexture { get; set; }
        public int targetDisplay { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public bool allowHDR { get; set; } = true;
        public bool allowMSAA { get; set; } = true;
        public bool useOcclusionCulling { get; set; } = true;
        public OpaqueSortMode opaqueSortMode { get; set; }
        public TransparencySortMode transparencySortMode { get; set; }
        public Vector3 transparencySortAxis { get; set; } = new Vector3(0f, 0f, 1f);
        public bool stereoEnabled { get { return false; } }

        public Rect rect
        {
            get { return viewport; }
            set { viewport = value; }
        }

        public Rect pixelRect
        {
            get { return new Rect(viewport.x * ScreenWidth, viewport.y * ScreenHeight, viewport.width * ScreenWidth, viewport.height * ScreenHeight); }
            set { viewport = new Rect(value.x / ScreenWidth, value.y / ScreenHeight, value.width / ScreenWidth, value.height / ScreenHeight); }
        }

        float ScreenWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        float ScreenHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public int pixelWidth
        {
            get { return (int)pixelRect.width; }
        }

        public int pixelHeight
        {
            get { return (int)pixelRect.height; }
        }

        public int scaledPixelWidth
        {
            // Always equals pixelWidth here; Unity scales these by the dynamic resolution factor.
            get { return pixelWidth; }
        }

        public int scaledPixelHeight
        {
            get { return pixelHeight; }
        }

        public float aspect
        {
            get { return aspectValue > 0f ? aspectValue : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            set { aspectValue = value; }
        }

        public void ResetAspect()
        {
            aspectValue = -1f;
        }

        public Vector3 velocity
        {
            // Fixed at zero in this stub, while Unity reports how fast the camera moved between
            // frames.
            get { return Vector3.zero; }
        }

        public Matrix4x4 worldToCameraMatrix
        {
            // A plain inverse of position and rotation, so forward stays +z; Unity's matrix
            // follows the OpenGL convention and negates z, making the camera look down -z.
            get { return Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
        }

        public Matrix4x4 cameraToWorldMatrix
        {
            get { return Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one); }
        }

        /// <summary>Half the visible height at the given distance in front of the camera.</summary>
        float HalfHeight(float distance)
        {
            if (orthographic) return orthographicSize;
            return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            float w = h * aspect;
            Vector3 local = new Vector3((position.x * 2f - 1f) * w, (position.y * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            float w = h * aspect;
            if (Mathf.Approximately(h, 0f)) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / w * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
                return new Ray(origin, transform.forward);
            }
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        /// <summary>
        /// Render, RenderWithShader and the replacement shader calls do nothing here; Unity draws
        /// the camera's view into its target.
        /// </summary>
        public void Render()
        {
        }

        public void RenderWithShader(Shader shader, string replacementTag)
        {
        }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
        }

        public void ResetReplacementShader()
        {
        }

        public void CopyFrom(Camera other)
        {
            // Copies only these settings; Unity's CopyFrom also copies the remaining camera
            // variables and sets this camera's transform and layer to match the other camera.
            if (other == null) return;
            orthographic = other.orthographic;
            orthographicSize = other.orthographicSize;
            fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane;
            farClipPlane = other.farClipPlane;
            depth = other.depth;
            cullingMask = other.cullingMask;
            clearFlags = other.clearFlags;
            backgroundColor = other.backgroundColor;
            viewport = other.viewport;
            targetTexture = other.targetTexture;
        }
    }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float bounceIntensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
        public float shadowBias { get; set; } = 0.05f;
        public int cullingMask { get; set; } = -1;
        public LightRenderMode renderMode { get; set; }
        public Texture cookie { get; set; }
        public float cookieSize { get; set; } = 10f;
        public Flare flare { get; set; }
    }

    public sealed class Flare : Object
    {
    }

    public sealed class LensFlare : Behaviour
    {
        public Flare flare { get; set; }
        public float brightness { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }
}
