/*
 * Grants medals, achievements and gifts by reporting each one through WebMgr.UpdateAchievement,
 * then appending the id to the matching player list once the server replies with code 0. An id
 * already in its list skips the request, and the callback runs at once. GetGiftConnect starts
 * chains that walk threshold tables in order, granting each gift whose condition is met and
 * stopping at the first unmet one; a chain adds one to taskCount when it stops. InitGiftClgUnit
 * walks upward from a given unit, granting each finished unit's configured gift.
 */
using ETHotfix;
using System;
using System.Collections.Generic;

/// <summary>
/// 奖励数据
/// </summary>
public class PrizeDataMgr : Singleton<PrizeDataMgr>
{
    /// <summary>
    /// 是否正在请求礼物【避免在刷新未完成时， 通过断网后重连进行的刷新调用导致重复的添加任务名称】
    /// </summary>
    private static int taskCount = 0;
    /// <summary>
    /// Returns true while taskCount is below 4. GetGiftConnect resets the count to 0 before
    /// starting the chains.
    /// </summary>
    public static bool IsGetGiftConnecting
    {
        get { return taskCount < 4; }
    }

    /// <summary>
    /// Pairs a threshold with the gift code granted once that threshold is met.
    /// </summary>
    class TaskItem
    {
        public int condition;
        public int giftCode;

        public TaskItem(int condition, int giftCode)
        {
            this.condition = condition;
            this.giftCode = giftCode;
        }
    }

    /// <summary>
    /// Thresholds are listed in ascending order, so a chain stops at the first one the player has
    /// not reached. This table is compared with the PK win count.
    /// </summary>
    TaskItem[] giftPKWinItems = new TaskItem[] {
        new TaskItem(1, 63),
        new TaskItem(10, 64),
        new TaskItem(50, 65),
        new TaskItem(100, 66),
        new TaskItem(200, 67),
        new TaskItem(500, 68),
        new TaskItem(1000, 69),
    };

    /// <summary>
    /// These thresholds are compared with the result of DataMgr.GetLike.
    /// </summary>
    TaskItem[] giftLikeItems = new TaskItem[] {
        new TaskItem(1, 70),
        new TaskItem(100, 71),
        new TaskItem(200, 72),
        new TaskItem(500, 73),
        new TaskItem(1000, 74),
        new TaskItem(2000, 75),
        new TaskItem(5000, 76),
    };

    /// <summary>
    /// These thresholds are compared with the result of DataMgr.GetLearnDays.
    /// </summary>
    TaskItem[] giftLearnDaysItems = new TaskItem[] {
        new TaskItem(5, 77),
        new TaskItem(20, 78),
        new TaskItem(50, 79),
        new TaskItem(100, 80),
    };

    /// <summary>
    /// The conditions here are unit numbers 1 to 24, each checked with
    /// ScoreDataMgr.CheckFinishUnit.
    /// </summary>
    TaskItem[] giftUnitItems = new TaskItem[] {
        new TaskItem(1, 51),
        new TaskItem(2, 52),
        new TaskItem(3, 53),
        new TaskItem(4, 54),
        new TaskItem(5, 55),
        new TaskItem(6, 56),
        new TaskItem(7, 57),
        new TaskItem(8, 58),
        new TaskItem(9, 59),
        new TaskItem(10, 60),
        new TaskItem(11, 61),
        new TaskItem(12, 62),
        new TaskItem(13, 81),
        new TaskItem(14, 82),
        new TaskItem(15, 83),
        new TaskItem(16, 84),
        new TaskItem(17, 85),
        new TaskItem(18, 86),
        new TaskItem(19, 87),
        new TaskItem(20, 88),
        new TaskItem(21, 89),
        new TaskItem(22, 90),
        new TaskItem(23, 91),
        new TaskItem(24, 92),
    };

    public List<int> MedalList
    {
        get { return SingletonMono<ETHotfix.DataMgr>.Instance.Player.medalList; }
    }

