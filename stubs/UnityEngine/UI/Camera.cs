// Stand-in for Unity's UnityEngine.Camera, as far as the UI code needs it (event camera,
// Camera.main, culling mask, screen/world conversion for a plain orthographic view); nothing
// is rendered. Unity is not available here.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();

        public int cullingMask { get; set; } = -1;
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public Camera()
        {
            s_All.Add(this);
        }

        // Camera.main：带 "MainCamera" 标签、处于激活状态的第一个相机
        public static Camera main
        {
            get
            {
                for (int i = s_All.Count - 1; i >= 0; i--)
                {
                    if (s_All[i] == null) s_All.RemoveAt(i);
                }
                foreach (Camera c in s_All)
                {
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public static Camera current
        {
            get { return main; }
        }

        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (Camera c in s_All)
                {
                    if (c != null && c.isActiveAndEnabled) list.Add(c);
                }
                return list.ToArray();
            }
        }

        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
        }

        // 正交投影：屏幕中心对准相机位置，屏幕高度对应 2 * orthographicSize 个世界单位
        float UnitsPerPixel
        {
            get { return pixelHeight == 0 ? 0f : orthographicSize * 2f / pixelHeight; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(c.x + (position.x - pixelWidth * 0.5f) * k, c.y + (position.y - pixelHeight * 0.5f) * k, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            if (k == 0f) return Vector3.zero;
            return new Vector3((position.x - c.x) / k + pixelWidth * 0.5f, (position.y - c.y) / k + pixelHeight * 0.5f, position.z - c.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(pixelWidth == 0 ? 0f : position.x / pixelWidth, pixelHeight == 0 ? 0f : position.y / pixelHeight, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return ScreenToViewportPoint(WorldToScreenPoint(position));
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(ViewportToScreenPoint(position));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, transform.forward);
        }

        public void Render()
        {
        }
    }
}
