using System.Collections.Generic;
using Random = UnityEngine.Random;

/// <summary>
/// 随机工具：从数组中不重复地随机取出若干个元素
/// </summary>
public static class RandomTool
{
    /// <summary>
    /// Returns count distinct entries of source (distinct by position) in random order. A count
    /// larger than source.Length is cut to source.Length; a count below 1 gives an empty array.
    /// </summary>
    public static T[] GetRandomRange<T>(T[] source, int count)
    {
        if (source == null || count < 1)
        {
            return new T[0];
        }
        if (count > source.Length)
        {
            count = source.Length;
        }
        List<T> pool = new List<T>(source);
        T[] result = new T[count];
        for (int i = 0; i < count; i++)
        {
            int k = Random.Range(0, pool.Count);
            result[i] = pool[k];
            pool.RemoveAt(k);
        }
        return result;
    }
}