    /// <summary>
    /// 初始化闯关礼物
    /// </summary>
    public void InitGiftClgUnit(int unit, Action callBack)
    {
        UnityEngine.Debug.Log("初始化闯关礼物");
        // Recursion ends once unit passes the finished-unit count from GradeDataMgr, and callBack
        // runs only at that point.
        if (unit > Singleton<GradeDataMgr>.Instance.GetFinishUnit())
        {
            if (callBack != null)
            {
                UnityEngine.Debug.Log("初始化闯关礼物结束");
                callBack();
            }

            return;
        }

        UnityEngine.Debug.Log("grade" + unit);
        // Passed to AddGift as both the success and the error callback, so the walk moves on to
        // the next unit even when a grant fails.
        Action gotoNextAction = () => {
            unit++;
            InitGiftClgUnit(unit, callBack);
        };

        string[] unitPrizeArr = UnitTaskJsonMgr.Instance.GetUnitPrize(unit); 
        int prizeId = -1;
        if (unitPrizeArr != null && unitPrizeArr.Length > 0)
        {
            try
            {
                // The last entry of the unit's prize list is taken as the prize id. A value that
                // does not parse leaves -1, which skips the unit.
                prizeId = Convert.ToInt32(unitPrizeArr[unitPrizeArr.Length - 1]);
            }
            catch (Exception)
            {
                prizeId = -1;
            }
        }

        UnityEngine.Debug.Log("prizeId" + prizeId);
        if (prizeId > 0)
        {
            string prizeType = PrizeJsonMgr.Instance.GetTypeById(prizeId.ToString());
            UnityEngine.Debug.Log("prizeType:" + prizeType);
            // Only prizes whose configured type is "gift" are granted; any other unit advances at
            // once without a request.
            if ("gift".Equals(prizeType))
            {
                UnityEngine.Debug.Log("AddGift:"+ prizeId);
                AddGift(prizeId, gotoNextAction, gotoNextAction);
                return;
            }
        }

        unit++;
        InitGiftClgUnit(unit, callBack);
    }

    /// <summary>
    /// 增加徽章
    /// </summary>
    /// <param name="id"></param>
    public void AddMedal(int id, Action callBack = null)
    {
        // A medal already held sends no request, and callBack runs at once.
        if (SingletonMono<ETHotfix.DataMgr>.Instance.Player.medalList.Contains(id))
        {
            if (callBack != null)
            {
                callBack();
            }
            return;
        }
        WebMgr.UpdateAchievement(new UpdateAchievementRequest()
        {
            userid = ID.usrId,
            type = "medal",
            code = id.ToString(),
        }, (UpdateAchievementResponse response) =>
        {
            // On a nonzero code the medal is not stored and callBack does not run.
            if (response.code == 0)
            {
                SingletonMono<ETHotfix.DataMgr>.Instance.Player.medalList.Add(id);
                if (callBack != null)
                {
                    callBack();
                }
            }
        });
    }

    public List<int> AchievementList
    {
        get { return SingletonMono<ETHotfix.DataMgr>.Instance.Player.achievementList; }
    }

    /// <summary>
    /// 增加成就
    /// </summary>
    /// <param name="id"></param>
    public void AddAchievement(int id, Action callBack = null)
    {
        // Uses the same duplicate check as AddMedal, against achievementList, and the request is
        // sent with type "achieve".
        if (SingletonMono<ETHotfix.DataMgr>.Instance.Player.achievementList.Contains(id))
        {
            if (callBack != null)
            {
                callBack();
            }

            return;
        }

        WebMgr.UpdateAchievement(new UpdateAchievementRequest()
        {
            userid = ID.usrId,
            type = "achieve",
            code = id.ToString(),
        }, (UpdateAchievementResponse response) =>
        {
            if (response.code == 0)
            {
                SingletonMono<ETHotfix.DataMgr>.Instance.Player.achievementList.Add(id);

                if (callBack != null)
                {
                    callBack();
                }
            }
        });
    }

    /// <summary>
    /// 读取礼物列表
    /// </summary>
    public List<int> GiftList
    {
        get { return SingletonMono<ETHotfix.DataMgr>.Instance.Player.giftList; }
    }

    /// <summary>
    /// 生成奖励
    /// </summary>
    public void GetGift(bool isStart)
    {
        // Does nothing when isStart is false.
        if (isStart)
        {
            UnityEngine.Debug.Log("**********%%%%%%%%%%%$$$$$$$$$$$GetGift:" + isStart);
            GetGiftConnect();
        }
    }

    public void GetGiftConnect()
    {
        UnityEngine.Debug.Log("GetGiftConnect()");
        // The count is reset before the chains start, so IsGetGiftConnecting reads true until
        // enough chains report back.
        taskCount = 0;
        GetGiftPKWin();
        GetGiftLike();
        GetGiftLearnDays();
        GetGiftUnitStage();
    }

