// Stand-in for DOTween's DG.Tweening.Plugins.Core.PathCore.Path: the points of a DOPath tween
// (straight lines or a Catmull-Rom curve through the waypoints), walked at an even speed by
// measured length. DOTween is not available here.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        public PathType type;
        public int subdivisionsXSegment;
        public Vector3[] wps;
        public float length;

        internal Vector3 start;
        readonly Vector3[] given;
        Vector3[] samples;
        float[] sampleDistances;

        public Path(PathType type, Vector3[] waypoints, int subdivisionsXSegment, Color? gizmoColor = null)
        {
            this.type = type;
            this.subdivisionsXSegment = subdivisionsXSegment < 1 ? 1 : subdivisionsXSegment;
            given = waypoints == null ? new Vector3[0] : (Vector3[])waypoints.Clone();
            wps = given;
        }

        /// <summary>Puts the start in front of the waypoints (made absolute when relative) and measures the path.</summary>
        internal void Build(Vector3 startPoint, bool relative)
        {
            start = startPoint;
            List<Vector3> points = new List<Vector3> { startPoint };
            foreach (Vector3 p in given) points.Add(relative ? startPoint + p : p);
            wps = points.ToArray();
            List<Vector3> s = new List<Vector3>();
            // CubicBezier takes the straight-line branch, just like Linear. DOTween curves such a
            // path using the control points among its waypoints.
            if (type == PathType.CatmullRom && wps.Length > 2)
            {
                int steps = subdivisionsXSegment * 4;
                for (int i = 0; i < wps.Length - 1; i++)
                {
                    Vector3 p0 = wps[i == 0 ? 0 : i - 1];
                    Vector3 p1 = wps[i];
                    Vector3 p2 = wps[i + 1];
                    Vector3 p3 = wps[i + 2 < wps.Length ? i + 2 : wps.Length - 1];
                    for (int k = 0; k < steps; k++) s.Add(CatmullRom(p0, p1, p2, p3, k / (float)steps));
                }
                s.Add(wps[wps.Length - 1]);
            }
            else
            {
                s.AddRange(wps);
            }
            samples = s.ToArray();
            sampleDistances = new float[samples.Length];
            length = 0f;
            for (int i = 1; i < samples.Length; i++)
            {
                length += Vector3.Distance(samples[i - 1], samples[i]);
                sampleDistances[i] = length;
            }
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * ((2f * p1) + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (-p0 + 3f * p1 - 3f * p2 + p3) * t3);
        }

        internal Vector3 PointAt(float ratio)
        {
            if (samples == null || samples.Length == 0) return start;
            if (samples.Length == 1 || length <= 0f) return samples[samples.Length - 1];
            float d = Mathf.Clamp01(ratio) * length;
            for (int i = 1; i < samples.Length; i++)
            {
                if (d <= sampleDistances[i])
                {
                    float seg = sampleDistances[i] - sampleDistances[i - 1];
                    float r = seg > 0f ? (d - sampleDistances[i - 1]) / seg : 1f;
                    return Vector3.Lerp(samples[i - 1], samples[i], r);
                }
            }
            return samples[samples.Length - 1];
        }
    }
}
