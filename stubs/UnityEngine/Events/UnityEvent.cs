// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent and
// UnityEvent<T0..T3>): listeners added at run time are kept in order and called by Invoke;
// Unity is not available here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// Keeps run-time listeners per event in adding order; Invoke calls a copy of that list, so
    /// listeners added or removed during a call take effect on the next one.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum PersistentListenerMode
    {
        EventDefined = 0,
        Void = 1,
        Object = 2,
        Int = 3,
        Float = 4,
        String = 5,
        Bool = 6
    }

    public enum UnityEventCallState
    {
        Off = 0,
        EditorAndRuntime = 1,
        RuntimeOnly = 2
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        // 运行时加入的监听（按加入顺序）
        readonly List<Delegate> calls = new List<Delegate>();
        // 持久监听（Inspector 里配置的）在这里没有序列化数据，只保留计数接口
        readonly List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();

        internal void AddCall(Delegate call)
        {
            if (call != null) calls.Add(call);
        }

        internal void RemoveCall(Delegate call)
        {
            if (call == null) return;
            for (int i = calls.Count - 1; i >= 0; i--)
            {
                if (calls[i].Equals(call))
                {
                    calls.RemoveAt(i);
                }
            }
        }

        internal Delegate[] SnapshotCalls()
        {
            return calls.ToArray();
        }

        /// <summary>
        /// Always 0 in this stub, since nothing fills persistent, so the target and method-name
        /// getters give null and empty; Unity reports the listeners set up in the Inspector.
        /// </summary>
        public int GetPersistentEventCount()
        {
            return persistent.Count;
        }

        public Object GetPersistentTarget(int index)
        {
            return index >= 0 && index < persistent.Count ? persistent[index].Key : null;
        }

        public string GetPersistentMethodName(int index)
        {
            return index >= 0 && index < persistent.Count ? persistent[index].Value : string.Empty;
        }

        /// <summary>
        /// Does nothing in this stub; in Unity it sets whether the persistent listener at index is
        /// off, runs at runtime only, or runs in editor and runtime.
        /// </summary>
        public void SetPersistentListenerState(int index, UnityEventCallState state)
        {
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        internal int ListenerCount
        {
            get { return calls.Count; }
        }

        public static MethodInfo GetValidMethodInfo(object obj, string functionName, Type[] argumentTypes)
        {
            if (obj == null) return null;
            return obj.GetType().GetMethod(functionName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, argumentTypes, null);
        }

        public override string ToString()
        {
            return base.ToString() + " " + GetType().FullName;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (var d in SnapshotCalls())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var d in SnapshotCalls())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction<T0, T1> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0, T1> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (var d in SnapshotCalls())
            {
                ((UnityAction<T0, T1>)d)(arg0, arg1);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction<T0, T1, T2> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0, T1, T2> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (var d in SnapshotCalls())
            {
                ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction<T0, T1, T2, T3> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0, T1, T2, T3> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (var d in SnapshotCalls())
            {
                ((UnityAction<T0, T1, T2, T3>)d)(arg0, arg1, arg2, arg3);
            }
        }
    }
}
