/*
 * Builds a UI mesh as a strip of quads that follows the BezierSpline on the same GameObject.
 * OnPopulateMesh samples the spline in steps of 0.002 of its parameter, and scales and offsets
 * each point into UI space. Each pair of consecutive samples becomes one quad, pushed out to one
 * side by width. beginDraw and endDraw receive this GameObject just before and just after each
 * rebuild.
 */
using BezierSolution;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DrawMesh : Graphic
{
    private BezierSpline bezierSpline;
    public Action<GameObject> beginDraw;
    public Action<GameObject> endDraw;

    public float scale = 100;
    public Vector3 offset = new Vector3( 0, 0 );
    public float width = 10;

    /// <summary>
    /// Maps p linearly from the range fromX..fromY onto toX..toY, for example remap(0, 10, 0, 100,
    /// 5) gives 50; equal fromX and fromY divide by zero and give infinity or NaN.
    /// </summary>
    public float remap( float fromX, float fromY, float toX, float toY,float p )
    {
        return (p - fromX) / (fromY - fromX) * (toY - toX) + toX;
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        // Fires before the old vertices are cleared, so a listener sees the object while the
        // previous mesh is still in place.
        if(this.beginDraw != null)
        {
            this.beginDraw(this.gameObject);
        }

        base.OnPopulateMesh(vh);
        vh.Clear();

        // Looked up on every rebuild; without a BezierSpline on this object the GetPoint call
        // below throws.
        this.bezierSpline = this.GetComponent<BezierSpline>();
        Vector2 layDir = Vector2.zero;
        float newW = 50;
        newW = 0;

        Vector3 data1 = this.bezierSpline.GetPoint(0) * this.scale + this.offset;
        float x1 = data1.x;
        float y1 = data1.y;

        // The condition i < 1 means GetPoint(1) itself is never called; at about 500 steps, each
        // quad spans one 0.002 slice of the parameter.
        for (float i = 0.002f; i < 1; i += 0.002f)
        {
            newW += 0.1f;
            UIVertex[] quad = new UIVertex[4];
            Vector3 data2 = this.bezierSpline.GetPoint(i) * this.scale + this.offset;
            float x2 = data2.x;
            float y2 = data2.y;

            Vector2 normalDir = new Vector2(x2 - x1, y2 - y1);
            // If two samples coincide, normalized gives a zero vector and that quad collapses to
            // the spline points.
            normalDir = new Vector2(normalDir.x, normalDir.y).normalized;
            Vector2 normal = new Vector2(normalDir.x, normalDir.y);
            float ax = normal.x;
            float ay = normal.y;

            // A 2D rotation whose first column is the segment direction (ax, ay) and whose second
            // is its left perpendicular (-ay, ax), so (a, b, 0) maps to a·direction +
            // b·perpendicular; for direction (1, 0) and width 10, (0.2, 1, 0) becomes (2, 10).
            Matrix4x4 rotate = new Matrix4x4();
            rotate[0, 0] = ax;
            rotate[0, 1] = -ay;
            rotate[0, 2] = 0;
            rotate[0, 3] = 0;
            rotate[1, 0] = ay;
            rotate[1, 1] = ax;
            rotate[1, 2] = 0;
            rotate[1, 3] = 0;
            rotate[2, 0] = 0;
            rotate[2, 1] = 0;
            rotate[2, 2] = 1;
            rotate[2, 3] = 0;
            rotate[3, 0] = 0;
            rotate[3, 1] = 0;
            rotate[3, 2] = 0;
            rotate[3, 3] = 1;

            Vector2 zS = new Vector2(x1, y1);
            Vector2 zE = new Vector2(x2, y2);

            // The outer edge sits width along the perpendicular, leaning 0.2·width forward at the
            // end point and 0.2·width backward at the start point.
            Vector4 rotateTop = rotate * new Vector3(0.2f, 1, 0) * this.width;
            Vector2 z2 = zE + new Vector2(rotateTop.x, rotateTop.y);
            Vector4 rotateDown = rotate * new Vector3(-0.2f, 1, 0) * this.width;
            Vector2 z1 = zS + new Vector2(rotateDown.x, rotateDown.y);

            // v is 0 on the spline side and 1 on the offset side.
            quad[0].position = zS;
            quad[0].uv0 = new Vector2(i - 0.002f, 0);
            quad[0].color = Color.white;
            quad[1].position = z1;
            quad[1].uv0 = new Vector2(i, 1);
            quad[1].color = Color.white;
            quad[2].position = z2;
            quad[2].uv0 = new Vector2(i - 0.002f, 1);
            quad[2].color = Color.white;
            quad[3].position = zE;
            quad[3].uv0 = new Vector2(i, 0);
            quad[3].color = Color.white;
            vh.AddUIVertexQuad(quad);

            // The end of this segment becomes the start of the next, so neighbouring quads share
            // their spline-side points.
            x1 = x2;
            y1 = y2;
        }

        if (this.endDraw != null)
        {
            this.endDraw(this.gameObject);
        }
    }
}
