/*
 * Holds process-wide static settings in AppConfig and two helpers that join arrays end to end. The
 * pay SDK classes overwrite AppConfig.ip and AppConfig.city in their Init, so readers see
 * whichever SDK ran last. The channel property reads GlobalConfig on every access instead of
 * storing a value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppConfig
{
    /// <summary>
    /// 系统配置相关参数,初始化时赋值
    /// </summary>
    public static string ip = null;
    /// <summary>
    /// Computed on each read from the GlobalConfig singleton, so it follows any runtime change to
    /// that channel value.
    /// </summary>
    public static string channel { get {return SingletonMono<GlobalConfig>.Instance.channel.ToString(); } }
    /// <summary>
    /// 系统平台类型：tv
    /// </summary>
    public static string platform = "tv";
    /// <summary>
    /// 应用版本：hd
    /// </summary>
    public static string appVersion = "hd";
    /// <summary>
    /// 公司已发布给终端的apk版本号
    /// </summary>
    public static string apkVersion = "1.0.0";
    /// <summary>
    /// 公司已发布给终端的内容集版本号：1.0.0
    /// </summary>
    public static string epgVersion = "1.0.0";
    /// <summary>
    /// 当前所属地方运营商
    /// </summary>
    public static string carrier = "ott";
    /// <summary>
    /// 城市
    /// </summary>
    public static string city = "000000";
    /// <summary>
    /// 订阅状态
    /// </summary>
    public static string orderStatus = "free";
    /// <summary>
    /// 订购状态
    /// </summary>
    public static string orderIndex = "ordered";
    /// <summary>
    /// 角色
    /// </summary>
    public static string role = "guest";
    /// <summary>
    /// 鉴权和支付回调里的产品序号，0为渠道默认产品
    /// </summary>
    public static int payIndex = 0;
}
public class ArrayTool
{
    /// <summary>
    /// Copies array1 first and array2 after it, so ["a"] plus ["b","c"] gives ["a","b","c"]. Either
    /// argument being null throws when .Length is read.
    /// </summary>
    public static string[] CombineArray(string[] array1, string[] array2)
    {
        string[] array_base = array1;
        string[] array_add = array2;
        string[] array_combin = new string[array_base.Length + array_add.Length];
        array_base.CopyTo(array_combin, 0);
        array_add.CopyTo(array_combin, array_base.Length);
        return array_combin;
    }

    /// <summary>
    /// A null org counts as empty. Only the first len items of bs are appended: org [1,2], bs
    /// [7,8,9] and len 2 give [1,2,7,8]. A len larger than bs.Length throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static T[] CombinArr<T>(T[] org, T[] bs, int len)
    {
        int orgLen = 0;
        if (org != null) { orgLen = org.Length; }
        T[] combined = new T[orgLen + len];
        if (org != null)
        {
            org.CopyTo(combined, 0);

        }
        for (int i = orgLen; i < combined.Length; i++)
        {
            combined[i] = bs[i - orgLen];
        }
        return combined;
    }
}
