/*
 * Evaluates a curve over realPositions by blending each window of four consecutive points with a
 * cubic interpolation step at the stored progress. It draws the curve in the editor as red
 * segments with spheres at the control points, offset by the object's position.
 * GetPositionOnTotalLine must set the shared progress and working copy before DoLine reads them.
 */
using System.Collections.Generic;
using UnityEngine;

public class bzline3 : MonoBehaviour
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
    /// Each pass turns n points into n-3 and stops once three or fewer remain, returning the first;
    /// four points therefore yield a single cubic Bezier point.
    /// </summary>
    public Vector3 DoLine()
    {
        var times = tempPositions.Length - 3;
        if (times > 0)
        {
            var temp = new Vector3[times];
            for (var i = 0; i < tempPositions.Length - 3; i++)
            {
                var t11 = BzLerp(tempPositions[i], tempPositions[i + 1]);
                var t22 = BzLerp(tempPositions[i + 1], tempPositions[i + 2]);
                var t12 = BzLerp(t11, t22);

                var t31 = BzLerp(tempPositions[i + 2], tempPositions[i + 3]);
                var t32 = BzLerp(t22, t31);

                // Example at progress 0.5 with (0,0), (0,1), (1,1), (1,0): t12 is (0.25,0.75), t32
                // is (0.75,0.75), and t13 is (0.5,0.75).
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
