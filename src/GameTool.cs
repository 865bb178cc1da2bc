/*
 * Provides a MonoBehaviour singleton whose coroutines run callbacks after a delay or on the next
 * frame. The pay adapters use DelaySeconds for their 0.3 s delayed PayExit. Pending callbacks are
 * lost if MyStopAllCoroutine runs or the object is disabled or destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GameTool : SingletonMono<GameTool>
{
    /// <summary>
    /// 延时执行
    /// </summary>
    /// <param name="seconds"></param>
    /// <param name="calllBack"></param>
    public void DelaySeconds(float seconds, Action calllBack)
    {
        // WaitForSeconds uses scaled time, so a Time.timeScale of 0 holds the callback until time
        // resumes.
        StartCoroutine(DelaySecondsCrt(seconds, calllBack));
    }

    public void DelayFrame(Action calllBack)
    {
        StartCoroutine(DelayFrameCrt(calllBack));
    }
    IEnumerator DelaySecondsCrt(float seconds, Action callBack)
    {
        yield return new WaitForSeconds(seconds);
        if (callBack != null)
            callBack();
    }

    IEnumerator DelayFrameCrt(Action callBack)
    {
        // yield null resumes on the next frame, after this frame's Update calls.
        yield return null;
        if (callBack != null)
            callBack();
    }

    /// <summary>
    /// 延迟隐藏某物体
    /// </summary>
    /// <param name="waitTime"></param>
    public void DelayHideGameObj(GameObject obj, float waitTime, Action callBack = null)
    {
        // A null obj does nothing, and callBack is not run. Otherwise the object is shown at once
        // and hidden after waitTime.
        if (null != obj)
        {
            obj.SetActive(true);
            DelaySeconds(waitTime, () =>
             {
                 // Unity's overloaded == treats a destroyed object as null, so it is skipped, but
                 // callBack still runs.
                 if (null != obj)
                 {
                     obj.SetActive(false);
                 }
                 if (callBack != null)
                     callBack();
             });
        }
    }
    public void MyStopAllCoroutine()
    {
        // Unity's bool conversion is false once this component is destroyed, which guards the call
        // on a destroyed singleton.
        if (this)
        {
            StopAllCoroutines();
        }
    }
}
