/*
 * Simulates the opponent in a match. Init picks a random sex, loads answer-time bounds and an
 * accuracy percentage from the rival config matched to the player's brain score, and keeps a head
 * image. Play then rolls one round's answer time and whether the rival answers correctly.
 * RandomNick fills in the nickname asynchronously.
 */
using UnityEngine;
using DG.Tweening;
using static WebMgr;

namespace ETHotfix
{
    /// <summary>
    /// 对手
    /// </summary>
    public class PkRival : Singleton<PkRival>
    {

        /// <summary>
        /// 竞技者昵称
        /// </summary>
        public string nick;
        /// <summary>
        /// 竞技者性别
        /// </summary>
        public int sex; //0-男，1-女

        /// <summary>
        /// 竞技者头像
        /// </summary>
        public int headImgId;

        /// <summary>
        /// 题目计时开始值
        /// </summary>
        public float answerTimer;

        /// <summary>
        /// 计算回答问题时间
        /// </summary>
        public float answerTime; //对手回答问题的时间

        /// <summary>
        /// 计算是否正确
        /// </summary>
        public bool isCurrect;  //对手是否回答正确

        /// <summary>
        /// 计算回合数
        /// </summary>
        public int count; //对战计数

        /// <summary>
        /// 计算回答问题最小时间
        /// </summary>
        public int rivalTimeMin = 30;
        /// <summary>
        /// 计算回答问题最大时间
        /// </summary>
        public int rivalTimeMax = 60;

        /// <summary>
        /// 计算IQ范围
        /// </summary>
        public int rivalIQ = 60; //对手IQ取值区间，（0-rivalIQ）

        public PkRival() {
            Init();
        }

        public void Init()
        {
            // The integer Range excludes its maximum, so sex is 0 or 1.
            sex = UnityEngine.Random.Range(0, 2);  //随机性别

            answerTimer = 0f;       //计算时间值
            answerTime = 0f;        //总答题时间
            isCurrect = false;      //对手是否答对
            count = 1;              //回合数

            // The rival's time bounds and accuracy come from the config entry selected by the
            // player's current brain score.
            PKRivalConfig pKRivalConfig = BaseJsonRemote<PKRivalJson, PKRivalConfig>.Instance.GetRivalInfo(Singleton<PkDataMgr>.Instance.GetBrainScore());
            rivalTimeMin = pKRivalConfig.min;
            rivalTimeMax = pKRivalConfig.max;
            rivalIQ = pKRivalConfig.IQ;

            // A head is chosen only while the id is 0, so later Init calls keep the same head.
            if (headImgId == 0)
            {
                RandomHead();
            }
        }

        public void RandomHead()
        {
            int imageCount = BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.Count();
            // The integer Range excludes imageCount, so with 5 images the position is 1 to 4.
            int pos = Random.Range(1, imageCount);
            int id = BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadId(pos);
            headImgId = id;
        }
        /// <summary>
        /// 随机用户名
        /// </summary>
        public void RandomNick(System.Action callBack = null)
        {
            WebMgr.GetNick(new GetNickRequest { sex = sex },
                (GetNickResponse response) =>
                {
                    // On a non-zero code, a fallback name is chosen by sex; the callback runs in
                    // both cases.
                    if (response.code == 0)
                    {                        
                        nick = response.nickName;
                    }
                    else {
                        nick = (sex == 1) ? "小公主" : "小王子";
                    }
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
            );
        }
        /// <summary>
        /// 设置对手头像
        /// </summary>
        /// <returns></returns>
        public string GetHeadPrefabPath()
        {
            return BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadPrefabPathById(headImgId);
        }
        /// <summary>
        /// 设置对手名字
        /// </summary>
        /// <returns></returns>
        public string GetRivalName()
        {
            return nick;
        }

        /// <summary>
        /// 启动对手倒计时
        /// </summary>
        public void Play()
        {
            answerTimer = 0f;

            // In DeveloperPk access mode, GlobalConfig values replace the config bounds on every
            // Play.
            if (GameAccessTypeEnum.DeveloperPk.Equals(SingletonMono<GlobalConfig>.Instance.gameAccessEnum))
            {
                rivalTimeMin = SingletonMono<GlobalConfig>.Instance.developerPk.rivalTimeMin;
                rivalTimeMax = SingletonMono<GlobalConfig>.Instance.developerPk.rivalTimeMax;
                rivalIQ = SingletonMono<GlobalConfig>.Instance.developerPk.rivalIQ;
            }

            // Both bounds are ints, so the maximum is excluded: with the defaults 30 and 60,
            // answerTime is a whole number from 30 to 59.
            answerTime = Random.Range(rivalTimeMin, rivalTimeMax);
            int val = Random.Range(0, 100);
            // rivalIQ acts as a percent chance. With 60, the values 0 to 59 out of 0 to 99 count
            // as correct, which is 60%.
            if (val < rivalIQ)
            {
                isCurrect = true;
            }
            else
            {
                isCurrect = false;
            }
            Debuger.Log("pkRival count:" + count);
            Debuger.Log("pkRival answerTime:" + answerTime);
            Debuger.Log("pkRival isCurrect:" + isCurrect);
        }
    }
}
