/*
 * Turns a stage type name into StageTypeEnum, either from the PlayerPrefs key "stageType" or from
 * a given string. Any parse failure, including null, an empty string or an unknown name, falls
 * back to StageTypeEnum.None.
 */
using System;

using ETHotfix;

using UnityEngine;

public class DataTool
{
    public static StageTypeEnum GetLocalStageType()
    {
        string stageTypeStr = PlayerPrefs.GetString("stageType","None");
        StageTypeEnum re = StageTypeEnum.None;
        try
        { 
            // Enum.Parse is case-sensitive and also accepts numeric strings, so "2" becomes the
            // member with value 2.
            re =(StageTypeEnum)Enum.Parse(typeof(StageTypeEnum), stageTypeStr);
        }catch(System.Exception)
        {
            re = StageTypeEnum.None;
        }
        return re;
    }

	public static StageTypeEnum ConvertStageType (string stageTypeStr)
	{
        StageTypeEnum re = StageTypeEnum.None;
        try
        {
            re = (StageTypeEnum)Enum.Parse(typeof(StageTypeEnum), stageTypeStr);
        }
        catch (System.Exception)
        {
            re = StageTypeEnum.None;
        }
        return re;
	}
}
