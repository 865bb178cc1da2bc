/*
 * Holds app-wide settings in one GlobalConfig singleton built on SingletonMono, plus small
 * serializable groups of normal-play, PK and developer test values. The field defaults here are
 * only starting values: BuildChannelConfigComponent.InitConfig later overwrites the asset path,
 * API mode, pay type, several test flags and gameNormal.openUnit from the entry for the current
 * channel. Start then applies the window and logging flags once.
 */
using UnityEngine;
using System;
using ETHotfix;

[Serializable]
public class TallaLor
{
    public bool active;
    public int unit = 1;
    public int level = 1;
}

[Serializable]
public class GlobalGameNormal
{
    public bool isPaySDK;
    public bool isTestPlayAgain;
    public bool isFoundation = true;
    public int openUnit = 7;
}

[Serializable]
public class PKIndex
{
    public int unit;
    public int level;
    public int index;

    /// <summary>
    /// The constructor starts each new entry at unit 1, level 1, index 1 instead of zeros.
    /// </summary>
    public PKIndex()
    {
        unit = 1;
        level = 1;
        index = 1;
    }
}

[Serializable]
public class DeveloperPk
{
    public PKIndex[] pkIndexArray;
    public int rivalTimeMin = 20;
    public int rivalTimeMax = 40;
    public int rivalIQ = 80;
}


[Serializable]
public class DeveloperGame
{
    public bool isLocalRes;
    public int unit;
    public int level;
}

[Serializable]
public class DeveloperNpcUnitStart
{
    public int unit;
}
[Serializable]
public class DeveloperNpcUnitEnd
{
    public int unit;
}
[Serializable]
public class DeveloperNpcLevel
{
    public int unit;
    public int level;
}

/// <summary>
/// 全局配置单例
/// </summary>
public class GlobalConfig : SingletonMono<GlobalConfig>
{
	public bool isLog = true;
	public bool assetLog = true;
	public bool isLogGUI;
	public bool isMobilePlatform;	
	/// <summary>
	/// This default name, "evdabex", is the key InitConfig looks up in the channel JSON.
	/// </summary>
	public ChannelEnum channel = ChannelEnum.evdabex;
	public AssetPath assetsPathType;
    public bool isTestApi = true;

    public bool isProxy;
	public bool resHotfix;
	public string userId;
    public int testUnit = 0;
    public bool isTestOrder = false;
    public bool order1 = false;
    public bool order2 = false;
    public bool order3 = false;

    public bool isTestGrade = false;
    public int testGrade = 0;

    /// <summary>
    /// Starts true, but InitConfig sets it false whenever a channel entry matches.
    /// </summary>
    public bool testReport = true;

    public bool isClrPlayerPrefs;

    public bool localEnv = false;

    public bool free = false;

    public GameAccessTypeEnum gameAccessEnum;
    public PayTypeEnum payTypeEnum;

    public GlobalGameNormal gameNormal;
    public TallaLor tallaLor;
    public DeveloperGame developerGame;
    public DeveloperPk developerPk;
    public DeveloperNpcUnitStart developerNpcUnitStart;
    public DeveloperNpcLevel developerNpcLevel;
    public DeveloperNpcUnitEnd developerNpcUnitEnd;
    public WXConfig wx = new WXConfig();
    //应用在平台上的代码
    public string appCode;
    //下载的安装包存放目录
    public string LocalAPKPath
    {
        // The folder comes from Unity's per-app writable storage, so it differs by platform.
        get { return Application.persistentDataPath; }
    }

    public void Start()
	{
        Screen.fullScreen = false;

        //关闭unityLog输出
        Debug.unityLogger.logEnabled = isLog;
        // Debuger follows isLog alone; the isLogGUI check below affects only Unity's logger.
        Debuger.EnableLogger = isLog;
        // Runs after the isLog assignment, so isLogGUI turns Unity logging off even when isLog is
        // true.
        if (isLogGUI)
		{
			Debug.unityLogger.logEnabled = false;
		}
    }
}