    private void GetTaskItemsFunc1(TaskItem[] arr, int index, Func<int> func)
    {
        // func is read again on each step, and index must lie within arr. The chain moves to the
        // next item only after AddGift succeeds or finds the gift already held.
        if (func() >= arr[index].condition)
        {
            AddGift(arr[index].giftCode, () =>
            {
                index++;
                if (index < arr.Length)
                {
                    GetTaskItemsFunc1(arr, index, func);
                }
                else
                {
                    // The chain counts itself once here after its last item, or in the else branch
                    // when a threshold is unmet.
                    taskCount++;
                }
            });
        }
        else
        {
            taskCount++;
        }
    }

    //起为了和func1区分
    private void GetTaskItemsFunc2(TaskItem[] arr, int index, Func<int, bool> func)
    {
        // Here the condition itself is passed to func, which decides on its own. With
        // CheckFinishUnit, unit gifts are granted for units 1, 2, 3 and so on until the first
        // unfinished unit.
        if (func(arr[index].condition))
        {
            AddGift(arr[index].giftCode, () =>
            {
                index++;
                if (index < arr.Length)
                {
                    GetTaskItemsFunc2(arr, index, func);
                }
                else
                {
                    taskCount++;
                }
            });
        }
        else
        {
            taskCount++;
        }
    }

    /// <summary>
    /// 获取对战礼物
    /// </summary>
    private void GetGiftPKWin()
    {
        UnityEngine.Debug.Log("获取pk礼物");
        GetTaskItemsFunc1(giftPKWinItems, 0, Singleton<PkDataMgr>.Instance.GetPKWinCount);
    }

    /// <summary>
    /// 获取点赞礼物
    /// </summary>
    private void GetGiftLike()
    {
        UnityEngine.Debug.Log("获取点赞礼物");
        GetTaskItemsFunc1(giftLikeItems, 0, SingletonMono<ETHotfix.DataMgr>.Instance.GetLike);
    }

    /// <summary>
    /// 获取登录礼物
    /// </summary>
    private void GetGiftLearnDays()
    {
        UnityEngine.Debug.Log("获取登录礼物");
        GetTaskItemsFunc1(giftLearnDaysItems, 0, SingletonMono<ETHotfix.DataMgr>.Instance.GetLearnDays);
    }

    /// <summary>
    /// 获取单元通关礼物
    /// </summary>
    private void GetGiftUnitStage()
    {
        UnityEngine.Debug.Log("获取单元礼物");
        // The unit chain runs only when UnitChallenge is above 1; otherwise it adds nothing to
        // taskCount.
        if (Singleton<GradeDataMgr>.Instance.UnitChallenge > 1)
        {
            GetTaskItemsFunc2(giftUnitItems, 0, ScoreDataMgr.CheckFinishUnit);

        }
    }

    /// <summary>
    /// 增加礼物
    /// </summary>
    /// <param name="id"></param>
    public void AddGift(int id, Action callBack = null, Action errorCallBack = null)
    {
        // An id already in giftList counts as success: callBack runs and errorCallBack does not.
        if (SingletonMono<ETHotfix.DataMgr>.Instance.Player.giftList.Contains(id))
        {
            UnityEngine.Debug.LogFormat("**************AddGift-已经存在礼物{0}, 不能重复获取", id);

            if (callBack != null)
            {
                callBack();
            }
            return;
        }
        if (string.IsNullOrEmpty(id.ToString()))
        {
            UnityEngine.Debug.Log("**************id=null***********");
            if (callBack != null)
            {
                callBack();
            }
            return;
        }
        WebMgr.UpdateAchievement(new UpdateAchievementRequest()
        {
            userid = ID.usrId,
            type = "gift",
            code = id.ToString(),
        }, (UpdateAchievementResponse response) =>
        {
            // A nonzero code calls errorCallBack and leaves giftList unchanged.
            if(response.code == 0)
            {
                UnityEngine.Debug.Log("**************AddGift(), 添加礼物id:" + id);
                SingletonMono<ETHotfix.DataMgr>.Instance.Player.giftList.Add(id);
                if (callBack != null)
                {
                    callBack();
                }
            }
            else
            {
                if (errorCallBack != null)
                {
                    errorCallBack();
                }
            }
        });
    }
}
