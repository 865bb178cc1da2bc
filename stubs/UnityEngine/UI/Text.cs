// Stand-in for Unity's UnityEngine.UI.Text (with FontStyle, TextAnchor, wrap and overflow modes):
// the string and the font settings are held as state; the preferred size is estimated from the
// character count and font size since no font is rasterised. Nothing is drawn. Unity is not
// available here.
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1
    }

    public enum VerticalWrapMode
    {
        Truncate = 0,
        Overflow = 1
    }
}

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField]
        protected string m_Text = string.Empty;

        Font m_Font;
        int m_FontSize = 14;
        FontStyle m_FontStyle = FontStyle.Normal;
        bool m_BestFit;
        int m_MinSize = 10;
        int m_MaxSize = 40;
        TextAnchor m_Alignment = TextAnchor.UpperLeft;
        bool m_AlignByGeometry;
        bool m_RichText = true;
        HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
        float m_LineSpacing = 1f;

        protected Text()
        {
            useLegacyMeshGeneration = false;
        }

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text)) return;
                    m_Text = "";
                    SetVerticesDirty();
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        public Font font
        {
            get { return m_Font; }
            set
            {
                if (ReferenceEquals(m_Font, value)) return;
                m_Font = value;
                SetAllDirty();
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { if (m_FontSize != value) { m_FontSize = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { if (m_FontStyle != value) { m_FontStyle = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public bool resizeTextForBestFit
        {
            get { return m_BestFit; }
            set { if (m_BestFit != value) { m_BestFit = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public int resizeTextMinSize
        {
            get { return m_MinSize; }
            set { if (m_MinSize != value) { m_MinSize = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public int resizeTextMaxSize
        {
            get { return m_MaxSize; }
            set { if (m_MaxSize != value) { m_MaxSize = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { if (m_Alignment != value) { m_Alignment = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public bool alignByGeometry
        {
            get { return m_AlignByGeometry; }
            set { if (m_AlignByGeometry != value) { m_AlignByGeometry = value; SetVerticesDirty(); } }
        }

        public bool supportRichText
        {
            get { return m_RichText; }
            set { if (m_RichText != value) { m_RichText = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set { if (m_HorizontalOverflow != value) { m_HorizontalOverflow = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public VerticalWrapMode verticalOverflow
        {
            get { return m_VerticalOverflow; }
            set { if (m_VerticalOverflow != value) { m_VerticalOverflow = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set { if (m_LineSpacing != value) { m_LineSpacing = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public float pixelsPerUnit
        {
            get
            {
                Canvas c = canvas;
                // Always the canvas scale factor; Unity instead returns a font-size ratio when a
                // non-dynamic font is set.
                return c == null ? 1f : c.scaleFactor;
            }
        }

        public override Texture mainTexture
        {
            // Always the white texture; Unity's Text returns the font material's texture when a
            // font is set.
            get { return s_WhiteTexture2D; }
        }

        // 去掉富文本标签后的文字（估算宽度用）
        string PlainText
        {
            get
            {
                string s = m_Text ?? "";
                if (!m_RichText || s.IndexOf('<') < 0) return s;
                return System.Text.RegularExpressions.Regex.Replace(s, "<[^>]*>", "");
            }
        }

        // 没有字体栅格化：每个字按 fontSize 宽（ASCII 半宽），按行计高
        float LineWidth(string line)
        {
            float w = 0f;
            foreach (char ch in line) w += ch < 128 ? m_FontSize * 0.5f : m_FontSize;
            return w;
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0f; } }

        public virtual float preferredWidth
        {
            get
            {
                float max = 0f;
                // An estimate that ignores best fit, font and style: "Hi" plus one non-ASCII
                // character at size 14 gives 7 + 7 + 14 = 28, where Unity measures the real
                // glyphs.
                foreach (string line in PlainText.Split('\n')) max = Mathf.Max(max, LineWidth(line));
                return max;
            }
        }

        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }

        public virtual float preferredHeight
        {
            get
            {
                string s = PlainText;
                int lines = s.Length == 0 ? 0 : s.Split('\n').Length;
                if (m_HorizontalOverflow == HorizontalWrapMode.Wrap && rectTransform != null && rectTransform.rect.width > 0f)
                {
                    lines = 0;
                    // Each line takes ceil(width / rect width) rows, at least one: at size 14 a
                    // 100-wide line in a 60-wide rect takes 2, so the height is 28 with
                    // lineSpacing 1; Unity lays the text out with the font instead.
                    foreach (string line in s.Split('\n')) lines += Mathf.Max(1, Mathf.CeilToInt(LineWidth(line) / rectTransform.rect.width));
                }
                return lines * m_FontSize * m_LineSpacing;
            }
        }

        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }

        public override void SetNativeSize()
        {
        }
    }
}
