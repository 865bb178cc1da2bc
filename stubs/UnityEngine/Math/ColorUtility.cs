// Stand-in for Unity's UnityEngine.ColorUtility: plain C# with real arithmetic; Unity is not available here.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            Color32 c32;
            bool ok = DoTryParseHtmlColor(htmlString, out c32);
            color = c32;
            return ok;
        }

        internal static bool DoTryParseHtmlColor(string htmlString, out Color32 color)
        {
            color = new Color32(0, 0, 0, 255);
            if (string.IsNullOrEmpty(htmlString)) return false;
            string s = htmlString.Trim();
            if (s.StartsWith("#"))
            {
                string hex = s.Substring(1);
                for (int i = 0; i < hex.Length; i++)
                    if (!Uri.IsHexDigit(hex[i])) return false;
                switch (hex.Length)
                {
                    case 3:
                    case 4:
                    {
                        byte r = Nibble(hex[0]), g = Nibble(hex[1]), b = Nibble(hex[2]);
                        byte a = hex.Length == 4 ? Nibble(hex[3]) : (byte)15;
                        color = new Color32((byte)(r * 17), (byte)(g * 17), (byte)(b * 17), (byte)(a * 17));
                        return true;
                    }
                    case 6:
                    case 8:
                    {
                        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                        byte a = hex.Length == 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture) : (byte)255;
                        color = new Color32(r, g, b, a);
                        return true;
                    }
                    default:
                        return false;
                }
            }
            switch (s.ToLowerInvariant())
            {
                case "red": color = new Color32(255, 0, 0, 255); return true;
                case "cyan": color = new Color32(0, 255, 255, 255); return true;
                case "blue": color = new Color32(0, 0, 255, 255); return true;
                case "darkblue": color = new Color32(0, 0, 160, 255); return true;
                case "lightblue": color = new Color32(173, 216, 230, 255); return true;
                case "purple": color = new Color32(128, 0, 128, 255); return true;
                case "yellow": color = new Color32(255, 255, 0, 255); return true;
                case "lime": color = new Color32(0, 255, 0, 255); return true;
                case "fuchsia": color = new Color32(255, 0, 255, 255); return true;
                case "white": color = new Color32(255, 255, 255, 255); return true;
                case "silver": color = new Color32(192, 192, 192, 255); return true;
                case "grey": color = new Color32(128, 128, 128, 255); return true;
                case "gray": color = new Color32(128, 128, 128, 255); return true;
                case "black": color = new Color32(0, 0, 0, 255); return true;
                case "orange": color = new Color32(255, 165, 0, 255); return true;
                case "brown": color = new Color32(165, 42, 42, 255); return true;
                case "maroon": color = new Color32(128, 0, 0, 255); return true;
                case "green": color = new Color32(0, 128, 0, 255); return true;
                case "olive": color = new Color32(128, 128, 0, 255); return true;
                case "navy": color = new Color32(0, 0, 128, 255); return true;
                case "teal": color = new Color32(0, 128, 128, 255); return true;
                case "aqua": color = new Color32(0, 255, 255, 255); return true;
                case "magenta": color = new Color32(255, 0, 255, 255); return true;
                default: return false;
            }
        }

        private static byte Nibble(char c)
        {
            return byte.Parse(c.ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        public static string ToHtmlStringRGB(Color color)
        {
            Color32 col32 = color;
            return string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}", col32.r, col32.g, col32.b);
        }

        public static string ToHtmlStringRGBA(Color color)
        {
            Color32 col32 = color;
            return string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}{3:X2}", col32.r, col32.g, col32.b, col32.a);
        }
    }
}
