/*
 * Attaches pointer gestures to UI GameObjects through Unity EventTrigger entries. Per-object
 * settings and callbacks live in static dictionaries, one per gesture kind, keyed by the
 * GameObject. The cross-area path is built out in full. AddCrossAreaEvent registers a
 * CrossAreaContent and adds PointerDown, PointerUp and Drag entries. Those entries sort the
 * pointer into one of four 90-degree sectors through remap and drive repeating hover callbacks
 * with an endless DOTween tween. Each Remove*Event strips only the entries listed in that
 * content's own entries list, and Clear must run when everything is done so that all objects are
 * detached and the shared canvas cache is dropped.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using System;

namespace Solraro
{
    /// <summary>
    /// All state here is static, so every GameObject using these extensions shares the same
    /// registries and the same cached canvas until Clear runs.
    /// </summary>
    public static class OtherEx {
      
            /// <summary>
            /// Registries from a GameObject to its gesture content. Each stays null until something
            /// creates it and goes back to null in Clear, so every reader checks for null first. In
            /// this class only AddCrossAreaEvent inserts entries.
            /// </summary>
            public static Dictionary<GameObject, ClickContent> clickContents;
            public static Dictionary<GameObject, DragContent> dragContents;
            public static Dictionary<GameObject, LongPressContent> longPressContents;
            public static Dictionary<GameObject, SlideContent> slideContents;
            public static Dictionary<GameObject, CrossAreaContent> crossAreaContents;
        public static Dictionary<GameObject, RoundContent> roundAreaContents;
   

            /// <summary>
            /// Canvas found by the first successful GetCanvas search. It is returned for every
            /// later call, whatever GameObject is passed, until Clear resets it.
            /// </summary>
            private static RectTransform cacheCanvas;
            /// <summary>
            /// 获取父级Canvas
            /// </summary>
            /// <param name="g"></param>
            /// <returns></returns>
            public static RectTransform GetCanvas(GameObject g)
            {
                if (cacheCanvas != null)
                {
                    return cacheCanvas;
                }

                // The search starts at the parent, so a Canvas on g itself is never considered;
                // each level without a Canvas recurses one step further up the hierarchy.
                Canvas canvas = g.transform.parent.GetComponent<Canvas>();
                if (canvas == null)
                {
                    return GetCanvas(g.transform.parent.gameObject);
                }
                else
                {
                    // Only the RectTransform is kept, since callers use it as the space for
                    // screen-to-local conversions.
                    cacheCanvas = canvas.GetComponent<RectTransform>();
                    return cacheCanvas;
                }
            }
            public static void Clear()
            {
                // The same steps run for each of the six registries: detach every registered
                // object's trigger entries, then empty the dictionary and set it to null.
                if (clickContents != null)
                {
                    foreach (var kv in clickContents)
                    {
                        // Remove*Event looks the content up in the dictionary, so detaching has to
                        // happen before the dictionary is cleared, or the lookup would find
                        // nothing and the entries would stay on the EventTrigger.
                        kv.Key.RemoveClickEvent();
                    }
                    clickContents.Clear();
                    clickContents = null;
                }
                if (dragContents != null)
                {
                    foreach (var kv in dragContents)
                    {
                        kv.Key.RemoveDragEvent();
                    }
                    dragContents.Clear();
                    dragContents = null;
                }
                if (longPressContents != null)
                {
                    foreach (var kv in longPressContents)
                    {
                        kv.Key.RemoveLongPressEvent();
                    }
                    longPressContents.Clear();
                    longPressContents = null;
                }
                if (slideContents != null)
                {
                    foreach (var kv in slideContents)
                    {
                        kv.Key.RemoveSlideEvent();
                    }
                    slideContents.Clear();
                    slideContents = null;
                }
                if (crossAreaContents != null)
                {
                    foreach (var kv in crossAreaContents)
                    {
                        kv.Key.RemoveCrossAreaEvent();
                    }
                    crossAreaContents.Clear();
                    crossAreaContents = null;
                }
                if (roundAreaContents != null)
                {
                    foreach (var kv in roundAreaContents)
                    {
                        kv.Key.RemoveRoundAreaEvent();
                    }
                    roundAreaContents.Clear();
                    roundAreaContents = null;
                }
                // Resetting the cache makes the next GetCanvas call search the hierarchy again
                // instead of returning a canvas from before the Clear.
                cacheCanvas = null;
            }
            /// <summary>
            /// Maps x linearly from [from, to] onto [newFrom, newTo], clamping the fraction to 0..1
            /// so the result stays between newFrom and newTo. For the cross-area call remap(-π, π,
            /// 1, 0, angle): angle 0 (pointing right) gives 0.5, π/2 (up) gives 0.25, -π/2 (down)
            /// gives 0.75, and ±π (left) gives 0 or 1.
            /// </summary>
            public static float remap(float from, float to, float newFrom, float newTo, float x)
            {
                return Mathf.Clamp01((x - from) / (to - from)) * (newTo - newFrom) + newFrom;
            }
        /// <summary>
        /// 初始化，使用结束要调用clear接口
        /// </summary>
        /// <param name="g"></param>
        public static void Init(GameObject g)
        {
            // The destroy callback is handed to DestroyPlayer.DoDestroy only when g has no
            // DestroyPlayer component yet.
            if(g.GetComponent<DestroyPlayer>() == null)
            {
                // The callback closes over g and drops it from every registry that currently
                // exists; it does not touch the EventTrigger entries.
                DestroyPlayer.DoDestroy(g, () => {
                    if (clickContents != null)
                    {
                        if (clickContents.ContainsKey(g))
                        {
                            clickContents.Remove(g);
                        }
                    }
                    if (dragContents != null)
                    {
                        if (dragContents.ContainsKey(g))
                        {
                            dragContents.Remove(g);
                        }
                    }
                    if (longPressContents != null)
                    {
                        if (longPressContents.ContainsKey(g))
                        {
                            longPressContents.Remove(g);
                        }
                    }
                    if (slideContents != null)
                    {
                        if (slideContents.ContainsKey(g))
                        {
                            slideContents.Remove(g);
                        }
                    }
                    if (crossAreaContents != null)
                    {
                        if (crossAreaContents.ContainsKey(g))
                        {
                            crossAreaContents.Remove(g);
                        }
                    }
                    if (roundAreaContents != null)
                    {
                        if (roundAreaContents.ContainsKey(g))
                        {
                            roundAreaContents.Remove(g);
                        }
                    }
                });
            }

        }
        /// <summary>
        /// 获取圆形事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static RoundContent GetRoundAreaEvent(this GameObject g)
        {
            // Returns null both when no round-area registry exists yet and when g has no entry in
            // it.
            if (roundAreaContents == null)
            {
                return null;
            }
            if (roundAreaContents.ContainsKey(g))
            {
                return roundAreaContents[g];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 添加圆形区域事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static RoundContent AddRoundAreaEvent(this GameObject g)
        {
            // Creates a RoundContent targeting g and returns it for chaining with the RoundContent
            // setters.
            RoundContent content = new RoundContent();
            content.target = g;
  

            return content;
        }
        /// <summary>
        /// 获取十字区域事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static CrossAreaContent GetCrossAreaEvent(this GameObject g)
        {
            // Returns the content registered by AddCrossAreaEvent, or null. Because
            // RemoveCrossAreaEvent keeps the dictionary entry, the old content is still returned
            // after a removal.
            if (crossAreaContents == null)
            {
                return null;
            }
            if (crossAreaContents.ContainsKey(g))
            {
                return crossAreaContents[g];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 添加十字区域事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static CrossAreaContent AddCrossAreaEvent(this GameObject g)
        {
            // The registry is created on first use and after each Clear.
            if (crossAreaContents == null)
            {
                crossAreaContents = new Dictionary<GameObject, CrossAreaContent>();
            }
            // A repeated call on the same object first detaches the old entries and unregisters
            // the old content, so at most one cross-area setup is active per object.
            if (crossAreaContents.ContainsKey(g))
            {
                RemoveCrossAreaEvent(g);
                crossAreaContents.Remove(g);
            }
            // Hooks g's removal from the registries to DestroyPlayer.
            Init(g);
            CrossAreaContent content = new CrossAreaContent();
            crossAreaContents.Add(g, content);
            // Used by the PointerDown handler to convert screen points; because of the shared
            // cache it is the first canvas ever found, not necessarily g's own.
            content.canvas = OtherEx.GetCanvas(g);
            EventTrigger et = g.GetComponent<EventTrigger>();
            // An existing EventTrigger is reused, so entries from other gesture kinds on the same
            // object stay. The triggers list is forced non-null because entries are appended to it
            // below.
            if (et == null)
            {
                et = g.AddComponent<EventTrigger>();
                et.triggers = new List<EventTrigger.Entry>();
            }
            if (et.triggers == null)
            {
                et.triggers = new List<EventTrigger.Entry>();
            }

            // Press entry: decides the sector, fires that sector's Pressed callback and starts the
            // hover ticker.
            EventTrigger.Entry ondown = new EventTrigger.Entry();
            ondown.eventID = EventTriggerType.PointerDown;
            ondown.callback.AddListener((x) =>
            {
                // A new press clears the out-of-bounds flag left by an earlier drag, which
                // re-enables the PointerUp and Drag handlers.
                content.hasOut = false;
                PointerEventData interView = (PointerEventData)x;
                Vector2 po = interView.position;
                Vector2 newPos = Vector2.zero;
                // The pointer lands in canvas space but is measured from g's localPosition, which
                // is in its parent's space; the two agree when g's parent space matches the
                // canvas, for example when g is a direct child of it.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(content.canvas, po, interView.enterEventCamera, out newPos);
                // Vector3.Normalize returns zero for a near-zero vector, so a press exactly on g's
                // position gives Atan2(0, 0) = 0, value 0.5, and counts as right.
                Vector2 dir = (Vector2)Vector3.Normalize(newPos - new Vector2(g.transform.localPosition.x, g.transform.localPosition.y));
                float value = remap(-Mathf.PI, Mathf.PI, 1, 0, Mathf.Atan2(dir.y, dir.x));
                // Any hover tween from an earlier press is killed without completing, so two hover
                // tickers never run at once.
                if (content.tweener != null)
                {
                    content.tweener.Kill(false);
                    content.tweener = null;
                }
                int curDir = 1;
                // Four sectors 0.25 wide, centred on 0/1 (left), 0.25 (up), 0.5 (right) and 0.75
                // (down). A value on a shared edge such as 0.125 goes to the first branch that
                // matches, here left. Direction codes: 1 right, 2 up, 3 left, 4 down.
                if (value >= 0 && value <= 0.125 || (value <= 1 && value >= 0.875f))
                {
                    if (content.onLeftPressed != null)
                    {
                        content.onLeftPressed();
                    }
                    curDir = 3;
                }
                else if (value >= 0.125f && value <= 0.375f)
                {
                    if (content.onUpPressed != null)
                    {
                        content.onUpPressed();
                    }
                    curDir = 2;
                }
                else if (value >= 0.375f && value <= 0.625f)
                {
                    if (content.onRightPressed != null)
                    {
                        content.onRightPressed();
                    }
                    curDir = 1;

                }
                else if (value >= 0.625 && value <= 0.875)
                {
                    if (content.onDownPressed != null)
                    {
                        content.onDownPressed();
                    }
                    curDir = 4;
                }
                content.lastDir = curDir;
                float tweenValue = 0;
                // Tweens a throwaway local from 0 toward float.MaxValue over float.MaxValue
                // seconds, so it never finishes in practice and acts only as a per-update ticker.
                // OnUpdate reads content.lastDir on every tick, so when Drag changes the sector,
                // the hover callback switches without a restart. PointerUp, leaving the rect, a
                // new press or RemoveCrossAreaEvent kills it.
                content.tweener = DOTween.To(() => tweenValue, (v) =>
                {
                    tweenValue = v;
                }, float.MaxValue, float.MaxValue).OnUpdate(() =>
                {
                    if (content.lastDir == 1)
                    {
                        if (content.onRightHover != null)
                        {
                            content.onRightHover();
                        }
                    }
                    else if (content.lastDir == 2)
                    {
                        if (content.onUpHover != null)
                        {
                            content.onUpHover();
                        }
                    }
                    else if (content.lastDir == 3)
                    {
                        if (content.onLeftHover != null)
                        {
                            content.onLeftHover();
                        }
                    }
                    else if (content.lastDir == 4)
                    {
                        if (content.onDownHover != null)
                        {
                            content.onDownHover();
                        }
                    }
                });
                content.lastDir = curDir;
            });
            // Each entry is also recorded in content.entries, which is how RemoveCrossAreaEvent
            // later finds and removes exactly these entries and leaves others alone.
            et.triggers.Add(ondown);
            content.entries.Add(ondown);


            // Second PointerDown entry, added after the direction entry. EventTrigger runs entries
            // in list order, so onPointerDown fires after the sector's Pressed callback.
            EventTrigger.Entry ondown2 = new EventTrigger.Entry();
            ondown2.eventID = EventTriggerType.PointerDown;
            ondown2.callback.AddListener((x) =>
            {
                if (content.onPointerDown != null)
                {
                    content.onPointerDown();
                }
            });
            et.triggers.Add(ondown2);
            content.entries.Add(ondown2);

          


            // Release entry: stops hover, then fires the Up callback of the last sector followed
            // by the general onPointerUp.
            EventTrigger.Entry onup = new EventTrigger.Entry();
            onup.eventID = EventTriggerType.PointerUp;
            onup.callback.AddListener((x) =>
            {
                // If a drag already left g's rect, the Drag handler has fired the Up callbacks and
                // stopped hover; returning here keeps them from firing twice.
                if (content.hasOut)
                {
                    return;
                }
                if (content.tweener != null)
                {
                    content.tweener.Kill(false);
                    content.tweener = null;
                }
                if (content.lastDir == 1)
                {
                    if (content.onRightUp != null)
                    {
                        content.onRightUp();
                    }
                }
                else if (content.lastDir == 2)
                {
                    if (content.onUpUp != null)
                    {
                        content.onUpUp();
                    }
                }
                else if (content.lastDir == 3)
                {
                    if (content.onLeftUp != null)
                    {
                        content.onLeftUp();
                    }
                }
                else if (content.lastDir == 4)
                {
                    if (content.onDownUp != null)
                    {
                        content.onDownUp();
                    }
                }
                if (content.onPointerUp != null)
                {
                    content.onPointerUp();
                }
            });
            et.triggers.Add(onup);
            content.entries.Add(onup);


            // Drag entry: ends the gesture when the pointer leaves g's rect, otherwise tracks
            // sector changes.
            EventTrigger.Entry ondrag = new EventTrigger.Entry();
            ondrag.eventID = EventTriggerType.Drag;
            ondrag.callback.AddListener((x) =>
            {
                if (content.hasOut)
                {
                    return;
                }
                PointerEventData interView = (PointerEventData)x;
                Vector2 po = interView.position;
                Vector2 newPos = Vector2.zero;
                // Unlike PointerDown, the pointer is converted into g's own rect space, so the
                // position is relative to g's pivot and can be tested directly against its rect.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(g.transform as RectTransform, po, interView.enterEventCamera, out newPos);
                bool con = g.GetComponent<RectTransform>().rect.Contains(newPos);
                // Leaving the rect ends the gesture early: hover stops, the last sector's Up
                // callback and onPointerUp fire, and hasOut blocks further Drag and PointerUp
                // handling until the next press. Moving back inside does not resume it.
                if (!con)
                {

                    content.hasOut = true;
                    if (content.tweener != null)
                    {
                        content.tweener.Kill(false);
                        content.tweener = null;
                    }
                    if (content.lastDir == 1)
                    {
                        if (content.onRightUp != null)
                        {
                            content.onRightUp();
                        }
                    }
                    else if (content.lastDir == 2)
                    {
                        if (content.onUpUp != null)
                        {
                            content.onUpUp();
                        }
                    }
                    else if (content.lastDir == 3)
                    {
                        if (content.onLeftUp != null)
                        {
                            content.onLeftUp();
                        }
                    }
                    else if (content.lastDir == 4)
                    {
                        if (content.onDownUp != null)
                        {
                            content.onDownUp();
                        }
                    }
                    if (content.onPointerUp != null)
                    {
                        content.onPointerUp();
                    }
                    return;
                }
                // Direction is taken from the pivot. For example, newPos (0, 30) gives dir (0, 1),
                // angle π/2, value 0.25, so the sector is up.
                Vector2 dir = (Vector2)Vector3.Normalize(newPos);
                float value = remap(-Mathf.PI, Mathf.PI, 1, 0, Mathf.Atan2(dir.y, dir.x));
                int curDir = 1;
                // Same sector boundaries as on press, but each Pressed callback fires only when
                // the sector differs from lastDir, so moving within one sector does not repeat it.
                // curDir is set before the null check, so lastDir still updates when no callback
                // is assigned.
                if (value >= 0 && value <= 0.125 || (value <= 1 && value >= 0.875f))
                {
                    curDir = 3;
                    if (content.onLeftPressed != null)
                    {
                        if (content.lastDir != curDir)
                        {
                            content.onLeftPressed();
                        }
                    }
                }
                else if (value >= 0.125f && value <= 0.375f)
                {
                    curDir = 2;
                    if (content.onUpPressed != null)
                    {
                        if (content.lastDir != curDir)
                        {
                            content.onUpPressed();
                        }
                    }
                }
                else if (value >= 0.375f && value <= 0.625f)
                {
                    curDir = 1;
                    if (content.onRightPressed != null)
                    {
                        if (content.lastDir != curDir)
                        {
                            content.onRightPressed();

                        }
                    }

                }
                else if (value >= 0.625 && value <= 0.875)
                {
                    curDir = 4;
                    if (content.onDownPressed != null)
                    {
                        if (content.lastDir != curDir)
                        {
                            content.onDownPressed();
                        }
                    }
                }
                // Updating lastDir here also retargets the running hover ticker and decides which
                // Up callback the release fires.
                content.lastDir = curDir;
            });
            et.triggers.Add(ondrag);
            content.entries.Add(ondrag);
            return content;
        }
        /// <summary>
        /// 获取长按事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static LongPressContent GetLongPressEvent(this GameObject g)
        {
            if (longPressContents == null)
            {
                return null;
            }
            if (longPressContents.ContainsKey(g))
            {
                return longPressContents[g];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 添加长按事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static LongPressContent AddLongPressEvent(this GameObject g)
        {
            LongPressContent content = new LongPressContent();
            content.target = g;
        
            return content;
        }
        /// <summary>
        /// 获取滑动事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static SlideContent GetSlideEvent(this GameObject g)
        {
            if (slideContents == null)
            {
                return null;
            }
            if (slideContents.ContainsKey(g))
            {
                return slideContents[g];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 添加滑动事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static SlideContent AddSlideEvent(this GameObject g)
        {
            SlideContent content = new SlideContent();
            content.target = g;
          
            return content;
        }
        /// <summary>
        /// Returns 1 when x is below v and -1 otherwise, including when x equals v.
        /// </summary>
        private static int Step(float x, float v)
        {
            if (x < v)
            {
                return 1;
            }
            return -1;
        }




        /// <summary>
        /// 获取拖拽事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static DragContent GetDragEvent(this GameObject g)
        {
            if (dragContents == null)
            {
                return null;
            }
            if (dragContents.ContainsKey(g))
            {
                return dragContents[g];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 添加拖拽事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static DragContent AddDragEvent(this GameObject g)
        {
            DragContent content = new DragContent();
            content.target = g;


 
        
            return content;
        }
        /// <summary>
        /// 获取点击事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static ClickContent GetClickEvent(this GameObject g)
        {
            if (clickContents == null)
            {
                return null;
            }
            if (clickContents.ContainsKey(g))
            {
                return clickContents[g];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 添加点击事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static ClickContent AddClickEvent(this GameObject g)
        {
            ClickContent content = new ClickContent();
            content.target = g;

      
            return content;
        }

        /// <summary>
        /// 删除圆形区域事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static void RemoveRoundAreaEvent(this GameObject g)
        {
            // The early returns turn removal into a no-op for objects that were never registered
            // and for any registry that Clear has set to null.
            if (roundAreaContents == null)
            {
                return;
            }
            if (!roundAreaContents.ContainsKey(g))
            {
                return;
            }
            // Only the triggers and the running objects are torn down here; the registry entry for
            // g stays.
            RoundContent content = roundAreaContents[g];
            EventTrigger et = g.GetComponent<EventTrigger>();
            if (et != null)
            {
                List<EventTrigger.Entry> entries = et.triggers;
                // Walks the trigger list forward. After RemoveAt the next entry slides into index
                // i, so i-- makes the loop examine that index again. Entries not listed in this
                // content are kept.
                for (int i = 0; i < entries.Count; i++)
                {
                    if (content.entries.Contains(entries[i]))
                    {
                        content.entries.Remove(entries[i]);
                        entries.RemoveAt(i);
                        i--;
                    }
                }
            }
            if (content.tweener != null)
            {
                content.tweener.Kill(false);
            }
            if (content.updatePlayer != null)
            {
                GameObject.DestroyImmediate(content.updatePlayer);
            }
            // The front object is put back at g's world position.
            if(content.frontObject!= null)
            {
                content.frontObject.transform.position = g.transform.position;
            }
            content = null;
        }

        /// <summary>
        /// 删除十字区域事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static void RemoveCrossAreaEvent(this GameObject g)
        {
            if (crossAreaContents == null)
            {
                return;
            }
            if (!crossAreaContents.ContainsKey(g))
            {
                return;
            }
            CrossAreaContent content = crossAreaContents[g];
            content.target = g;
            // Kill(false) stops the hover ticker without running completion, so no further hover
            // callbacks fire. The registry entry is kept, so GetCrossAreaEvent still returns this
            // content afterwards.
            if (content.tweener != null)
            {
                content.tweener.Kill(false);
                content.tweener = null;
            }
            EventTrigger et = g.GetComponent<EventTrigger>();
            if (et != null)
            {
                List<EventTrigger.Entry> entries = et.triggers;
                for (int i = 0; i < entries.Count; i++)
                {
                    if (content.entries.Contains(entries[i]))
                    {
                        content.entries.Remove(entries[i]);
                        entries.RemoveAt(i);
                        i--;
                    }
                }
            }
            content = null;
        }

        /// <summary>
        /// 删除长按事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static void RemoveLongPressEvent(this GameObject g)
        {
            if (longPressContents == null)
            {
                return;
            }
            if (!longPressContents.ContainsKey(g))
            {
                return;
            }
            LongPressContent content = longPressContents[g];
            EventTrigger et = g.GetComponent<EventTrigger>();
            if (et != null)
            {
                List<EventTrigger.Entry> entries = et.triggers;
                for (int i = 0; i < entries.Count; i++)
                {
                    if (content.entries.Contains(entries[i]))
                    {
                        content.entries.Remove(entries[i]);
                        entries.RemoveAt(i);
                        i--;
                    }
                }
            }
            if (content.tweener != null)
            {
                // Kill(true) completes the tween before killing it, unlike the round and cross
                // removals, which pass false.
                content.tweener.Kill(true);
            }
            content = null;
        }

        /// <summary>
        /// 删除滑动事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static void RemoveSlideEvent(this GameObject g)
        {
            if (slideContents == null)
            {
                return;
            }
            if (!slideContents.ContainsKey(g))
            {
                return;
            }
            // Only trigger entries are removed; the content stays in slideContents.
            SlideContent content = slideContents[g];
            EventTrigger et = g.GetComponent<EventTrigger>();
            if (et != null)
            {
                List<EventTrigger.Entry> entries = et.triggers;
                for (int i = 0; i < entries.Count; i++)
                {
                    if (content.entries.Contains(entries[i]))
                    {
                        content.entries.Remove(entries[i]);
                        entries.RemoveAt(i);
                        i--;
                    }
                }
            }
            content = null;
        }

        /// <summary>
        /// 删除拖拽事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static void RemoveDragEvent(this GameObject g)
        {
            if (dragContents == null)
            {
                return;
            }
            if (!dragContents.ContainsKey(g))
            {
                return;
            }
            DragContent content = dragContents[g];
            EventTrigger et = g.GetComponent<EventTrigger>();
            if (et != null)
            {
                List<EventTrigger.Entry> entries = et.triggers;
                for (int i = 0; i < entries.Count; i++)
                {
                    if (content.entries.Contains(entries[i]))
                    {
                        content.entries.Remove(entries[i]);
                        entries.RemoveAt(i);
                        i--;
                    }
                }
            }
            content = null;
        }

        /// <summary>
        /// 删除点击事件
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public static void RemoveClickEvent(this GameObject g)
        {
            if (clickContents == null)
            {
                return;
            }
            if (!clickContents.ContainsKey(g))
            {
                return;
            }

            ClickContent content = clickContents[g];
            EventTrigger et = g.GetComponent<EventTrigger>();
            if (et != null)
            {
                List<EventTrigger.Entry> entries = et.triggers;
                for (int i = 0; i < entries.Count; i++)
                {
                    if (content.entries.Contains(entries[i]))
                    {
                        content.entries.Remove(entries[i]);
                        entries.RemoveAt(i);
                        i--;
                    }
                }
            }
            content = null;
        }
    }


    /// <summary>
    /// Round-area settings and callbacks. Each setter assigns its field and returns this, so calls
    /// can be chained after AddRoundAreaEvent.
    /// </summary>
    public class RoundContent
    {
        public RectTransform canvas;
        /// <summary>
        /// Trigger entries owned by this gesture. The constructor creates the list because
        /// RemoveRoundAreaEvent calls Contains on it.
        /// </summary>
        public List<EventTrigger.Entry> entries;
        /// <summary>
        /// RemoveRoundAreaEvent moves it back to the target's position; Update pins it to
        /// frontObjectWorldPosition.
        /// </summary>
        public GameObject frontObject;
        public Vector3 frontObjectWorldPosition;
        /// <summary>
        /// RemoveRoundAreaEvent destroys it with DestroyImmediate.
        /// </summary>
        public UpdatePlayer updatePlayer;
        public float strength;
        public GameObject target;
        public bool canPress;
        /// <summary>
        /// RemoveRoundAreaEvent kills it without completion.
        /// </summary>
        public Tweener tweener;
        public System.Action<Vector3, float> onDirection;
        public System.Action onPointerDown;
        public System.Action onPointerUp;
        //是否自动归位
        public bool autoReturn = true;
        //归位时间
        public float returnTime = 0.2f;
        //最大距离半径
        public float maxDistance = 50;
        public RoundContent()
        {
            entries = new List<EventTrigger.Entry>();
        }
        public RoundContent SetCanPress(bool canPress)
        {
            this.canPress = canPress;
            return this;
        }
        public RoundContent OnDirection(System.Action<Vector3, float> action)
        {
            this.onDirection = action;
            return this;
        }
        public RoundContent OnPointerDown(Action action)
        {
            this.onPointerDown = action;
            return this;
        }
        public RoundContent OnPointerUp(Action action)
        {
            this.onPointerUp = action;
            return this;
        }
        /// <summary>
        /// 设置前置物体
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public RoundContent SetFrontObject(GameObject g)
        {
            // The object passed in must carry a Graphic, since the result of
            // GetComponent<Graphic>() is dereferenced directly.
            this.frontObject = g;
            //前置物体，关闭交互
            (frontObject.GetComponent<Graphic>()).raycastTarget = false;
           
            return this;
        }
        /// <summary>
        /// 设置前置物体自动归位属性
        /// </summary>
        /// <param name="isAutoReturn"></param>
        /// <param name="returntime"></param>
        /// <returns></returns>
        public RoundContent SetAutoReturn(bool isAutoReturn, float returntime = 0.2f)
        {
            this.autoReturn = isAutoReturn;
            this.returnTime = returntime;
            return this;
        }
        /// <summary>
        /// 设置前置物体最大距离
        /// </summary>
        /// <param name="maxdistance"></param>
        /// <returns></returns>
        public RoundContent SetMaxDistance(float maxdistance)
        {
            // Stores the argument squared; for example, SetMaxDistance(10) sets maxDistance to
            // 100.
            this.maxDistance = maxdistance * maxdistance;
            return this;
        }
        /// <summary>
        /// Re-applies frontObjectWorldPosition on each call; does nothing without a front object.
        /// </summary>
        public void Update()
        {
            if (frontObject != null)
            {
                frontObject.transform.position = frontObjectWorldPosition;
            }
        }
    }
    /// <summary>
    /// Slide settings and callbacks, filled through chained setters after AddSlideEvent. The four
    /// directional end callbacks take no arguments, while endSlide receives a Vector3.
    /// </summary>
    public class SlideContent
    {
        public RectTransform canvas;
        public Vector3 basePosition;
        public Vector3 lastDirection;
        public System.Action beginSlide;
        public System.Action<Vector3> onSlide;
        public System.Action<Vector3> endSlide;
        public System.Action endSlideRight;
        public System.Action endSlideUp;
        public System.Action endSlideLeft;
        public System.Action endSlideDown;

        public float xLength;
        public float yLength;
        public float length;
        /// <summary>
        /// Trigger entries owned by this gesture. RemoveSlideEvent removes exactly these from the
        /// object's EventTrigger.
        /// </summary>
        public List<EventTrigger.Entry> entries;
        public GameObject target;
        public bool canSlide;
        public SlideContent()
        {
            entries = new List<EventTrigger.Entry>();
        }
        /// <summary>
        /// 设置是否可拖拽
        /// </summary>
        /// <param name="canSlide"></param>
        /// <returns></returns>
        public SlideContent SetCanSlide(bool canSlide)
        {
            this.canSlide = canSlide;
            return this;
        }
        /// <summary>
        /// 开始滑动
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public SlideContent BeginSlide(System.Action action)
        {
            beginSlide = action;
            return this;
        }
        /// <summary>
        /// 滑动中
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public SlideContent OnSlide(System.Action<Vector3> action)
        {
            onSlide = action;
            return this;
        }
        /// <summary>
        /// 结束滑动
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public SlideContent EndSlide(System.Action<Vector3> action)
        {
            endSlide = action;
            return this;
        }
        /// <summary>
        ///在xLength方向上滑动
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public SlideContent EndSlideRight(System.Action action)
        {
            endSlideRight = action;
            return this;
        }
        public SlideContent EndSlideUp(System.Action action)
        {
            endSlideUp = action;
            return this;
        }
        public SlideContent EndSlideLeft(System.Action action)
        {
            endSlideLeft = action;
            return this;
        }
        public SlideContent EndSlideDown(System.Action action)
        {
            endSlideDown = action;
            return this;
        }
    }
}
