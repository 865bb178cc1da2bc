/*
 * Evaluates a curve over the control points in realPositions at a progress value. In the editor it
 * draws the curve as 100 red segments, with a sphere at each control point, all offset by the
 * object's position. GetPositionOnTotalLine writes the progress and a copy of the points into
 * shared fields that DoLine and BzLerp read, so it must run before them.
 */
using System.Collections.Generic;
using UnityEngine;

public class bzBrokeanLine : MonoBehaviour
{
    public List<Vector3> realPositions;
    private Vector3[] tempPositions;
    private float tempProgress;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Each segment evaluates both of its ends, so every redraw computes the curve about 200
        // times.
        for (var i = 0f; i < 1f; i += 0.01f)
            Gizmos.DrawLine(transform.position + GetPositionOnTotalLine(i),
                transform.position + GetPositionOnTotalLine(i + 0.01f));
        for (var i = 0; i < realPositions.Count; i++)
            Gizmos.DrawSphere(realPositions[i] + transform.position, 0.2f);
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public Vector3 GetPositionOnTotalLine(float progress)
    {
        tempProgress = progress;
        tempPositions = realPositions.ToArray();
        return DoLine();
    }

    /// <summary>
    /// Each pass blends groups of four points starting at every fourth index through three levels
    /// of interpolation. It stores each result at its group's start index and recurses on the
    /// shorter array. Once three or fewer points remain, the first is returned, so at least one
    /// point is needed.
    /// </summary>
    public Vector3 DoLine()
    {
        var times = tempPositions.Length - 3;
        if (times > 0)
        {
            var temp = new Vector3[times];
            for (var i = 0; i < tempPositions.Length - 3; i += 4)
            {
                var t11 = BzLerp(tempPositions[i], tempPositions[i + 1]);
                var t22 = BzLerp(tempPositions[i + 1], tempPositions[i + 2]);
                var t12 = BzLerp(t11, t22);

                var t31 = BzLerp(tempPositions[i + 2], tempPositions[i + 3]);
                var t32 = BzLerp(t22, t31);

                var t13 = BzLerp(t12, t32);
                temp[i] = t13;
            }

            tempPositions = temp;
            return DoLine();
        }

        return tempPositions[0];
    }

    public Vector3 BzLerp(Vector3 a, Vector3 b)
    {
        return Vector3.Lerp(a, b, tempProgress);
    }
}
