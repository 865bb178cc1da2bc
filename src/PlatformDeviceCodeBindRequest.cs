/// <summary>
/// 设备绑定账号请求：userId 不为空时把账号绑定到设备；返回的原始字符串是
/// {"code":0,"text":"...","data":["userId",...]}，即该设备绑定过的账号（先绑定的在前）
/// </summary>
public class PlatformDeviceCodeBindRequest
{
    public string deviceCode;
    public string userId;
}
