/*
 * Evaluates a curve over realPositions by blending three consecutive points at a time with
 * quadratic interpolation at the stored progress. It draws the result in the editor as a red
 * polyline with spheres at the control points, offset by the object's position. The shared
 * progress and working copy must be set by GetPositionOnTotalLine before DoLine runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class bzline2 : MonoBehaviour
{
    public List<Vector3> realPositions;
    private Vector3[] tempPositions;
    private float tempProgress;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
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
    /// Each pass turns n points into n-2 and stops once two or fewer remain, returning the first.
    /// Three points give one quadratic Bezier point: (0,0), (1,0), (1,1) at 0.5 give (0.75,0.25).
    /// </summary>
    public Vector3 DoLine()
    {
        var times = tempPositions.Length - 2;
        if (times > 0)
        {
            var temp = new Vector3[times];
            for (var i = 0; i < tempPositions.Length - 2; i++)
                temp[i] = BzLerp(BzLerp(tempPositions[i], tempPositions[i + 1]),
                    BzLerp(tempPositions[i + 1], tempPositions[i + 2]));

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
