/*
 * Produces QR code textures with ZXing in two ways: the four-argument Download encodes the given
 * text directly and returns the texture synchronously, while the two-argument one fetches the URL
 * with WWW on a coroutine and encodes the response body at 255 by 255. Both paths fill an RGBA32
 * texture with Encode's pixels and call Apply before handing it to the callback.
 */
using ETHotfix;
using System;
using System.Collections;
using UnityEngine;
using ZXing;

namespace prize.qr
{
    public class QRCreater : Singleton<QRCreater>
    {
        public void Download(string url, Action<Texture2D> response)
        {
            SingletonMono<ETHotfix.DoCoroutine>.Instance.DoStartCoroutine(DownloadCo(url, 255, 255, response));
        }

        public void Download(string url, int w, int h, Action<Texture2D> response)
        {
            Texture2D encoded = new Texture2D(w, h, TextureFormat.RGBA32, false, false);
            var color32 = QRCreater.Encode(url, encoded.width, encoded.height);
            encoded.SetPixels32(color32);
            encoded.Apply();
            if (response != null)
            {
                response(encoded);
            }
        }

        IEnumerator DownloadCo(string url, int width, int height, Action<Texture2D> response)
        {
            Debug.Log("request:" + url);
            WWW www = new WWW(url);
            yield return www;
            // On a request error only a log line is written and response is never called, so
            // callers get no texture.
            if (www.error != null)
            {
                Debug.Log("response 出错, error:" + www.error);
            }
            else
            {
                Texture2D encoded = new Texture2D(width, height, TextureFormat.RGBA32, false, false);
                var color32 = QRCreater.Encode(www.text, encoded.width, encoded.height);
                encoded.SetPixels32(color32);
                encoded.Apply();
                if (response != null)
                {
                    response(encoded);
                }
            }
        }

        /// <summary>
        /// Passes the texture's width and height as the QR options, so the encoded image is
        /// rendered at the texture's size.
        /// </summary>
        private static Color32[] Encode(string textForEncoding, int width, int height)
        {
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new ZXing.QrCode.QrCodeEncodingOptions
                {
                    Height = height,
                    Width = width,
                }
            };
            return writer.Write(textForEncoding);
        }
    }
}
