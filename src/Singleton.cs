/// <summary>
/// 普通类单例：第一次访问 Instance 时创建
/// </summary>
public class Singleton<T> where T : new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
        //置为 null 后下次访问重新创建
        set { instance = value; }
    }
}
