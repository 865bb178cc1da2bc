// Stand-in for Unity's player loop: the host (example or test) drives frames; scripts get Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy by reflection on their own methods,
// coroutines and Invoke are resumed, and Destroy takes effect at the end of the frame. An exception
// in a script is logged and that call or coroutine ends, as in Unity. Unity is not available here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        class TimedDestroy
        {
            public Object target;
            public float time;
        }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<TimedDestroy> timedDestroys = new List<TimedDestroy>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> enabledCalled = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        [ThreadStatic] static int creatingAssetDepth;

        /// <summary>Simulated seconds that one frame lasts before timeScale.</summary>
        public static float FrameSeconds = 1f / 30f;

        /// <summary>Raised once per frame after Update and before Invoke and coroutines (tween plug-ins run here).</summary>
        public static event Action FrameUpdate;

        /// <summary>Real milliseconds to sleep after each frame (0 runs frames as fast as possible).</summary>
        public static int SleepMillisecondsPerFrame;

        internal static bool CreatingAsset
        {
            get { return creatingAssetDepth > 0; }
        }

        internal static void BeginAsset() { creatingAssetDepth++; }
        internal static void EndAsset() { creatingAssetDepth--; }

        /// <summary>Called at the start of each frame; engine parts without scripts (web requests, video) finish their work here.</summary>
        internal static event Action FrameStarted;

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            // Game time advances by FrameSeconds each frame however long the frame really took.
            // Unity measures the time between frames.
            Time.Advance(FrameSeconds);
            Input.NextFrame();
            Action hooks = FrameStarted;
            if (hooks != null)
            {
                try { hooks(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            RunStarts();
            // FixedUpdate runs exactly once per frame here. Unity runs it zero or more times per
            // frame to keep a fixed timestep.
            CallAll("FixedUpdate");
            RunStarts();
            CallAll("Update");
            RaiseFrameUpdate();
            RunInvokes();
            ResumeCoroutines(false);
            CallAll("LateUpdate");
            ResumeCoroutines(true);
            // Pending destroys take effect here, after the end-of-frame coroutines. Unity finishes
            // them before rendering, so before WaitForEndOfFrame routines resume.
            RunDestroys();
            if (SleepMillisecondsPerFrame > 0) System.Threading.Thread.Sleep(SleepMillisecondsPerFrame);
        }

        static void RaiseFrameUpdate()
        {
            Action handlers = FrameUpdate;
            if (handlers == null) return;
            try
            {
                handlers();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Runs frames until the count is reached or until returns true.</summary>
        public static int RunFrames(int count, Func<bool> until = null)
        {
            for (int i = 0; i < count; i++)
            {
                if (until != null && until()) return i;
                Frame();
            }
            return count;
        }

        /// <summary>Destroys every scene object and clears all queues, as when the player quits.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear();
            scripts.Clear();
            startQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            timedDestroys.Clear();
            awoken.Clear();
            enabledCalled.Clear();
            started.Clear();
            Time.ResetClock();
            Input.Clear();
        }

        internal static void RegisterRoot(GameObject go)
        {
            if (!roots.Contains(go)) roots.Add(go);
        }

        internal static void UnregisterRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static int RootIndex(GameObject go)
        {
            return roots.IndexOf(go);
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return roots.Where(r => !r.destroyed).ToArray();
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) Collect(root, all);
            return all;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            if (go.destroyed) return;
            all.Add(go);
            foreach (Transform child in go.transform.Children) Collect(child.gameObject, all);
        }

        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            string key = type.FullName + ":" + name + ":" + paramCount;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        static object Call(MonoBehaviour mb, string method, object arg = null, bool withArg = false)
        {
            MethodInfo m = FindMethod(mb.GetType(), method, withArg ? 1 : 0);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, withArg ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, mb);
            }
            catch (Exception e)
            {
                Debug.LogException(e, mb);
            }
            return null;
        }

        internal static bool CallByName(MonoBehaviour mb, string method, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), method, 1) ?? FindMethod(mb.GetType(), method, 0);
            if (m == null) return false;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, mb);
            }
            return true;
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.gameObject.isAsset) return;
            if (!scripts.Contains(mb)) scripts.Add(mb);
            if (c.gameObject.activeInHierarchy) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!awoken.Contains(mb))
            {
                awoken.Add(mb);
                Call(mb, "Awake");
            }
            if (mb.destroyed || !mb.isActiveAndEnabled || enabledCalled.Contains(mb)) return;
            enabledCalled.Add(mb);
            Call(mb, "OnEnable");
            if (!started.Contains(mb) && !startQueue.Contains(mb)) startQueue.Add(mb);
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (!enabledCalled.Remove(mb)) return;
            Call(mb, "OnDisable");
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            CollectActiveScripts(go, list);
            foreach (MonoBehaviour mb in list)
            {
                if (active)
                {
                    if (!scripts.Contains(mb)) scripts.Add(mb);
                    Activate(mb);
                }
                else
                {
                    Deactivate(mb);
                    StopAllCoroutines(mb);
                }
            }
        }

        static void CollectActiveScripts(GameObject go, List<MonoBehaviour> list)
        {
            foreach (Component c in go.ComponentList.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf) CollectActiveScripts(child.gameObject, list);
            }
        }

        internal static void EnabledChanged(Behaviour b, bool nowActive)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.gameObject.isAsset) return;
            if (nowActive) Activate(mb);
            else Deactivate(mb);
        }

        /// <summary>Brings a freshly cloned hierarchy to life: Awake and OnEnable on every script.</summary>
        internal static void SceneObjectCreated(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            CollectAll(go, list);
            foreach (MonoBehaviour mb in list)
            {
                if (!scripts.Contains(mb)) scripts.Add(mb);
            }
            if (!go.activeInHierarchy) return;
            list.Clear();
            CollectActiveScripts(go, list);
            foreach (MonoBehaviour mb in list) Activate(mb);
        }

        static void CollectAll(GameObject go, List<MonoBehaviour> list)
        {
            foreach (Component c in go.ComponentList)
            {
                if (c is MonoBehaviour mb) list.Add(mb);
            }
            foreach (Transform child in go.transform.Children) CollectAll(child.gameObject, list);
        }

        static void RunStarts()
        {
            for (int guard = 0; guard < 100 && startQueue.Count > 0; guard++)
            {
                MonoBehaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.destroyed || started.Contains(mb)) continue;
                    if (!mb.isActiveAndEnabled)
                    {
                        continue;
                    }
                    started.Add(mb);
                    object result = Call(mb, "Start");
                    if (result is IEnumerator routine && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    {
                        StartCoroutine(mb, routine, "Start");
                    }
                }
            }
        }

        static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (mb.destroyed || !started.Contains(mb) || !mb.isActiveAndEnabled) continue;
                if (FindMethod(mb.GetType(), method, 0) == null) continue;
                Call(mb, method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.owner.destroyed)
                {
                    co.done = true;
                    break;
                }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.owner);
                    co.done = true;
                    break;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = current;
                co.yieldFrame = Time.frameCount;
                if (current is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
                break;
            }
            if (co.done) coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            // A coroutine waiting on WaitForFixedUpdate resumes in the ordinary pass after Update
            // and invokes, one frame after it yielded. Unity resumes it right after FixedUpdate.
            if (w == null || w is WaitForFixedUpdate) return Time.frameCount > co.yieldFrame;
            if (w is WaitForSeconds) return Time.time >= co.resumeTime;
            if (w is CustomYieldInstruction c) return !c.keepWaiting;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            return Time.frameCount > co.yieldFrame;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                bool ready;
                try
                {
                    ready = Ready(co, endOfFrame);
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.owner);
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                if (ready) Step(co);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == owner && ReferenceEquals(co.root, routine)) Stop(co);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (ReferenceEquals(co.owner, owner) && co.methodName == methodName) Stop(co);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (ReferenceEquals(co.owner, owner)) Stop(co);
            }
        }

        static void Stop(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (!invokes.Contains(entry)) continue;
                if (entry.owner.destroyed)
                {
                    invokes.Remove(entry);
                    continue;
                }
                if (Time.time < entry.time) continue;
                if (entry.repeat >= 0f) entry.time += Mathf.Max(entry.repeat, FrameSeconds * 0.5f);
                else invokes.Remove(entry);
                if (FindMethod(entry.owner.GetType(), entry.method, 0) == null)
                {
                    Debug.LogError("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.method + " couldn't be called.");
                    continue;
                }
                Call(entry.owner, entry.method);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f) timedDestroys.Add(new TimedDestroy { target = obj, time = Time.time + t });
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void RunDestroys()
        {
            foreach (TimedDestroy td in timedDestroys.ToArray())
            {
                if (Time.time >= td.time)
                {
                    timedDestroys.Remove(td);
                    if (!destroyQueue.Contains(td.target)) destroyQueue.Add(td.target);
                }
            }
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<MonoBehaviour> list = new List<MonoBehaviour>();
                CollectAll(go, list);
                foreach (MonoBehaviour mb in list) Deactivate(mb);
                foreach (MonoBehaviour mb in list)
                {
                    StopAllCoroutines(mb);
                    if (awoken.Remove(mb)) Call(mb, "OnDestroy");
                }
                Transform parent = go.transform.parent;
                if (parent != null) parent.Children.Remove(go.transform);
                else roots.Remove(go);
                MarkDestroyed(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform) return;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Deactivate(mb);
                    StopAllCoroutines(mb);
                    if (awoken.Remove(mb)) Call(mb, "OnDestroy");
                    scripts.Remove(mb);
                    started.Remove(mb);
                }
                if (c.gameObject != null) c.gameObject.RemoveComponent(c);
                c.OnDestroyInternal();
                return;
            }
            obj.OnDestroyInternal();
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.Children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (Component c in go.ComponentList.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    scripts.Remove(mb);
                    started.Remove(mb);
                    enabledCalled.Remove(mb);
                }
                c.OnDestroyInternal();
            }
            go.OnDestroyInternal();
        }
    }
}
