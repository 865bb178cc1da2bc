/*
 * Resolves Lua script text by name. LoadLuaFile first looks in the luaScripts dictionary, which
 * OnDownloadScriptsComplete fills from .lua files under the persistent data folder. If the name is
 * not found there, it falls back to TextAssets under Resources/Lua. Init creates the shared
 * instance once, and downloaded scripts only take effect after OnDownloadScriptsComplete has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Lua脚本加载器。
/// 脚本先从luaScripts（热更下载后放入的脚本）中找，找不到再读包内的Resources/Lua。
/// 名字里的点表示目录，如 "game.common" 对应 Lua/game/common.lua。
/// </summary>
public class Loader
{
    public static Loader instance;

    /// <summary>
    /// 已加载的脚本：名字 -> 脚本文本
    /// </summary>
    public Dictionary<string, string> luaScripts = new Dictionary<string, string>();

    /// <summary>
    /// 包内脚本所在的Resources目录
    /// </summary>
    public const string ResourcesFolder = "Lua";

    /// <summary>
    /// 下载的脚本存放目录（persistentDataPath下）
    /// </summary>
    public static string DownloadFolder
    {
        get { return Path.Combine(Application.persistentDataPath, ResourcesFolder); }
    }

    /// <summary>
    /// 创建唯一的加载器，已有时不重复创建
    /// </summary>
    public static void Init()
    {
        if (instance == null)
        {
            instance = new Loader();
        }
    }

    /// <summary>
    /// 取脚本文本，没有这个脚本时返回null
    /// </summary>
    public string LoadLuaFile(string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            return null;
        }
        // Backslashes become forward slashes and a trailing .lua is dropped, so "game.common.lua"
        // becomes "game.common".
        string name = fileName.Replace('\\', '/');
        if (name.EndsWith(".lua", StringComparison.OrdinalIgnoreCase))
        {
            name = name.Substring(0, name.Length - 4);
        }
        string text;
        if (luaScripts != null)
        {
            // The name exactly as passed is tried before the normalized one.
            if (luaScripts.TryGetValue(fileName, out text) || luaScripts.TryGetValue(name, out text))
            {
                return text;
            }
        }
        TextAsset asset = Resources.Load<TextAsset>(ResourcesFolder + "/" + name);
        // Names containing dots fall back to a folder path: "game.common" is tried as
        // Lua/game.common, then as Lua/game/common.
        if (asset == null && name.IndexOf('.') >= 0)
        {
            asset = Resources.Load<TextAsset>(ResourcesFolder + "/" + name.Replace('.', '/'));
        }
        if (asset != null)
        {
            return asset.text;
        }
        return null;
    }

    /// <summary>
    /// 脚本下载完成：把下载目录里的.lua文件读进luaScripts，之后加载时优先使用
    /// </summary>
    public void OnDownloadScriptsComplete()
    {
        if (luaScripts == null)
        {
            luaScripts = new Dictionary<string, string>();
        }
        string folder = DownloadFolder;
        if (!Directory.Exists(folder))
        {
            Debug.LogWarning("Lua download folder not found: " + folder);
            return;
        }
        foreach (string file in Directory.GetFiles(folder, "*.lua", SearchOption.AllDirectories))
        {
            string relative = Path.GetRelativePath(folder, file).Replace('\\', '/');
            // A file at game/common.lua under the folder becomes the key "game.common", matching
            // the dotted names callers pass; a later file with the same key replaces the earlier
            // text.
            string name = relative.Substring(0, relative.Length - 4).Replace('/', '.');
            luaScripts[name] = File.ReadAllText(file);
        }
        Debug.Log("Lua scripts ready: " + luaScripts.Count);
    }
}
