/// <summary>
/// Access-log request: user, app, platform, carrier, city and role strings, a target with its type,
/// a cachable flag, and integer duration, integral and exp.
/// </summary>
public class AddAccessLogRequest
{
    public string source;
    public string appVersion;
    public string platform;
    public string userid;
    public string orderType;
    public string target;
    public string targetType;
    public string version;
    public string apkVersion;
    public string carrier;
    public string city;
    public string role;
    public bool cachable;
    public int duration;
    public int integral;
    public int exp;
    public string entry;
}
