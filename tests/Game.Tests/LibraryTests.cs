/*
 * Two checks run against the real libraries. In the first, QRCreater renders a URL into a
 * 255-pixel-wide Texture2D, and ZXing reads that texture back and must decode the same text. In
 * the second, GlobalConfig must hold the values from the LitJson-read channel config once the game
 * has started. The QR check copies the texture into a top-down RGBA byte array before decoding,
 * because the two libraries order pixel rows in opposite directions.
 */
using ETHotfix;
using prize.qr;
using UnityEngine;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Game.Tests
{
    /// <summary>
    /// The project's code that rests on the real libraries: QR codes through ZXing.Net
    /// (src/prize/qr/QRCreater.cs), configs read with LitJson.
    /// </summary>
    public class LibraryTests
    {
        [Fact]
        public void QrCodeOfTheTextureDecodesBackToTheUrl()
        {
            GameHost.NewScene();
            const string url = "http://127.0.0.1:18080/province-api/qrCode/follow?scene=42&user=A1B2";
            Texture2D texture = null;

            // The callback must have run before Download returns, because the texture is asserted
            // right after with no frames run in between.
            Singleton<QRCreater>.Instance.Download(url, 255, 255, t => texture = t);

            Assert.NotNull(texture);
            Assert.Equal(255, texture.width);
            Color32[] pixels = texture.GetPixels32();
            // Unity's pixel row 0 is the bottom row; ZXing reads the top row first.
            byte[] rgba = new byte[pixels.Length * 4];
            for (int y = 0; y < texture.height; y++)
            {
                for (int x = 0; x < texture.width; x++)
                {
                    // This reads the source row mirrored vertically. With a height of 255, output
                    // row 0 takes Unity row 254, and output row 254 takes Unity row 0.
                    Color32 c = pixels[(texture.height - 1 - y) * texture.width + x];
                    // The byte offset is four bytes per pixel in row-major order. For example,
                    // x=2, y=1 and width 255 give (255+2)*4 = 1028.
                    int i = (y * texture.width + x) * 4;
                    rgba[i] = c.r;
                    rgba[i + 1] = c.g;
                    rgba[i + 2] = c.b;
                    rgba[i + 3] = c.a;
                }
            }
            var reader = new BarcodeReaderGeneric { Options = new DecodingOptions { PossibleFormats = new[] { BarcodeFormat.QR_CODE } } };
            // RGBA32 matches the r, g, b, a byte order written in the loop above.
            Result result = reader.Decode(new RGBLuminanceSource(rgba, texture.width, texture.height, RGBLuminanceSource.BitmapFormat.RGBA32));

            Assert.NotNull(result);
            Assert.Equal(url, result.Text);
        }

        [Fact]
        public void StartAppliesTheBuildChannelConfig()
        {
            GameHost.StartGame();
            // GlobalConfig.Instance is read only after StartGame, so it reflects the config that
            // start applied.
            GlobalConfig config = GlobalConfig.Instance;

            // Resources/Config/BuildChannelConfig.json, entry of the default channel evdabex.
            Assert.Equal(ChannelEnum.evdabex, config.channel);
            Assert.Equal(PayTypeEnum.OTT_PAY, config.payTypeEnum);
            Assert.True(config.resHotfix);
            Assert.True(config.gameNormal.isPaySDK);
        }
    }
}
