using System;
using UnityEngine;

namespace Solraro
{
    /// <summary>
    /// 挂在物体上的一次性延时器：到时执行 actionToDo 后销毁自己。
    /// 物体销毁或未激活时不会执行（与物体的生命周期绑定）
    /// </summary>
    public class DelayPlayer : MonoBehaviour
    {
        public Action actionToDo;

        private float delaySeconds;
        private float timer;
        private bool isWaiting;

        //显示物体：等一帧让物体上的组件（Spine等）完成初始化后再放回原位
        private bool isShowing;
        private int showFrames;
        private GameObject showGameObject;
        private bool moveBack;
        private Vector3 bornPosition;
        //显示前先把物体放到屏幕外
        private static readonly Vector3 hidePosition = new Vector3(100000f, 100000f, 0);

        /// <summary>
        /// 在 go 上新建一个延时器，delaySeconds 秒后执行 delayAction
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
        /// delaySeconds 秒后执行 delayAction；0 秒也要等到下一次 Update
        /// </summary>
        public DelayPlayer DelayDo(Action delayAction, float delaySeconds)
        {
            actionToDo = delayAction;
            this.delaySeconds = delaySeconds;
            timer = 0;
            isWaiting = true;
            return this;
        }

        public void Update()
        {
            if (isShowing)
            {
                UpdateShow();
                return;
            }
            if (!isWaiting)
            {
                return;
            }
            timer += Time.deltaTime;
            if (timer >= delaySeconds)
            {
                isWaiting = false;
                Action action = actionToDo;
                actionToDo = null;
                Destroy(this);
                if (action != null)
                {
                    action();
                }
            }
        }

        /// <summary>
        /// 先在屏幕外激活物体，下一帧放回 bornPosition（本地坐标）再执行回调，
        /// 避免物体刚激活时闪一下未初始化的样子
        /// </summary>
        public void DoAndDelayShowGameObject(GameObject newGameObj, Vector3 bornPosition, Action actionToDoAfterShowGameObject)
        {
            StartShow(newGameObj, true, bornPosition, actionToDoAfterShowGameObject);
        }

        /// <summary>
        /// 激活物体但不移动它，下一帧执行回调
        /// </summary>
        public void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject newGameObj, Action actionToDoAfterShowGameObject)
        {
            StartShow(newGameObj, false, Vector3.zero, actionToDoAfterShowGameObject);
        }

        private void StartShow(GameObject newGameObj, bool moveBack, Vector3 bornPosition, Action action)
        {
            showGameObject = newGameObj;
            this.moveBack = moveBack;
            this.bornPosition = bornPosition;
            actionToDo = action;
            isWaiting = false;
            isShowing = true;
            showFrames = 0;
            if (newGameObj != null)
            {
                if (moveBack)
                {
                    newGameObj.transform.localPosition = hidePosition;
                }
                newGameObj.SetActive(true);
            }
        }

        private void UpdateShow()
        {
            showFrames++;
            if (showFrames < 1)
            {
                return;
            }
            isShowing = false;
            if (showGameObject != null && moveBack)
            {
                showGameObject.transform.localPosition = bornPosition;
            }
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
