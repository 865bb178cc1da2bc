/*
 * An Image that draws as a parallelogram. It replaces the whole mesh with one quad over the
 * pixel-adjusted rect, shifting the top edge right by offset while the bottom edge stays put. UVs
 * span 0–1 and the vertices take the current color.
 */
using UnityEngine;//图片，文字
using UnityEngine.UI;//UI系统命名空间

namespace GamePrimaryT18L3
{
    public class ImageEx : Image
    {
        public float offset;

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            this.OnPopulateMeshEx(toFill);
        }

        protected void OnPopulateMeshEx(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();

            Vector4 v = new Vector4(r.x, r.y, r.x + r.width, r.y + r.height);

            Color32 color32 = this.color;
            vh.Clear();

            // The vertices go bottom-left, top-left, top-right, bottom-right. Example: a rect of
            // 0–100 by 0–50 with offset 10 puts the top edge at x 10–110.
            vh.AddVert(new Vector3(v.x, v.y), color32, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(v.x+ offset, v.w), color32, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(v.z+ offset, v.w), color32, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(v.z, v.y), color32, new Vector2(1f, 0f));

            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }
}
