/*
 * Attaches a component that waits a number of seconds and then runs one action. NewDelayDo adds it
 * to an object and calls DelayDo, which stores the action and restarts the timer. Update then
 * counts scaled frame time until the delay is reached. The two show-object helpers activate an
 * object first and schedule their action with zero delay, so it runs on a later Update.
 */
using System;
using UnityEngine;

namespace Solraro
{
    /// <summary>
    /// 挂在物体上的一次性延时器：到时执行actionToDo，然后移除自己。
    /// 计时用Time.deltaTime，timeScale为0（暂停）时不走。
    /// 物体或组件未激活时不计时。
    /// </summary>
    public class DelayPlayer : MonoBehaviour
    {
        public Action actionToDo;

        float delaySeconds;
        float passedSeconds;
        bool waiting;

        /// <summary>
        /// 在go上新加一个DelayPlayer，delaySeconds秒后执行delayAction
        /// </summary>
        public static DelayPlayer NewDelayDo(GameObject go, Action delayAction, float delaySeconds)
        {
            DelayPlayer player = go.AddComponent<DelayPlayer>();
            return player.DelayDo(delayAction, delaySeconds);
        }

        public static DelayPlayer NewDelayDo(MonoBehaviour go, Action delayAction, float delaySeconds)
        {
            return NewDelayDo(go.gameObject, delayAction, delaySeconds);
        }

        /// <summary>
        /// delaySeconds秒后执行delayAction。即使为0也要等到下一帧的Update才执行。
        /// </summary>
        public DelayPlayer DelayDo(Action delayAction, float delaySeconds)
        {
            actionToDo = delayAction;
            // Negative delays count as zero; calling DelayDo again before it fires replaces the
            // action and restarts the count.
            this.delaySeconds = Math.Max(0f, delaySeconds);
            passedSeconds = 0;
            waiting = true;
            return this;
        }

        /// <summary>
        /// 因为在unactive的状态下 调用transform方法 会报错，所以先把物体放回出生位置并激活，
        /// 下一帧（已激活后）再执行actionToDoAfterShowGameObject
        /// </summary>
        public void DoAndDelayShowGameObject(GameObject newGameObj, Vector3 bornPosition, Action actionToDoAfterShowGameObject)
        {
            newGameObj.transform.localPosition = bornPosition;
            newGameObj.SetActive(true);
            DelayDo(actionToDoAfterShowGameObject, 0);
        }

        /// <summary>
        /// 同DoAndDelayShowGameObject，但不移动物体：只激活，下一帧再执行actionToDoAfterShowGameObject
        /// </summary>
        public void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject newGameObj, Action actionToDoAfterShowGameObject)
        {
            newGameObj.SetActive(true);
            DelayDo(actionToDoAfterShowGameObject, 0);
        }

        public void Update()
        {
            if (!waiting)
            {
                return;
            }
            passedSeconds += Time.deltaTime;
            // With a zero delay, the first Update already passes this check, since 0 is not below
            // 0.
            if (passedSeconds < delaySeconds)
            {
                return;
            }
            // The waiting flag and the stored action are cleared before the call so the action
            // runs once, and Destroy is requested before the action runs.
            waiting = false;
            Action action = actionToDo;
            actionToDo = null;
            Destroy(this);
            if (action != null)
            {
                action();
            }
        }
    }
}
