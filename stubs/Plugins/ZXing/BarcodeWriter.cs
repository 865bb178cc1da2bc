// Bridge for ZXing.Net's Unity build (BarcodeWriter whose Write(string) gives Color32[]): the real
// ZXing.Net package (netstandard/net build) has only the generic BarcodeWriter<T>, so this class
// hands the encoding to it and only turns the real BitMatrix into Unity Color32 pixels.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    /// <summary>
    /// BarcodeWriter of the Unity build: Format and Options as on BarcodeWriter&lt;T&gt;;
    /// Write(string) encodes with the real ZXing writer and gives width*height Color32 pixels.
    /// </summary>
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter()
        {
            Renderer = new Color32Renderer();
        }
    }
}

namespace ZXing.Rendering
{
    /// <summary>
    /// Turns a BitMatrix into Color32 pixels in Unity's texture order (row 0 is the bottom row), so
    /// Texture2D.SetPixels32 shows the code upright. Set modules are Foreground, the rest Background.
    /// </summary>
    public class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        public Color32 Foreground { get; set; }
        public Color32 Background { get; set; }

        public Color32Renderer()
        {
            Foreground = new Color32(0, 0, 0, 255);
            Background = new Color32(255, 255, 255, 255);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            int width = matrix.Width;
            int height = matrix.Height;
            Color32[] result = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                // BitMatrix row 0 is the top; Unity's pixel row 0 is the bottom.
                int row = (height - 1 - y) * width;
                for (int x = 0; x < width; x++)
                {
                    result[row + x] = matrix[x, y] ? Foreground : Background;
                }
            }
            return result;
        }
    }
}
