/*
 * Finds which UIPanelType a column key opens, using a JSON list loaded from
 * PathUtility.mColumnUIPanelJson.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
	//主页客户端UI面板
	public class ColumnUIPanelJson
	{
		//UI标识符
		public string key;
		//UI面板
		public string panel;
	}

	public class ColumnUIPanelJsonMgr : BaseJson<ColumnUIPanelJsonMgr, ColumnUIPanelJson>
	{
		public ColumnUIPanelJsonMgr() : base(PathUtility.mColumnUIPanelJson)
		{
		}

		public UIPanelType GetUIPnl(string key)
		{
			for (int i = 0; i < JsonList.Count; i++)
			{
				if (key.ToString().Equals(JsonList[i].key))
				{
					// Enum.Parse throws if the panel text names no UIPanelType; when no key
					// matches, UIPanelType.Null is returned.
					return (UIPanelType)Enum.Parse(typeof(UIPanelType), JsonList[i].panel);
				}
			}

			return UIPanelType.Null;
		}
	}
}
