/*
 * Adds a component to g that runs the given callback from its OnDestroy, so callers can react when
 * g or this component is destroyed.
 */
using System;
using XLua;
using UnityEngine;

[LuaCallCSharp(GenFlag.No)]
public class DestroyPlayer : MonoBehaviour
{
    public Action onDestroy;

    public static DestroyPlayer DoDestroy(GameObject g, Action action)
    {
        var d = g.AddComponent<DestroyPlayer>();
        d.onDestroy = action;
        return d;
    }

    private void OnDestroy()
    {
        if (onDestroy != null)
        {
            onDestroy();
        }
    }
}
