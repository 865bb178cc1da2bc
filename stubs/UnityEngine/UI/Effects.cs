// Stand-in for Unity's UnityEngine.UI.BaseMeshEffect, Shadow, Outline and PositionAsUV1: effect
// settings as state; ModifyMesh adds the offset copies to the vertex list. Nothing is drawn.
// Unity is not available here.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        Graphic m_Graphic;

        protected BaseMeshEffect()
        {
        }

        protected Graphic graphic
        {
            get
            {
                if (m_Graphic == null) m_Graphic = GetComponent<Graphic>();
                return m_Graphic;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null) graphic.SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            if (graphic != null) graphic.SetVerticesDirty();
            base.OnDisable();
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField]
        Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField]
        Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField]
        bool m_UseGraphicAlpha = true;

        protected Shadow()
        {
        }

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; if (graphic != null) graphic.SetVerticesDirty(); }
        }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                const float kMax = 600f;
                value.x = Mathf.Clamp(value.x, -kMax, kMax);
                value.y = Mathf.Clamp(value.y, -kMax, kMax);
                // Unity's Shadow returns at this point without calling SetVerticesDirty when the
                // clamped value equals the current distance; this stub always stores the value and
                // marks the vertices dirty.
                m_EffectDistance = value;
                if (graphic != null) graphic.SetVerticesDirty();
            }
        }

        public bool useGraphicAlpha
        {
            get { return m_UseGraphicAlpha; }
            set { m_UseGraphicAlpha = value; if (graphic != null) graphic.SetVerticesDirty(); }
        }

        // 把 [start, end) 的顶点复制一份追加到末尾，原位置的那份移动并改色成阴影（阴影排在前面，先画）
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                UIVertex original = verts[i];
                verts.Add(original);
                UIVertex shadow = original;
                shadow.position = original.position + new Vector3(x, y, 0f);
                Color32 c = color;
                if (m_UseGraphicAlpha) c.a = (byte)(c.a * original.color.a / 255);
                shadow.color = c;
                verts[i] = shadow;
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            ApplyShadow(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }

    public class Outline : Shadow
    {
        protected Outline()
        {
        }

        // 四个斜角方向各一层阴影
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            Vector2 d = effectDistance;
            Vector2[] offsets = { new Vector2(d.x, d.y), new Vector2(d.x, -d.y), new Vector2(-d.x, d.y), new Vector2(-d.x, -d.y) };
            int start = 0;
            foreach (Vector2 o in offsets)
            {
                int end = verts.Count;
                ApplyShadow(verts, effectColor, start, end, o.x, o.y);
                start = end;
            }
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }

    public class PositionAsUV1 : BaseMeshEffect
    {
        protected PositionAsUV1()
        {
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            UIVertex vert = new UIVertex();
            for (int i = 0; i < vh.currentVertCount; i++)
            {
                vh.PopulateUIVertex(ref vert, i);
                vert.uv1 = new Vector4(vert.position.x, vert.position.y, 0f, 0f);
                vh.SetUIVertex(vert, i);
            }
        }
    }
}
