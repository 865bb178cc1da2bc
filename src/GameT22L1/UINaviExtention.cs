/*
 * Keeps one static registry of per-object navigation nodes for the whole program. The Add
 * extension methods fill a node's four neighbours and its select and unselect callbacks, creating
 * the node on first use and returning the object so calls chain. Select is the single place the
 * selection changes: it fires the callbacks and sets EventSystem's selection, which UIEventManager
 * then clicks on Enter. Links are one-way, so a.AddNaviRight(b) does not make a the left neighbour
 * of b.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameT22L1
{
    /// <summary>
    /// 遥控器方向键导航：给物体登记上下左右的相邻物体和选中/取消选中回调（UINaviNode），
    /// SetAsDefaultNavi 选中一个物体，方向键在相邻物体间移动选中。
    /// 选中的物体同时设为 EventSystem 的当前选中物体，UIEventManager 的确认键点击的就是它。
    /// UIEventManager.OnUpdate 每帧调用 OnUpdate 处理方向键，UIEventManager.Destroy 时清空登记。
    /// </summary>
    public static class UINaviExtention
    {
        private static readonly Dictionary<GameObject, UINaviNode> nodes = new Dictionary<GameObject, UINaviNode>();
        /// <summary>
        /// Holds the object last passed to Select. It is not cleared when that object is destroyed,
        /// which Current accounts for.
        /// </summary>
        private static GameObject current;

        /// <summary>
        /// 当前选中的物体；已销毁时为 null
        /// </summary>
        public static GameObject Current
        {
            // Unity's overloaded != treats a destroyed object as null, so this turns such a
            // reference into a true null for callers.
            get { return current != null ? current : null; }
        }

        private static UINaviNode GetNode(GameObject obj)
        {
            UINaviNode node;
            // Any object used with an Add method gets a node, even one that is never navigated to.
            if (!nodes.TryGetValue(obj, out node))
            {
                node = new UINaviNode();
                nodes.Add(obj, node);
            }
            return node;
        }

        public static GameObject AddNaviLeft(this GameObject obj, GameObject target)
        {
            GetNode(obj).leftObj = target;
            return obj;
        }

        public static GameObject AddNaviRight(this GameObject obj, GameObject target)
        {
            GetNode(obj).rightObj = target;
            return obj;
        }

        public static GameObject AddNaviUp(this GameObject obj, GameObject target)
        {
            GetNode(obj).upObj = target;
            return obj;
        }

        public static GameObject AddNaviDown(this GameObject obj, GameObject target)
        {
            GetNode(obj).downObj = target;
            return obj;
        }

        /// <summary>
        /// 物体被选中时调用 callback(obj)；同一个回调重复登记只算一次
        /// </summary>
        public static GameObject AddSelected(this GameObject obj, Action<GameObject> callback)
        {
            UINaviNode node = GetNode(obj);
            // Removing first makes a repeat of an equal delegate a no-op, while a different
            // delegate is added alongside.
            node.onSelected -= callback;
            node.onSelected += callback;
            return obj;
        }

        /// <summary>
        /// 物体失去选中时调用 callback(obj)；同一个回调重复登记只算一次
        /// </summary>
        public static GameObject AddUnSelected(this GameObject obj, Action<GameObject> callback)
        {
            UINaviNode node = GetNode(obj);
            node.onUnSeleced -= callback;
            node.onUnSeleced += callback;
            return obj;
        }

        /// <summary>
        /// 清掉物体的四个方向（回调保留）
        /// </summary>
        public static GameObject ClearNavi(this GameObject obj)
        {
            UINaviNode node;
            // Unregistered objects get no node here, unlike with the Add methods.
            if (nodes.TryGetValue(obj, out node))
            {
                node.Clear();
            }
            return obj;
        }

        /// <summary>
        /// 选中这个物体：原来选中的物体收到取消选中回调，这个物体收到选中回调
        /// </summary>
        public static void SetAsDefaultNavi(this GameObject obj)
        {
            Select(obj);
        }

        /// <summary>
        /// 物体在某个方向上的相邻物体，没有登记时为 null
        /// </summary>
        public static GameObject GetNavi(this GameObject obj, UINaviNodeRelation relation)
        {
            UINaviNode node;
            if (obj == null || !nodes.TryGetValue(obj, out node))
            {
                return null;
            }
            switch (relation)
            {
                case UINaviNodeRelation.Left:
                    return node.leftObj;
                case UINaviNodeRelation.Right:
                    return node.rightObj;
                case UINaviNodeRelation.Up:
                    return node.upObj;
                case UINaviNodeRelation.Down:
                    return node.downObj;
            }
            return null;
        }

        /// <summary>
        /// 从当前选中物体向一个方向移动；该方向没有相邻物体（或它已销毁、未激活）时不动并返回 false
        /// </summary>
        public static bool Navigate(UINaviNodeRelation relation)
        {
            GameObject from = Current;
            if (from == null)
            {
                return false;
            }
            GameObject target = from.GetNavi(relation);
            // A destroyed neighbour also fails this test through Unity's null comparison, so the
            // selection stays put.
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            Select(target);
            return true;
        }

        /// <summary>
        /// 每帧调用：方向键移动选中
        /// </summary>
        public static void OnUpdate()
        {
            // The else-if chain handles at most one direction per frame. Left wins over Right, Up
            // and Down when several are pressed.
            if (GetKeyDown(KeyCodeInput.Left, KeyCode.LeftArrow))
            {
                Navigate(UINaviNodeRelation.Left);
            }
            else if (GetKeyDown(KeyCodeInput.Right, KeyCode.RightArrow))
            {
                Navigate(UINaviNodeRelation.Right);
            }
            else if (GetKeyDown(KeyCodeInput.Up, KeyCode.UpArrow))
            {
                Navigate(UINaviNodeRelation.Up);
            }
            else if (GetKeyDown(KeyCodeInput.Down, KeyCode.DownArrow))
            {
                Navigate(UINaviNodeRelation.Down);
            }
        }

        /// <summary>
        /// 清空所有登记和当前选中
        /// </summary>
        public static void Clear()
        {
            nodes.Clear();
            current = null;
        }

        private static bool GetKeyDown(KeyCodeInput key, KeyCode keyCode)
        {
            // Without an InputMgr instance, the raw Unity arrow key is read instead.
            if (SingletonMono<InputMgr>.Instance != null)
            {
                return SingletonMono<InputMgr>.Instance.GetKeyDown(key);
            }
            return Input.GetKeyDown(keyCode);
        }

        private static void Select(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject previous = Current;
            UINaviNode node;
            // Re-selecting the current object skips the unselect callback but still fires
            // onSelected below.
            if (previous != null && previous != obj && nodes.TryGetValue(previous, out node) && node.onUnSeleced != null)
            {
                node.onUnSeleced(previous);
            }
            // current is set before the callbacks run, so an onSelected handler already sees obj
            // as Current. Unregistered objects are still selected, just without callbacks.
            current = obj;
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(obj);
            }
            if (nodes.TryGetValue(obj, out node) && node.onSelected != null)
            {
                node.onSelected(obj);
            }
        }
    }
}
