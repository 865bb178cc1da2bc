/*
 * Dictionary lookup that returns default(TValue), which is null, 0 or false, for a missing key
 * instead of throwing.
 */
using System.Collections.Generic;

/// <summary>
/// 字典扩展：取不到键时返回默认值而不是抛异常
/// </summary>
public static class DictionaryExtension
{
    public static TValue TryGet<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key)
    {
        TValue value;
        dict.TryGetValue(key, out value);
        return value;
    }
}
