/*
 * Stores named object references in a serialized list and mirrors them in a dictionary for lookup
 * by key. Add, Remove and Clear update both together. After deserialization and in Awake, the
 * dictionary is rebuilt from the list, keeping the first entry for a repeated key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 引用收集：在预制体上按名字保存要用到的物体，脚本用 Get&lt;T&gt;(key) 取出
/// </summary>
[Serializable]
public class ReferenceCollectorData
{
    public string key;
    public UnityEngine.Object gameObject;
}

public class ReferenceCollector : MonoBehaviour, ISerializationCallbackReceiver
{
    public List<ReferenceCollectorData> data = new List<ReferenceCollectorData>();

    private readonly Dictionary<string, UnityEngine.Object> dict = new Dictionary<string, UnityEngine.Object>();

    /// <summary>
    /// 加入或替换一条引用
    /// </summary>
    public void Add(string key, UnityEngine.Object obj)
    {
        // An existing key has its object replaced in place, so the list keeps one entry per key
        // added this way.
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].key == key)
            {
                data[i].gameObject = obj;
                dict[key] = obj;
                return;
            }
        }
        data.Add(new ReferenceCollectorData { key = key, gameObject = obj });
        dict[key] = obj;
    }

    public void Remove(string key)
    {
        // Every list entry with this key is removed, including duplicates.
        data.RemoveAll(d => d.key == key);
        dict.Remove(key);
    }

    public void Clear()
    {
        data.Clear();
        dict.Clear();
    }

    /// <summary>
    /// 按名字取引用，没有这个名字或类型不符时返回 null
    /// </summary>
    public T Get<T>(string key) where T : class
    {
        UnityEngine.Object obj;
        if (!dict.TryGetValue(key, out obj))
        {
            return null;
        }
        // The as cast returns null when the stored object is not a T, the same result as a missing
        // key.
        return obj as T;
    }

    public UnityEngine.Object GetObject(string key)
    {
        UnityEngine.Object obj;
        dict.TryGetValue(key, out obj);
        return obj;
    }

    public void OnBeforeSerialize()
    {
    }

    /// <summary>
    /// 反序列化（实例化、加载）后按 data 重建查找表
    /// </summary>
    public void OnAfterDeserialize()
    {
        dict.Clear();
        foreach (ReferenceCollectorData d in data)
        {
            // Null entries and null keys are skipped; for a duplicate key, the first entry wins.
            if (d != null && d.key != null && !dict.ContainsKey(d.key))
            {
                dict.Add(d.key, d.gameObject);
            }
        }
    }

    private void Awake()
    {
        OnAfterDeserialize();
    }
}
