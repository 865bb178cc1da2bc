/*
 * One panel entry from the UI config JSON; after JsonUtility deserializes it, panelTypeString is
 * parsed into the UIPanelType enum value.
 */
using UnityEngine;
using System;

[Serializable]
public class UIPanelInfo : ISerializationCallbackReceiver {

	[NonSerialized]
	public UIPanelType panelType;

	public string panelTypeString;

	public string path;

	public bool local;


	public void OnAfterDeserialize()
	{
		UIPanelType type =  (UIPanelType)Enum.Parse(typeof(UIPanelType), this.panelTypeString);
		this.panelType = type;
	}
	
	public void OnBeforeSerialize()
	{
	}
}
