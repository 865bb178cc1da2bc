// Stand-in for the BezierSolution asset-store plug-in (BezierSpline, BezierPoint): the spline's
// points are its BezierPoint children and GetPoint evaluates the cubic curve through them;
// the plug-in is not available here.
using System.Collections.Generic;
using UnityEngine;

namespace BezierSolution
{
    /// <summary>
    /// A spline made of the BezierPoint components under this object, in child order. Each segment is
    /// the cubic curve from one point through its following control point and the next point's
    /// preceding control point to the next point. With loop set, the last point joins the first.
    /// </summary>
    public class BezierSpline : MonoBehaviour
    {
        public bool loop;

        private readonly List<BezierPoint> points = new List<BezierPoint>();

        public int Count
        {
            get { Refresh(); return points.Count; }
        }

        public BezierPoint this[int index]
        {
            get { Refresh(); return points[index]; }
        }

        /// <summary>
        /// Gathers the BezierPoint children again (children may be added or removed at any time).
        /// </summary>
        public void Refresh()
        {
            points.Clear();
            GetComponentsInChildren(points);
        }

        /// <summary>
        /// World position at normalizedT (0 = first point, 1 = last point, or the first again when
        /// looping); values outside 0..1 are clamped. A spline without points gives its own position.
        /// </summary>
        public Vector3 GetPoint(float normalizedT)
        {
            Refresh();
            int count = points.Count;
            if (count == 0)
            {
                return transform.position;
            }
            if (count == 1)
            {
                return points[0].position;
            }

            int segments = loop ? count : count - 1;
            float t = Mathf.Clamp01(normalizedT) * segments;
            int index = (int)t;
            if (index >= segments)
            {
                index = segments - 1;
            }
            float localT = t - index;

            BezierPoint start = points[index];
            BezierPoint end = points[(index + 1) % count];
            return Cubic(start.position, start.followingControlPointPosition, end.precedingControlPointPosition, end.position, localT);
        }

        private static Vector3 Cubic(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float u = 1f - t;
            return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
        }
    }
}
