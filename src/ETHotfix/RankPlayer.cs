/*
 * Holds leaderboard data. RankPlayerMgr calls the web rank API and either keeps raw RankInfo pages
 * in rankList, topList, myRank and pageMax, or converts entries into RankPlayer objects for
 * country and region lists plus the current user. Like posts a like for an entry of rankList, so
 * RankListGet must have filled that list first. The RankPlayer constructor fills every field with
 * random values, which CreateTest uses to build sample lists sorted by score.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using LitJson;
using System.Security;
//排行榜
namespace ETHotfix
{
    public class RankPlayer
    {
        public string usrId;    //用户Id
        
        public string nickName; //昵称
        public int phoId;       //图片id
        public bool isBoyGender;    //true-男孩     false-女孩
        public int score;           //大脑IQ分数
        public int likeCount;       //用户被点过多少次赞

        public bool isLike; //true-可以点赞      false-不可点赞

        public int rankCountry;     //全国排名编号
        public int rankRegion;      //大区排名编号

        /// <summary>
        /// 造测试数据
        /// </summary>
        public RankPlayer()
        {
            // The integer Range excludes its maximum: the name suffix is 1000 to 9999, phoId 1 to
            // 11, and score 500 to 4999.
            nickName = "用户"+UnityEngine.Random.Range(1000,10000);
            phoId = UnityEngine.Random.Range(1,12);
            isBoyGender = UnityEngine.Random.Range(0,2)==1?true:false;
            score = UnityEngine.Random.Range(500,5000);
            likeCount = UnityEngine.Random.Range(200,1000);

            rankCountry = UnityEngine.Random.Range(200,1000);
            rankRegion = UnityEngine.Random.Range(50,300);
        }
    }

    public class RankPlayerMgr : Singleton<RankPlayerMgr>
    {
        public List<RankInfo> rankList = new List<RankInfo>();
        public List<RankInfo> topList = new List<RankInfo>();

        /// <summary>
        /// 全国排名信息
        /// </summary>
        List<RankPlayer> playerCountryList;

        /// <summary>
        /// 大区排名信息
        /// </summary>
        List<RankPlayer> playerRegionList;

        /// <summary>
        /// 当前用户排名信息
        /// </summary>
        public RankPlayer userRank;
        public UserRankInfo myRank = new UserRankInfo();
        /// <summary>
        /// Filled by RankListGet from the response's page count, capped at 20.
        /// </summary>
        public int pageMax; //"pageCount":2,   页码数量


        public List<RankPlayer> PlayerCountryList
        {
            get
            {
                return playerCountryList;
            }

            
        }

        public List<RankPlayer> PlayerRegionList
        {
            get
            {
                return playerRegionList;
            }

            
        }

        /// <summary>
        /// Builds 23 country and 3 region sample players with random scores, then sorts both lists
        /// by score.
        /// </summary>
        public void CreateTest()
        {
             playerCountryList = new List<RankPlayer>();
            playerRegionList = new List<RankPlayer>();
            userRank = new RankPlayer();
            Debuger.Log("CreateTest()");
            for (int i = 0; i < 23; i++)
            {
                playerCountryList.Add(new RankPlayer());
            }

            for (int i = 0; i < 3; i++)
            {
                playerRegionList.Add(new RankPlayer());
            }

            Sort();
        }
        #region 排行榜Api
        /// <summary>
        /// 获取排行数据 测试demo2018/09/20
        /// </summary>
        public void RankListGet( int regType, int pageIndex, System.Action callBack)
        {
            // Requests page pageIndex with five entries per page, from the top 1000.
            WebMgr.RankGet(new RankGetRequest { userid = ID.usrId, type = regType.ToString(), current = pageIndex, pageSize = 5,topNum =1000},
                (RankGetResponse response) =>
                {
                    if (response.code == 0)
                    {
                        rankList.Clear();
                        // The list is replaced by the response's list rather than appended to, so
                        // it always holds just one page.
                        rankList = response.pb.dataList;
                        #region 打包数据
                        Debug.Log("** get rankList:" + JsonMapper.ToJson(rankList));
                        // Only page 1 refreshes topList, with up to three leading entries; a page
                        // of 2 entries gives 2.
                        if (pageIndex == 1) {
                            topList.Clear();
                            int count = 1;
                            if (rankList.Count > 3)
                            {
                                count = 3;
                            }
                            else
                            {
                                count = rankList.Count;
                            }

                            for (int i = 0; i < count; i++)
                            {
                                topList.Add(rankList[i]);
                            }
                        }
                        myRank = response.userRank;

                        int pageCount = response.pb.pageCount;
                        // Caps pageMax at 20; for example, 35 pages become 20, and 4 stay 4.
                        if (response.pb.pageCount > 20)
                        {
                            pageCount = 20;
                        }
                        else {
                            pageCount = response.pb.pageCount;
                        }
                        pageMax = pageCount;
                        
#endregion
                        // The callback runs only for code 0; other codes leave all state as it was
                        // and skip the callback.
                        if (callBack != null) {
                            callBack();
                        }
                    }
                });
        }

        /// <summary>
        /// 获取排行数据 测试demo2018/09/20
        /// </summary>
        public void RankGet(System.Action callBack)
        {
            // The lists are replaced before the request, so they stay empty if the response code
            // is non-zero.
            Init();
            WebMgr.RankGet(new RankGetRequest { userid = ID.usrId },
                (RankGetResponse response) =>
                {
                    if (response.code == 0)
                    {

                        List<RankInfo> countryList = response.pb.dataList;
                        List<RankInfo> regionList = response.pb.dataList;

                        #region 全国top20    // response.pb 全国前排榜
                        if (countryList != null && countryList.Count > 0)
                        { //数据获取成功
                            for (int i = 0; i < countryList.Count; i++)
                            {
                                // Fields not copied from the response, such as rankCountry,
                                // rankRegion and isLike, keep the constructor's random values.
                                RankPlayer temp = new RankPlayer();
                                temp.usrId = countryList[i].userid;
                                temp.nickName = countryList[i].nickname;
                                int imgId = 1;
                                try
                                {
                                    // A headImage that cannot be converted raises an exception
                                    // that is rethrown and escapes the response handler.
                                    imgId = Convert.ToInt32(countryList[i].headImage);
                                }
                                catch (Exception)
                                {

                                    throw;
                                }
                                temp.phoId = imgId;
                                temp.score = (int)countryList[i].brainScore;
                                // Sex 0 maps to a boy, and any other value to a girl.
                                temp.isBoyGender = countryList[i].sex == 0 ? true : false;
                                temp.likeCount = countryList[i].likes;

                                PlayerCountryList.Add(temp);
                            }
                        }
                        #endregion
                        #region 大区top20
                        if (regionList != null && regionList.Count > 0)
                        { //数据获取成功
                            for (int i = 0; i < regionList.Count; i++)
                            {
                                RankPlayer temp = new RankPlayer();
                                temp.usrId = countryList[i].userid;
                                temp.nickName = regionList[i].nickname;
                                int imgId = 1;
                                try
                                {
                                    imgId = Convert.ToInt32(regionList[i].headImage);
                                }
                                catch (Exception)
                                {

                                    throw;
                                }
                                temp.phoId = imgId;
                                temp.score = (int)regionList[i].brainScore;
                                temp.isBoyGender = regionList[i].sex == 0 ? true : false;
                                temp.likeCount = regionList[i].likes;

                                PlayerRegionList.Add(temp);
                            }
                        }
                        #endregion

                        //取出个人排名
                        #region 当前玩家信息
                        {
                            // Init has just created userRank, so this branch runs on every
                            // successful response.
                            if (userRank != null)
                            {
                                UserRankInfo userRankInfo = response.userRank;

                                userRank.usrId = userRankInfo.userid;
                                userRank.nickName = userRankInfo.nickname;
                                int imgId = 1;
                                try
                                {
                                    imgId = Convert.ToInt32(userRankInfo.headImage);
                                }
                                catch (Exception)
                                {

                                    throw;
                                }
                                userRank.phoId = imgId;
                                userRank.score = (int)userRankInfo.brainScore;
                                userRank.isBoyGender = userRankInfo.sex == 0 ? true : false;
                                userRank.likeCount = userRankInfo.likes;

                                userRank.rankCountry = (int)userRankInfo.countryNum;
                                userRank.rankRegion = (int)userRankInfo.regionNum;
                            }
                        }
                        #endregion
                        if (callBack != null)
                        {
                            callBack();
                        }
                    }
                });
        }

        /// <summary>
        /// 点赞
        /// </summary>
        public void Like(int index, System.Action<int> callBack, Action<int> updateUserLike)
        {
            Debuger.Log("点赞用户:" + ID.usrId);
            // index must be a valid position in rankList, as loaded by the latest RankListGet.
            Debuger.Log("被点赞用户:" + rankList[index].userid);

            WebMgr.Like(new LikeRequest { userid = ID.usrId, popularyId = rankList[index].userid },
            (LikeResponse response) =>
            {
                if (response.code == 0)
                {
                    // The like count is raised locally on success, and the new total is passed to
                    // callBack.
                    rankList[index].likes++;
                    int count = (int)rankList[index].likes;
                    if (callBack != null)
                    {
                        callBack(count);
                    }

                    // When users like their own entry, updateUserLike receives myRank.likes plus
                    // one; myRank itself is not changed.
                    if (ID.usrId.Equals(rankList[index].userid))
                    {
                        //用户点赞数
                        int userLikes = myRank.likes;
                        userLikes++;

                        //更新排行次数
                        if (updateUserLike != null)
                        {
                            updateUserLike(userLikes);
                        }
                    }
                }
                else
                {
                    //今天已经点赞过，不能重复点赞哦
                    UIManager.Instance.PushPanel(UIPanelType.PopWindow, false, "今天已经点赞过，不能重复点赞哦！");
                }
            });
        }
        #endregion
        /// <summary>
        /// 排行榜数据
        /// </summary>
        public void Init() {
            // Replaces both lists and userRank with fresh objects, dropping earlier results.
            playerCountryList = new List<RankPlayer>();
            playerRegionList = new List<RankPlayer>();
            userRank = new RankPlayer();
        }
        /// <summary>
        /// 排行数据排序
        /// </summary>
        void Sort()
        {
            SortList(playerCountryList);
            SortList(playerRegionList);
        }
        /// <summary>
        /// 执行自定义数据排序
        /// </summary>
        /// <param name="list"></param>
        public void SortList(List<RankPlayer> list)
        {
            // Bubble sort in descending order of score. The strict comparison keeps equal scores
            // in their order; for example, [3,5,4] becomes [5,4,3].
            for (int i = 0; i < list.Count - 1; i++)  //外循环是循环的轮数
            {
                for (int j = 0; j < list.Count - 1 - i; j++) //内循环是 循环的次数，每轮比较的次数
                {
                    if (list[j].score < list[j + 1].score)
                    {
                        RankPlayer temp = list[j];
                        list[j] = list[j + 1];
                        list[j + 1] = temp;
                    }
                }
            }
        }
    }
   
}
