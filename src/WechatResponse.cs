/// <summary>
/// Plain data holder for a WeChat reply: code, text, QR code and URL.
/// </summary>
public class WechatResponse
{
    public int code;
    public string text;
    public string qrcode;
    public string url;
}
