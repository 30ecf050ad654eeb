// Stand-in for UnityEngine.Events: UnityEvent with runtime listeners and persistent calls (a
// target and a method name, as a scene wires a button; the host sets them).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase : IEngineCloneable
    {
        internal sealed class PersistentCall
        {
            public Object target;
            public string method;
            public object[] args;
        }

        internal List<PersistentCall> mPersistent = new List<PersistentCall>();
        protected List<Delegate> mListeners = new List<Delegate>();

        /// <summary>Wires a call as a scene would: the method (any access) on the target, with
        /// the given fixed arguments, else the event's own, else none.</summary>
        public void AddPersistentCall(Object target, string method, params object[] args) =>
            mPersistent.Add(new PersistentCall { target = target, method = method, args = args });
        public int GetPersistentEventCount() => mPersistent.Count;
        public string GetPersistentMethodName(int index) => mPersistent[index].method;
        public Object GetPersistentTarget(int index) => mPersistent[index].target;
        public void RemoveAllListeners() => mListeners.Clear();

        protected void Raise(object[] eventArgs)
        {
            foreach (PersistentCall p in mPersistent.ToArray())
            {
                if (!p.target) continue;
                object[] args = p.args.Length > 0 ? p.args : eventArgs;
                MethodInfo m = EngineHost.FindMethod(p.target.GetType(), p.method, args.Length);
                if (m == null && p.args.Length == 0 && (m = EngineHost.FindMethod(p.target.GetType(), p.method, 0)) != null) args = p.args;
                if (m == null) { Debug.LogError("UnityEvent: no method " + p.method + " on " + p.target.name); continue; }
                ParameterInfo[] ps = m.GetParameters();
                object[] conv = args.Select((a, i) => a == null || ps[i].ParameterType.IsInstanceOfType(a) ? a : Convert.ChangeType(a, ps[i].ParameterType)).ToArray();
                // In this stub, an exception thrown by a persistent call or a listener is logged,
                // and the remaining calls still run. Unity's UnityEvent.Invoke does not catch
                // exceptions, so there the exception leaves Invoke and the calls after it are
                // skipped.
                try { m.Invoke(p.target, conv); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
            foreach (Delegate d in mListeners.ToArray())
            {
                try { d.DynamicInvoke(eventArgs); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }

        object IEngineCloneable.CloneWith(Func<object, object> remap)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.mListeners = new List<Delegate>();
            copy.mPersistent = mPersistent.Select(p => new PersistentCall { target = (Object)remap(p.target), method = p.method, args = p.args }).ToList();
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => mListeners.Add(call);
        public void RemoveListener(UnityAction call) => mListeners.Remove(call);
        public void Invoke() => Raise(new object[0]);
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => mListeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => mListeners.Remove(call);
        public void Invoke(T0 arg0) => Raise(new object[] { arg0 });
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => mListeners.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => mListeners.Remove(call);
        public void Invoke(T0 arg0, T1 arg1) => Raise(new object[] { arg0, arg1 });
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => mListeners.Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => mListeners.Remove(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => Raise(new object[] { arg0, arg1, arg2 });
    }
}
