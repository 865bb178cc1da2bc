/*
 * Adds one-shot and repeating delayed callbacks to any subclass, each run as a coroutine on that
 * component and timed with WaitForSeconds.
 */
using System.Collections;
using UnityEngine;

namespace ObteNor
{
    /// <summary>
    /// 方法后期封装
    /// </summary>
    public class MonoBehaviourEx : MonoBehaviour
    {
        public void Delay(float seconds, System.Action onFinished)
        {
            // A zero or negative delay calls onFinished at once, before Delay returns, instead of
            // waiting a frame.
            if (seconds <= 0)
            {
                onFinished();
            }
            else
            {
                StartCoroutine(DelayCoroutine(seconds, onFinished));
            }
        }

        public void DelayLoop(float seconds, System.Action onLoopAction, int times = -1)
        {
            StartCoroutine(DelayLoopCoroutine(seconds, onLoopAction, times));
        }

        IEnumerator DelayLoopCoroutine(float seconds, System.Action onLoopAction, int times)
        {
            int index = 0;
            while (true)
            {
                // WaitForSeconds follows scaled time, so the loop stalls while time scale is 0.
                yield return new WaitForSeconds(seconds);
                onLoopAction();
                index++;
                // times 3 calls onLoopAction three times, each after a full interval; times 0 or
                // -1 never breaks, so the loop runs until the component's coroutines stop.
                if (times > 0 && index >= times)
                    break;
            }
        }


        IEnumerator DelayCoroutine(float seconds, System.Action onFinished)
        {
            yield return new WaitForSeconds(seconds);
            onFinished();
        }
    }
}
