/*
 * Evaluates the Bezier curve whose degree is one less than the number of points in realPositions,
 * using repeated linear interpolation. It also draws that curve in the editor as red segments with
 * spheres at the control points, offset by the object's position. GetPositionOnTotalLine sets the
 * shared progress and working array before DoLine reads them.
 */
using System.Collections.Generic;
using UnityEngine;

public class bzline1 : MonoBehaviour
{
    public List<Vector3> realPositions;
    private Vector3[] tempPositions;
    private float tempProgress;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Vector3.Lerp clamps its parameter to 0..1, so the last sample, a step past 1, evaluates
        // as progress 1.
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
    /// Each pass replaces n points with n-1 blends of neighbours until one remains, so at least one
    /// point is needed. Example at progress 0.5: (0,0), (1,0), (1,1) become (0.5,0) and (1,0.5),
    /// then (0.75,0.25).
    /// </summary>
    public Vector3 DoLine()
    {
        var times = tempPositions.Length - 1;
        if (times != 0)
        {
            var temp = new Vector3[times];
            for (var i = 0; i < tempPositions.Length - 1; i++) temp[i] = BzLerp(tempPositions[i], tempPositions[i + 1]);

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
