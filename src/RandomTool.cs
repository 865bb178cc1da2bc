/// <summary>
/// 随机工具
/// </summary>
public static class RandomTool
{
    /// <summary>
    /// 从数组中不重复地随机取出 count 个元素，按抽取顺序返回（原数组不变）。
    /// count 大于数组长度时取全部（即打乱整个数组），小于 0 时返回空数组。
    /// </summary>
    public static T[] GetRandomRange<T>(T[] arr, int count)
    {
        if (arr == null || count <= 0)
        {
            return new T[0];
        }
        if (count > arr.Length)
        {
            count = arr.Length;
        }
        T[] pool = (T[])arr.Clone();
        T[] result = new T[count];
        // 部分 Fisher-Yates：每次从未取过的部分中取一个放到前面
        for (int i = 0; i < count; i++)
        {
            int j = UnityEngine.Random.Range(i, pool.Length);
            T temp = pool[i];
            pool[i] = pool[j];
            pool[j] = temp;
            result[i] = pool[i];
        }
        return result;
    }
}
