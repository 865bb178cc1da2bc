// Stand-in for Unity's UnityEngine.RectTransformUtility: screen/local/world point conversion
// for a RectTransform with the plain geometry of the transform tree (an overlay canvas takes
// screen pixels as world units, a camera converts through Camera.ScreenToWorldPoint). Unity is
// not available here.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        static Vector3 ScreenToWorld(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (cam == null) return new Vector3(screenPoint.x, screenPoint.y, rect == null ? 0f : rect.position.z);
            Vector3 w = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            w.z = rect == null ? w.z : rect.position.z;
            return w;
        }

        /// <summary>
        /// The world point takes its z from the rect, and the result is true whenever rect is
        /// non-null; Unity casts a camera ray onto the rectangle's plane and returns false when it
        /// misses.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = ScreenToWorld(rect, screenPoint, cam);
            return rect != null;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            Vector3 world = ScreenToWorld(rect, screenPoint, cam);
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            return RectangleContainsScreenPoint(rect, screenPoint, null);
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            if (!ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local)) return false;
            return rect.rect.Contains(local);
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            Vector3 s = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(s.x, s.y);
        }

        /// <summary>
        /// Ignores the transform and canvas and only rounds each coordinate, where Unity snaps to
        /// the canvas pixel grid.
        /// </summary>
        public static Vector2 PixelAdjustPoint(Vector2 point, Transform elementTransform, Canvas canvas)
        {
            return new Vector2(Mathf.Round(point.x), Mathf.Round(point.y));
        }

        public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas)
        {
            return rectTransform.rect;
        }

        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            RectTransform rt = child as RectTransform;
            if (rt == null) return new Bounds(Vector3.zero, Vector3.zero);
            Vector3[] corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            Bounds b = new Bounds(root.InverseTransformPoint(corners[0]), Vector3.zero);
            for (int i = 1; i < 4; i++) b.Encapsulate(root.InverseTransformPoint(corners[i]));
            return b;
        }

        public static Bounds CalculateRelativeRectTransformBounds(Transform trans)
        {
            return CalculateRelativeRectTransformBounds(trans, trans);
        }

        /// <summary>
        /// The recursive argument is ignored, so children are never flipped, unlike Unity.
        /// </summary>
        public static void FlipLayoutOnAxis(RectTransform rect, int axis, bool keepPositioning, bool recursive)
        {
            if (rect == null) return;
            Vector2 pivot = rect.pivot;
            pivot[axis] = 1f - pivot[axis];
            rect.pivot = pivot;
            if (keepPositioning) return;
            Vector2 pos = rect.anchoredPosition;
            pos[axis] = -pos[axis];
            rect.anchoredPosition = pos;
            Vector2 min = rect.anchorMin;
            Vector2 max = rect.anchorMax;
            float t = min[axis];
            min[axis] = 1f - max[axis];
            max[axis] = 1f - t;
            rect.anchorMin = min;
            rect.anchorMax = max;
        }
    }
}
