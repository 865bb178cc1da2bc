/*
 * Keeps the current player's purchase state in memory on one shared instance: the bought stage
 * numbers, a month-subscription flag and the ordered product list. Purchases arrive through
 * BuyLesson, BuyMonthOrder, or the payment SDK results PayAuth and PayOrder, which both go through
 * AddOrder. The Is* queries read this same state. Authen registers PayAuth with the SDK and holds
 * the caller's callback until the SDK answers. ClearOrder resets everything for a new account.
 */
using System;
using System.Collections.Generic;
using ETHotfix;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 订购产品编号，也是“我的订购”列表里的值：1初级 2中级 3高级 5包月 7全部
    /// </summary>
    public enum ProductIDOrder
    {
        eBase = 1,
        eEnhance = 2,
        eAdvanced = 3,
        eMonth = 5,
        eAll = 7,
    }
}

/// <summary>
/// 订购数据：已购买的课程阶段（1初级 2中级 3高级 7全部）、包月状态和“我的订购”列表。
/// 鉴权和支付的结果由支付SDK回调进来
/// </summary>
public class OrderDataMgr : Singleton<OrderDataMgr>
{
    /// <summary>
    /// 全部课程的编号
    /// </summary>
    public const int AllLessonId = 7;

    private List<int> lessonIds = new List<int>();
    private bool isMonthOrder = false;
    /// <summary>
    /// 我的订购：按订购顺序记录产品编号（ProductIDOrder）
    /// </summary>
    public List<int> myOrderList = new List<int>();

    private Action<bool> authenCallBack;

    /// <summary>
    /// 是否订购过任何课程或包月
    /// </summary>
    public bool IsOrderPlayer()
    {
        return isMonthOrder || lessonIds.Count > 0;
    }

    /// <summary>
    /// 加入已购买的课程编号，重复加入无效
    /// </summary>
    public void AddLessonId(int lessonId)
    {
        if (!lessonIds.Contains(lessonId))
        {
            lessonIds.Add(lessonId);
        }
    }

    /// <summary>
    /// 是否买了这个编号的课程（1初级 2中级 3高级 7全部）
    /// </summary>
    public bool ContainStage(int stage)
    {
        return lessonIds.Contains(stage);
    }

    /// <summary>
    /// 购买一个阶段的课程，All 记为编号7并包含三个阶段
    /// </summary>
    public void BuyLesson(StageTypeEnum stage)
    {
        switch (stage)
        {
            case StageTypeEnum.Primary:
            case StageTypeEnum.Medium:
            case StageTypeEnum.Advance:
                AddLessonId((int)stage);
                break;
            case StageTypeEnum.All:
                // Buying all records the three stage numbers and 7 as well, so both ContainStage
                // on a single stage and the all-lessons check in IsBuyLesson succeed.
                AddLessonId((int)StageTypeEnum.Primary);
                AddLessonId((int)StageTypeEnum.Medium);
                AddLessonId((int)StageTypeEnum.Advance);
                AddLessonId(AllLessonId);
                break;
        }
    }

    /// <summary>
    /// 是否能玩这个阶段：包月、买了全部或买了这个阶段
    /// </summary>
    public bool IsBuyLesson(StageTypeEnum stage)
    {
        // A subscription or the all-lessons purchase unlocks every stage, including All itself;
        // without either, All is refused.
        if (isMonthOrder || ContainStage(AllLessonId))
        {
            return true;
        }
        if (stage == StageTypeEnum.All)
        {
            return false;
        }
        return ContainStage((int)stage);
    }

    /// <summary>
    /// 单元是否已开放：每个阶段12个单元，1-12初级，13-24中级，25-36高级
    /// </summary>
    public bool IsOpenUnit(int unit)
    {
        if (unit < 1)
        {
            return false;
        }
        // Twelve units per stage: unit 13 gives (13 - 1) / 12 + 1 = 2, unit 36 gives 3, and unit
        // 37 gives 4, which is past Advance and so stays closed.
        int stage = (unit - 1) / 12 + 1;
        if (stage > (int)StageTypeEnum.Advance)
        {
            return false;
        }
        return IsBuyLesson((StageTypeEnum)stage);
    }

    /// <summary>
    /// 包月订购成功
    /// </summary>
    public void BuyMonthOrder()
    {
        isMonthOrder = true;
        AddOrderList((int)ProductIDOrder.eMonth);
    }

    /// <summary>
    /// 记入“我的订购”，同一产品只记一次
    /// </summary>
    public void AddOrderList(int productId)
    {
        if (!myOrderList.Contains(productId))
        {
            myOrderList.Add(productId);
        }
    }

    public void ClearOrderList()
    {
        myOrderList.Clear();
    }

    /// <summary>
    /// 换账号时清除全部订购状态
    /// </summary>
    public void ClearOrder()
    {
        lessonIds.Clear();
        isMonthOrder = false;
        myOrderList.Clear();
    }

    /// <summary>
    /// 通过渠道支付SDK鉴权当前用户的订购，结果（是否订购）交给 finish。
    /// 没有支付SDK时直接按本地状态回答
    /// </summary>
    public void Authen(Action<bool> finish)
    {
        LoginModule login = SingletonMono<LoginModule>.Instance;
        // Without a login module or payment SDK, the answer comes straight from local state,
        // synchronously.
        if (login == null || login.paySdk == null)
        {
            if (finish != null)
            {
                finish(IsOrderPlayer());
            }
            return;
        }
        // The callback is held until PayAuth arrives; a second Authen before then replaces it, so
        // only the latest caller is answered.
        authenCallBack = finish;
        login.paySdk.RegisterAuthCallback(PayAuth);
        login.paySdk.AuthAction(AppConfig.payIndex);
    }

    /// <summary>
    /// 支付SDK的鉴权结果：成功时记下订购（包月渠道为包月，其余为 index 号课程）
    /// </summary>
    public void PayAuth(int index, bool isSuccess)
    {
        Debug.Log("OrderDataMgr-PayAuth:" + index + "," + isSuccess);
        if (isSuccess)
        {
            AddOrder(index);
        }
        if (authenCallBack != null)
        {
            // The stored callback is cleared before it runs, so a later PayAuth does not call it
            // again, and an Authen started from inside it keeps its own callback.
            Action<bool> callBack = authenCallBack;
            authenCallBack = null;
            callBack(IsOrderPlayer());
        }
    }

    /// <summary>
    /// 支付SDK的支付结果：成功时记下订购
    /// </summary>
    public void PayOrder(int orderIndex, bool isSuccess, string info)
    {
        Debug.Log("OrderDataMgr-PayOrder:" + orderIndex + "," + isSuccess + "," + info);
        if (isSuccess)
        {
            AddOrder(orderIndex);
        }
    }

    private void AddOrder(int index)
    {
        GlobalConfig config = SingletonMono<GlobalConfig>.Instance;
        // Under the month pay type, every successful result counts as a subscription, whatever the
        // index.
        if (config != null && PayTypeEnum.MONTH_PAY.Equals(config.payTypeEnum))
        {
            BuyMonthOrder();
            return;
        }
        // Index 7 unlocks all stages. An index within the Primary to Advance stage numbers records
        // that one stage and the matching product. Any other index records nothing.
        if (index == AllLessonId)
        {
            BuyLesson(StageTypeEnum.All);
            AddOrderList((int)ProductIDOrder.eAll);
        }
        else if (index >= (int)StageTypeEnum.Primary && index <= (int)StageTypeEnum.Advance)
        {
            AddLessonId(index);
            AddOrderList(index);
        }
    }
}
