// Stand-in for small Unity services the code touches (Cursor, Network.player, Handheld,
// ImageConversion, QualitySettings): plain state; the local IP address comes from the machine's
// network interfaces and EncodeToPNG writes a real PNG of the texture's pixels. Unity is not
// available here.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine
{
    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }

        /// <summary>
        /// Does nothing; in Unity this changes the cursor image.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }

    public struct NetworkPlayer
    {
        internal string address;

        public string ipAddress
        {
            get { return address ?? "127.0.0.1"; }
        }

        public int port
        {
            get { return 0; }
        }

        public override string ToString()
        {
            return ipAddress;
        }
    }

    public static class Network
    {
        /// <summary>This machine, with the first IPv4 address of an interface that is up (127.0.0.1 when there is none).</summary>
        public static NetworkPlayer player
        {
            get
            {
                string found = null;
                try
                {
                    foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if (ni.OperationalStatus != OperationalStatus.Up || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                        foreach (UnicastIPAddressInformation a in ni.GetIPProperties().UnicastAddresses)
                        {
                            if (a.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                found = a.Address.ToString();
                                break;
                            }
                        }
                        if (found != null) break;
                    }
                }
                catch (Exception)
                {
                    found = null;
                }
                return new NetworkPlayer { address = found ?? IPAddress.Loopback.ToString() };
            }
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
        }

        public static bool PlayFullScreenMovie(string path)
        {
            return false;
        }

        public static void StartActivityIndicator()
        {
        }

        public static void StopActivityIndicator()
        {
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static int pixelLightCount { get; set; } = 4;
        public static int masterTextureLimit { get; set; }
        public static float lodBias { get; set; } = 1f;
        /// <summary>
        /// A fixed list; Unity returns the quality levels set in the project.
        /// </summary>
        public static string[] names { get { return new[] { "Low", "Medium", "High" }; } }

        static int level = 2;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
    }

    public static class ImageConversion
    {
        /// <summary>Writes the texture's pixels as an 8-bit RGBA PNG.</summary>
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int w = tex.width, h = tex.height;
            Color32[] px = tex.GetPixels32();
            byte[] raw = new byte[(w * 4 + 1) * h];
            int k = 0;
            for (int y = h - 1; y >= 0; y--)
            {
                raw[k++] = 0;
                for (int x = 0; x < w; x++)
                {
                    Color32 c = px[y * w + x];
                    raw[k++] = c.r;
                    raw[k++] = c.g;
                    raw[k++] = c.b;
                    raw[k++] = c.a;
                }
            }
            MemoryStream ms = new MemoryStream();
            ms.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] ihdr = new byte[13];
            PutInt(ihdr, 0, w);
            PutInt(ihdr, 4, h);
            ihdr[8] = 8;
            ihdr[9] = 6;
            Chunk(ms, "IHDR", ihdr);
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(raw, 0, raw.Length);
            Chunk(ms, "IDAT", z.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        /// <summary>Sizes the texture from the image header; the pixels are not decoded.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            return LoadImage(tex, data, false);
        }

        /// <summary>
        /// markNonReadable is ignored; in Unity, true makes the texture's pixels unreadable from
        /// scripts after loading.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            int w, h;
            if (!Networking.ImageHeader.TryReadSize(data, out w, out h)) return false;
            tex.Resize(w, h);
            return true;
        }

        static void PutInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            PutInt(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            PutInt(crc, 0, (int)Crc(body));
            s.Write(crc, 0, 4);
        }

        static uint Crc(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }
    }
}
