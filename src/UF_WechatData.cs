/// <summary>
/// Requests a WeChat bind QR code; when sceneId is sent it must be a value assigned by UF.
/// </summary>
public class UF_WechatRequest
{
    /// <summary>
    /// 应用code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 待绑定的账户UID
    /// </summary>
    public string userId;
    /// <summary>
    /// 场景ID
    /// 非应用版可不传
    /// 如果传了值，必须是UF分配的值
    /// </summary>
    public long sceneId;

    /// <summary>
    /// 渠道
    /// </summary>
    public string channel;
}

public class UF_WechatResponse : UF_BaseResponse
{
    public UF_WechatResponseData data;
}

/// <summary>
/// qrcode is the image to show on the big screen; url must not be shown directly on the UI.
/// </summary>
public class UF_WechatResponseData
{
    /// <summary>
    /// 大屏展示的二维码图片
    /// </summary>
    public string qrcode;
    /// <summary>
    /// 请勿直接出现在UI上
    /// 额外处理
    /// </summary>
    public string url;
}

/// <summary>
/// Sends a stage result to the user's WeChat; every value travels as a string.
/// </summary>
public class UF_WeChatSendRequest
{
    /// <summary>
    /// 应用编码
    /// </summary>
    public string appCode;
    /// <summary>
    /// openId
    /// </summary>
    public string openId;
    /// <summary>
    /// 用戶id
    /// </summary>
    public string userId;
    /// <summary>
    /// 通关名字
    /// </summary>
    public string name;
    /// <summary>
    /// 通关用时
    /// </summary>
    public string usedTime;
    /// <summary>
    /// 自定义文案
    /// </summary>
    public string content;
    /// <summary>
    /// 正确率
    /// </summary>

    public string accuracy;
    /// <summary>
    /// 排名
    /// </summary>
    public string rankings;

}

public class UF_WeChatSendResponse : UF_BaseResponse
{
    /// <summary>
	/// 路径
	/// </summary>
	public string data;
}
