/*
 * Builds the server URL prefixes and local paths used for downloads and saves, and names the
 * config files to load. The server root is read once, during type initialisation, from the
 * GAME_SERVER_URL environment variable or a local default. Each server prefix is that root plus a
 * fixed path segment.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 路径配置：服务器地址前缀、本地资源目录和配置文件名（Resources/Config 下）
    /// </summary>
    public static class PathUtility
    {
        /// <summary>
        /// 服务器根地址，取自设置 GAME_SERVER_URL（默认本机）；PathNetJsonMgr.Init 可按渠道改写下面的前缀
        /// </summary>
        public static readonly string serverRoot = ServerRoot();

        //游戏接口地址
        public static string urlGamePrefix = serverRoot + "province-api/";
        //平台接口地址
        public static string urlPlatformPrefix = serverRoot + "platform-api/";
        //资源服务器地址
        public static string assetbundleServer = serverRoot + "res/";
        //单元图片地址
        public static string unitImgPrefix = serverRoot + "unitImg/";
        //本地资源目录
        public static string localRes = Application.persistentDataPath + "/res";

        //玩家存档文件
        public static string mPlayerDataJson
        {
            // Recomputed on every read, unlike localRes, which is fixed once when the class
            // initialises.
            get { return Application.persistentDataPath + "/PlayerData.json"; }
        }

        /// <summary>
        /// These are bare names with no file extension, the form Resources.Load expects.
        /// </summary>
        public const string mAbilityJson = "AbilityJson";
        public const string mBuildChannelConfig = "BuildChannelConfig";
        public const string mChannelConfigJson = "ChannelConfigJson";
        public const string mChannelDSJson = "ChannelDSJson";
        public const string mCityJson = "CityJson";
        public const string mColumnUIPanelJson = "ColumnUIPanelJson";
        public const string mGameNpcTalkAnimJson = "GameNpcTalkAnimJson";
        public const string mGameNpcTalkTextJson = "GameNpcTalkTextJson";
        public const string mGameScoreTypeJson = "GameScoreTypeJson";
        public const string mGameSoundPreloadJson = "GameSoundPreloadJson";
        public const string mLevelPrizeJson = "LevelPrizeJson";
        public const string mLottoJson = "LottoJson";
        public const string mMidadorContentId = "MidadorContentId";
        public const string mMidadorPrizeConfig = "MidadorPrizeConfig";
        public const string mNickNamesJson = "NickNamesJson";
        public const string mPKGameRemveJson = "PKGameRemveJson";
        public const string mParentTalk = "ParentTalk";
        public const string mPathNetJson = "PathNetJson";
        public const string mPrizeJson = "PrizeJson";
        public const string mReviewUnitJson = "ReviewUnitJson";
        public const string mScoreTimeWeightJson = "ScoreTimeWeightJson";
        public const string mTaskJson = "TaskJson";
        public const string mUnitEndNpcTalkAnimJson = "UnitEndNpcTalkAnimJson";
        public const string mUnitEndNpcTalkTextJson = "UnitEndNpcTalkTextJson";
        public const string mUnitNpcTalkAnimJson = "UnitNpcTalkAnimJson";
        public const string mUnitNpcTalkTextJson = "UnitNpcTalkTextJson";
        public const string mUnitTaskJson = "UnitTaskJson";
        public const string mUpdateInfoJson = "UpdateInfoJson";

        /// <summary>
        /// serverRoot is declared first, and it calls this method during static initialisation, so
        /// every prefix field below it is built from the result. If serverRoot were moved below the
        /// prefixes, it would still be null when they are built, and urlGamePrefix would become
        /// just "province-api/".
        /// </summary>
        private static string ServerRoot()
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            // An unset or empty variable falls back to the local default.
            if (string.IsNullOrEmpty(url))
            {
                url = "http://127.0.0.1:18080/";
            }
            // Appends a missing trailing slash, so "host" and "host/" both give "host/" and the
            // segments added above form valid paths.
            return url.EndsWith("/") ? url : url + "/";
        }
    }
}
