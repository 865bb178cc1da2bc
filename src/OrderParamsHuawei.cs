/*
 * Order request parameters with defaults: orderType 3year with renewal on, the column page type,
 * and fixed client version, city and IP values for the request.
 */
using UnityEngine;
public class OrderParamsHuawei
{
    public string orderType = "3year";

    public int ds;
    //服务代码，游戏订购用
    public string videoCode;
    //可为空，如果有普通商品作为赠送则需求要赋值为普通商品的产品ID，使用英文逗号,多个ID使用英文逗号隔开
    public string productId;
    //页面名称
    public string pageName = "20181220_tv_grzx500_column";
    //活动类型，栏目：column，活动：activity
    public string pageType = "column";
    //版本信息，线上抓包，Android版本传‘atv’，HD盒子传‘hd’
    public string appVersion = "hd";
    public string epgVersion = "5.2.0";
    public string apkVersion = "520";
    public string eleName = "0001000000000000";
    //是否续约，一个月为false，其他为true
    public bool renewal = true;
    //抓包签名
    public string sign = "<SIGN>";
    //地市号，用于终端编号区分，天津为120000
    public string city = "440300";
    //固定
    public string ip = "172.0.0.1";

}
