/*
 * Shared data types: two serializable pairs exposed to Lua (a name with a scene object, and a
 * string key with an int), a covariant interface for reading state, and explicitly numbered enums
 * for distribution channels, mask area kinds and UI panels.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable lets Unity show and save fields of this struct, for example arrays of it in the
/// Inspector. The XLua attribute marks it for Lua access using GenFlag.No rather than the obsolete
/// GCOptimize value.
/// </summary>
[Serializable]
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public struct Rejection
{
    public string name;
    public GameObject target;
}
/// <summary>
/// Same pattern as Rejection, but it pairs a string key with an int value instead of a scene
/// object.
/// </summary>
[Serializable]
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public struct Rejection2
{
    public string key;
    public int value;
}
/// <summary>
/// The out modifier makes the interface covariant, so a token of a derived state type can stand
/// where a base state type is expected. This works because State only has a getter.
/// </summary>
public interface IStateToken<out TStateData>
{
    TStateData State { get; }
}
/// <summary>
/// Values are fixed explicitly from 0 to 24, so stored or transmitted numbers keep pointing at the
/// same channel even if members are reordered. The last four members share one line.
/// </summary>
public enum ChannelEnum
{
    testmonth = 0, //测试
    domybox = 1, //源码
    skyworth = 2, //创维
    dangbei = 3,//当贝
    xiaomi = 4,//小米
    alibaba = 5,//阿里
    juhaoyong = 6,//聚嗨咏
    telecom_zenbeno = 7,//电信湖南
    mobile_henan = 8,//移动河南
    mobile_midador = 9,//移动福建
    unicom_tianjin = 10,//天津联通
    unicom_liaoning = 11,//联通辽宁
    gzzjsm = 12, //咕嘀找精神
    topway = 13,//拓维
    evlania = 14, //移动甘肃
    tencent_mobile = 15,
    mobile_dalrelio = 16, //移动广东
    lormero_jiangsu = 17,     //咪咕江苏
    mobile_neimenggu = 18, //移动内蒙
    tvhuan = 19,//  tv幻
    letv = 20,//  乐视
    evdabex = 21, xiaomi_mobile = 22, dravinix_tianjin = 23, brariren = 24,
}
/// <summary>
/// Explicit values run from 0 to 3, and the default 0 is uiMask.
/// </summary>
public enum maskAreaType
{
    uiMask = 0,
    particleAdditive = 1, //粒子效果，填充方式（additive）
    particleBlendAlpha = 2, //粒子效果，混合方式（alpha）
    transparent = 3, //透明区域
}
/// <summary>
/// Null = 0 is what an unset field reads as. Numbers run without gaps up to 74; add new panels
/// after the last one.
/// </summary>
public enum UIPanelType
{
    Null = 0,
    Activity = 1,
    UpdateTips = 2,
    DeveloperGame=3,
    DeveloperNpcTalk=4,
    Loading=5,
    MapPrimary=6,
    Rank=7,
    Achievement=8,
    DayTask=9,
    Shop=10,
    Review=11,
    PKHomeMonth = 12,
    PKHome=13,
    PKRule=14,
    NpcTalk=15,
    UnitTitle=16,
    PkSearch=17,
    LoadingGame=18,
    QuitGame=19,
    Win=20,
    PKScene = 21,
    PKOver = 22,
    Report = 23,
    Pho = 24,
    Sign = 25,
    Lottery = 26,
    Award = 27,
    Task = 28,
    Set = 29,
    LogOff = 30,
    Stage = 31,
    DayTaskFinish=32,
    DayTaskPop=33,
    NoNet=34,
    QuitApp=35,
    PopWindow=36,
    QuitPKGame=37,
    WechatBind=38,
    GiftPop=39,
    PropTips=40,
    //----全局界面
    OrderOut=41,
    OrderMy=42,
    OrderFinish=43,
    OrderDsc=44,
    Order=45,
    OrderTianJin=46,
    OrderAlvofen=47,
    OrderHenan=48,
    OrderMidanex=49,
    HomePage=50,
    PopUseridError=51,
    CancleOrderGansu=52,
    OrderGansu=53,
    OrderGansuSub=54,
    GansuTestGame=55,
    OrderLormero=56,
    OrderNeimengguLormero = 57,
    ServiceTip = 58,
    PrivateTip = 59,
    DownloadTips = 60,
    Login = 61,
    MidadorActivityInfo = 62,
    MidadorActivityOver = 63,
    MidadorActivityGot = 64,
    MidadorActivityRule = 65,
    MidadorActivityScan = 66,
    MidadorActivityHome822 = 67,
    MidadorActivityRule822 = 68,
    MidadorActivityGet822 = 69,
    MidadorActivityGetFinsih822 = 70,
    MidadorActivityGetFinishPop822 = 71,
    MidadorActivityNoEnough822 = 72,
    MidadorActivityScan822 = 73,
    MidadorActivityStarsNo822 = 74,
}
