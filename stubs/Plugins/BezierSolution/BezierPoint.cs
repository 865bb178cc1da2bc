// Stand-in for the BezierSolution plug-in's BezierPoint: a point of a BezierSpline with its two
// control points, kept relative to the point's own transform; the plug-in is not available here.
using UnityEngine;

namespace BezierSolution
{
    /// <summary>
    /// One point of a spline. The control points are stored in the point's local space (default: on
    /// the point itself, giving straight segments) and read or written in world space.
    /// </summary>
    public class BezierPoint : MonoBehaviour
    {
        [SerializeField]
        private Vector3 m_precedingControlPointLocalPosition;
        [SerializeField]
        private Vector3 m_followingControlPointLocalPosition;

        public Vector3 precedingControlPointLocalPosition
        {
            get { return m_precedingControlPointLocalPosition; }
            set { m_precedingControlPointLocalPosition = value; }
        }

        public Vector3 followingControlPointLocalPosition
        {
            get { return m_followingControlPointLocalPosition; }
            set { m_followingControlPointLocalPosition = value; }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Vector3 precedingControlPointPosition
        {
            get { return transform.TransformPoint(m_precedingControlPointLocalPosition); }
            set { m_precedingControlPointLocalPosition = transform.InverseTransformPoint(value); }
        }

        public Vector3 followingControlPointPosition
        {
            get { return transform.TransformPoint(m_followingControlPointLocalPosition); }
            set { m_followingControlPointLocalPosition = transform.InverseTransformPoint(value); }
        }
    }
}
