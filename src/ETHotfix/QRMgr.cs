/*
 * Fetches a QR code URL from the server, renders it into a RawImage, and calls fail once
 * qrExpireSeconds have passed; it also posts a learning summary to the user's WeChat. A counter,
 * requestId, tags each QR request. The web callback and the expiry coroutine act only if their
 * captured id still matches, so a newer QrDownLoad or a CancelQr quietly discards older results.
 */
using System;
using System.Collections;
using prize.qr;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// 微信二维码：向服务器要关注公众号的二维码地址，生成二维码图片显示出来；
    /// 二维码有效期过后回调失效。绑定了微信的用户可以把学习报告发到微信
    /// </summary>
    public class QRMgr : SingletonMono<QRMgr>
    {
        /// <summary>
        /// 二维码有效时长（秒）
        /// </summary>
        public float qrExpireSeconds = 600f;
        /// <summary>
        /// Used for both the width and the height requested from QRCreater, giving a square image.
        /// </summary>
        public int qrSize = 255;

        private int requestId;

        /// <summary>
        /// 生成二维码显示到 qrImage：成功回调 success，请求失败或二维码过期回调 fail
        /// </summary>
        public void QrDownLoad(RawImage qrImage, Action success, Action fail)
        {
            // For example, calls A and B take ids 1 and 2; when A's response arrives, requestId is
            // 2, so A's result is dropped.
            int id = ++requestId;
            WebMgr.Instance.WechatQRCode(new WechatRequest
            {
                userId = ID.usrId,
                sceneId = 0,
                channel = AppConfig.channel
            }, response =>
            {
                //已有更新的请求，这个结果作废
                if (id != requestId)
                {
                    return;
                }
                // A null response, a nonzero code or an empty url each count as failure: fail is
                // called once and no expiry timer starts.
                if (response == null || response.code != 0 || string.IsNullOrEmpty(response.url))
                {
                    Debug.Log("QRMgr-获取二维码失败");
                    if (fail != null)
                    {
                        fail();
                    }
                    return;
                }
                Singleton<QRCreater>.Instance.Download(response.url, qrSize, qrSize, texture =>
                {
                    if (qrImage != null)
                    {
                        qrImage.texture = texture;
                    }
                    if (success != null)
                    {
                        success();
                    }
                    // The timer starts only after the texture is applied, so the 600-second
                    // default counts from that moment.
                    StartCoroutine(ExpireCrt(id, fail));
                });
            });
        }

        private IEnumerator ExpireCrt(int id, Action fail)
        {
            yield return new WaitForSeconds(qrExpireSeconds);
            if (id == requestId && fail != null)
            {
                fail();
            }
        }

        /// <summary>
        /// 作废正在显示的二维码，不再回调失效
        /// </summary>
        public void CancelQr()
        {
            requestId++;
            // StopAllCoroutines ends every coroutine on this component, not only expiry timers;
            // the increment alone already voids pending web responses.
            StopAllCoroutines();
        }

        /// <summary>
        /// 把学习报告（用时、题数、正确率、排名）发到用户绑定的微信
        /// </summary>
        public static void SendReport()
        {
            Info player = SingletonMono<DataMgr>.Instance.Player;
            int usedTime = 0;
            int currectCount = 0;
            float rate = 0f;
            ScoreDataMgr scoreDataMgr = SingletonMono<ScoreDataMgr>.Instance;
            if (scoreDataMgr != null)
            {
                // Time and correct counts are summed over units 1 through 36; if ScoreDataMgr is
                // missing, all three values stay 0, and a missing rank entry sends 0.
                for (int unit = 1; unit <= 36; unit++)
                {
                    usedTime += scoreDataMgr.LearnTime(unit);
                    currectCount += scoreDataMgr.GetCurrectCountUnit(unit);
                }
                rate = scoreDataMgr.currectRate(0);
            }
            int rankings = 0;
            if (Singleton<RankPlayerMgr>.Instance.myRank != null)
            {
                rankings = (int)Singleton<RankPlayerMgr>.Instance.myRank.countryNum;
            }
            // Accuracy is sent as a whole percentage: a rate of 0.876 becomes RoundToInt(87.6) =
            // 88.
            WebMgr.WechatSendReport(new WeChatSendRequest
            {
                openId = player.wxId,
                userId = ID.usrId,
                name = player.Nickame,
                usedTime = usedTime.ToString(),
                content = currectCount.ToString(),
                accuracy = Mathf.RoundToInt(rate * 100).ToString(),
                rankings = rankings.ToString()
            }, response =>
            {
                Debug.Log("QRMgr-SendReport:" + (response == null ? -1 : response.code));
            });
        }
    }
}
