/*
 * Turns pointer clicks and the remote's Enter key into one click handler per object.
 * AddOnClickHandler records the handler and hooks a UIEventLisner on the object. OnUpdate, called
 * each frame, first lets UINaviExtention move the selection with the arrow keys, then clicks the
 * EventSystem selection when Enter goes down. Both paths end in Click, which looks the handler up
 * again, so replacing or removing one takes effect at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameT22L1
{
    /// <summary>
    /// 选项点击管理：给物体加上点击监听，点击或遥控器确认键选中它时调用处理方法。
    /// 游戏在出题期间每帧调用 OnUpdate 处理确认键，退出时 Destroy 并丢掉单例
    /// </summary>
    public class UIEventManager
    {
        private readonly Dictionary<GameObject, OnClick> handlers = new Dictionary<GameObject, OnClick>();
        private readonly Dictionary<GameObject, PointerClickHandler> pointerHandlers = new Dictionary<GameObject, PointerClickHandler>();

        /// <summary>
        /// 物体被点击时调用 handler(obj)；同一物体再次加入时替换原来的处理方法
        /// </summary>
        public void AddOnClickHandler(GameObject obj, OnClick handler)
        {
            if (obj == null)
            {
                return;
            }
            // Removing first unhooks any earlier pointer delegate, so an object that is added
            // again never fires twice.
            RemoveOnClickHandler(obj);
            handlers[obj] = handler;

            UIEventLisner lisner = obj.GetComponent<UIEventLisner>();
            if (lisner == null)
            {
                lisner = obj.AddComponent<UIEventLisner>();
            }
            // The lambda captures obj and is stored so that RemoveOnClickHandler can subtract this
            // same delegate later.
            PointerClickHandler pointerHandler = eventData => Click(obj);
            lisner.PointerClickHandler += pointerHandler;
            pointerHandlers[obj] = pointerHandler;
        }

        public void RemoveOnClickHandler(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            PointerClickHandler pointerHandler;
            if (pointerHandlers.TryGetValue(obj, out pointerHandler))
            {
                UIEventLisner lisner = obj.GetComponent<UIEventLisner>();
                if (lisner != null)
                {
                    lisner.PointerClickHandler -= pointerHandler;
                }
                pointerHandlers.Remove(obj);
            }
            handlers.Remove(obj);
        }

        /// <summary>
        /// 每帧调用：按下确认键时，点击当前选中的已登记物体
        /// </summary>
        public void OnUpdate()
        {
            //方向键在登记的相邻物体间移动选中
            UINaviExtention.OnUpdate();
            // Navigation above runs every frame. Only the click below depends on Enter, and it
            // does nothing while InputMgr has no instance.
            if (SingletonMono<InputMgr>.Instance == null || !SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                return;
            }
            if (EventSystem.current == null)
            {
                return;
            }
            GameObject selected = EventSystem.current.currentSelectedGameObject;
            // Only registered objects are clicked, so Enter on an unrelated selected button is
            // ignored here.
            if (selected != null && handlers.ContainsKey(selected))
            {
                Click(selected);
            }
        }

        private void Click(GameObject obj)
        {
            OnClick handler;
            if (handlers.TryGetValue(obj, out handler) && handler != null)
            {
                handler(obj);
            }
        }

        /// <summary>
        /// 移除所有监听
        /// </summary>
        public void Destroy()
        {
            // Keys are copied first because RemoveOnClickHandler changes the dictionaries, which
            // would break enumerating them directly.
            List<GameObject> objs = new List<GameObject>(handlers.Keys);
            foreach (GameObject obj in objs)
            {
                //已销毁的物体只清掉登记
                if (obj == null)
                {
                    handlers.Remove(obj);
                    pointerHandlers.Remove(obj);
                    continue;
                }
                RemoveOnClickHandler(obj);
            }
            handlers.Clear();
            pointerHandlers.Clear();
            // The navigation registry is static and shared, so this also drops every link
            // registered anywhere and the current selection.
            UINaviExtention.Clear();
        }
    }
}
