/// <summary>
/// 磁盘存储UID
/// </summary>
public interface ISaveLoadUID
{
    // 存储UID
    void SaveUID(string uid);

    // 读取存储的UID
    string loadUID();
}
