// Stand-in for the Unity player loop: the host (stubs/Player or a test) drives frames through
// EngineHost. Engine messages (Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate,
// OnDisable, OnDestroy, ...) are called by name as Unity does; an exception in one is logged and
// the loop goes on. Coroutines, Invoke and delayed Destroy run on game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> gObjects = new List<GameObject>();
        static readonly List<Component> gPendingStart = new List<Component>();
        static readonly List<Coroutine> gCoroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> gInvokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> gDestroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> gMethods = new Dictionary<(Type, string, int), MethodInfo>();
        static int gSuspend;
        static float gFixedAccumulator;

        /// <summary>Called once per fixed step after FixedUpdate (physics).</summary>
        internal static event Action FixedStepHook;
        /// <summary>Called once per frame after Update and coroutines (tweens).</summary>
        internal static event Action UpdateHook;

        // --- the host's calls ---

        /// <summary>Destroys every object and clears time, scenes and queues (a test's fresh start).</summary>
        public static void Reset()
        {
            foreach (GameObject g in gObjects.ToArray()) { g.mDestroyed = true; foreach (Component c in g.mComponents) c.mDestroyed = true; }
            gObjects.Clear(); gPendingStart.Clear(); gCoroutines.Clear(); gInvokes.Clear(); gDestroyQueue.Clear();
            gSuspend = 0; gFixedAccumulator = 0f;
            Time.Reset();
            SceneManager.Reset();
            Resources.Reset();
            Input.Reset();
            PlayerPrefs.Forget();
            ResetHook?.Invoke();
        }
        /// <summary>Lets other stand-ins (message dispatch, pools, tweens) clear their state on Reset.</summary>
        public static event Action ResetHook;

        /// <summary>Runs one frame of dt seconds (unscaled).</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.BeginFrame(dt);
            SceneManager.ProcessLoads();

            gFixedAccumulator += Time.deltaTime;
            while (gFixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                gFixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                RunStarts();
                Broadcast("FixedUpdate");
                FixedStepHook?.Invoke();
                ResumeCoroutines(Phase.Fixed);
            }

            RunStarts();
            Broadcast("Update");
            RunInvokes();
            ResumeCoroutines(Phase.Update);
            UpdateHook?.Invoke();
            Broadcast("LateUpdate");
            ResumeCoroutines(Phase.EndOfFrame);
            ProcessDestroyQueue();
        }

        /// <summary>Runs frames for the given number of game-loop seconds.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0f; t < seconds - 1e-6f; t += dt) Step(dt);
        }

        /// <summary>Holds engine messages while a scene or prefab is laid out; the objects wake
        /// together when the outermost hold ends, with their fields set, as a loaded scene does.</summary>
        public static IDisposable Building() { gSuspend++; return new Hold(); }
        sealed class Hold : IDisposable
        {
            bool mDone;
            public void Dispose()
            {
                if (mDone) return;
                mDone = true;
                if (--gSuspend == 0)
                    foreach (GameObject g in gObjects.Where(g => g.transform.parent == null).ToArray()) Reconcile(g);
            }
        }

        /// <summary>Creates a prefab: an asset object that gets no engine messages, for Instantiate
        /// and Resources.Load.</summary>
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.mAsset = true;
            return go;
        }

        /// <summary>Whether the object belongs to a prefab (an asset, not in any scene).</summary>
        public static bool IsPrefab(GameObject go) => IsAsset(go);

        /// <summary>Every live scene object, for the host's click and screen commands.</summary>
        public static IEnumerable<GameObject> AllObjects(bool includeInactive) => LiveObjects(includeInactive);

        // --- object registry ---

        internal static void Register(GameObject go) => gObjects.Add(go);

        internal static SceneManagement.Scene.Data SceneForNewObject() => SceneManager.BuildingData ?? SceneManager.ActiveData;

        static bool IsAsset(GameObject go) => go.transform.root.gameObject.mAsset;

        internal static IEnumerable<GameObject> LiveObjects(bool includeInactive) =>
            gObjects.Where(g => !g.mDestroyed && !IsAsset(g) && (includeInactive || g.activeInHierarchy)).ToArray();

        // --- lifecycle ---

        internal static void Reconcile(GameObject go)
        {
            if (gSuspend > 0 || go.mDestroyed || IsAsset(go)) return;
            foreach (Component c in go.mComponents.ToArray()) Reconcile(c);
            foreach (Transform child in go.transform.mChildren.ToArray()) Reconcile(child.gameObject);
        }

        internal static void Reconcile(Component c)
        {
            if (gSuspend > 0 || c.mDestroyed || c.gameObject == null || IsAsset(c.gameObject)) return;
            bool active = c.gameObject.activeInHierarchy;
            if (active && !c.mAwoken)
            {
                c.mAwoken = true;
                Call(c, "Awake");
                if (c.mDestroyed) return;
            }
            bool run = active && (!(c is Behaviour b) || b.enabled);
            if (run && !c.mRunning)
            {
                c.mRunning = true;
                Call(c, "OnEnable");
                if (!c.mStarted && !gPendingStart.Contains(c)) gPendingStart.Add(c);
            }
            else if (!run && c.mRunning)
            {
                c.mRunning = false;
                Call(c, "OnDisable");
                if (!active && c is MonoBehaviour mb) StopCoroutines(mb, co => true);
            }
        }

        static void RunStarts()
        {
            while (gPendingStart.Count > 0)
            {
                Component[] batch = gPendingStart.ToArray();
                gPendingStart.Clear();
                foreach (Component c in batch)
                {
                    if (c.mDestroyed || c.mStarted) continue;
                    if (!c.mRunning) continue;
                    c.mStarted = true;
                    object r = Invoke(c, FindMethod(c.GetType(), "Start", 0), null);
                    if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (GameObject g in gObjects.ToArray())
            {
                if (g.mDestroyed || g.mAsset) continue;
                foreach (Component c in g.mComponents.ToArray())
                    if (c is MonoBehaviour && c.mRunning && c.mStarted && !c.mDestroyed) Call(c, message);
            }
        }

        /// <summary>Calls a method by name as the engine does (any access, 0 or 1 argument).
        /// Returns whether the method exists.</summary>
        public static bool Call(Object target, string method, object arg = null)
        {
            MethodInfo m = arg != null ? FindMethod(target.GetType(), method, 1, arg.GetType()) : null;
            if (m != null) { Invoke(target, m, new[] { arg }); return true; }
            m = FindMethod(target.GetType(), method, 0);
            if (m != null) { object r = Invoke(target, m, null); if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, method); return true; }
            if (arg == null && (m = FindMethod(target.GetType(), method, 1)) != null)
            {
                Type p = m.GetParameters()[0].ParameterType;
                Invoke(target, m, new[] { p.IsValueType ? Activator.CreateInstance(p) : null });
                return true;
            }
            return false;
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount, Type argType = null)
        {
            var key = (type, name + (argType != null ? "|" + argType.FullName : ""), argCount);
            if (gMethods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition
                        && (argType == null || m.GetParameters()[0].ParameterType.IsAssignableFrom(argType)));
            gMethods[key] = found;
            return found;
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // --- coroutines ---

        enum Phase { Update, Fixed, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            // A null routine returns null here without an error. Unity's
            // MonoBehaviour.StartCoroutine throws NullReferenceException for a null routine.
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { mOwner = owner, mRoot = routine, mMethodName = methodName };
            co.mStack.Push(routine);
            gCoroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in gCoroutines.Where(c => c.mOwner == (object)owner && match(c)).ToArray()) Finish(co);
        }

        static void Finish(Coroutine co) { co.mDone = true; co.mStack.Clear(); gCoroutines.Remove(co); }

        static void Advance(Coroutine co)
        {
            while (!co.mDone)
            {
                if (co.mOwner.mDestroyed) { Finish(co); return; }
                IEnumerator top = co.mStack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.mDone) return;
                if (!moved)
                {
                    co.mStack.Pop();
                    if (co.mStack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { co.mStack.Push(nested); continue; }
                co.mWait = cur;
                co.mWaitFrame = Time.frameCount;
                co.mWaitUntil = cur is WaitForSeconds w ? Time.time + w.mSeconds : 0f;
                return;
            }
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            object w = co.mWait;
            switch (w)
            {
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == Phase.Fixed;
                default:
                    if (phase != Phase.Update || Time.frameCount <= co.mWaitFrame) return false;
                    switch (w)
                    {
                        case null: return true;
                        case WaitForSeconds _: return Time.time >= co.mWaitUntil - 1e-5f;
                        case Coroutine other: return other.mDone;
                        case AsyncOperation op: return op.isDone;
                        case CustomYieldInstruction cy:
                            try { return !cy.keepWaiting; } catch (Exception e) { Debug.LogException(e); return true; }
                        default: return true;
                    }
            }
        }

        static void ResumeCoroutines(Phase phase)
        {
            foreach (Coroutine co in gCoroutines.ToArray())
                if (!co.mDone && Ready(co, phase)) Advance(co);
        }

        // --- Invoke ---

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            gInvokes.Add((owner, method, Time.time + time, repeat));
        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            gInvokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            gInvokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var inv in gInvokes.ToArray())
            {
                if (!gInvokes.Contains(inv) || Time.time < inv.at - 1e-5f) continue;
                gInvokes.Remove(inv);
                if (inv.owner.mDestroyed) continue;
                if (inv.repeat > 0f) gInvokes.Add((inv.owner, inv.method, inv.at + inv.repeat, inv.repeat));
                if (inv.owner.gameObject.activeInHierarchy || inv.repeat <= 0f) Call(inv.owner, inv.method);
            }
        }

        // --- Destroy ---

        internal static void QueueDestroy(Object obj, float t) => gDestroyQueue.Add((obj, Time.time + t));

        static void ProcessDestroyQueue()
        {
            foreach (var d in gDestroyQueue.ToArray())
            {
                if (Time.time < d.at - 1e-5f) continue;
                gDestroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.mDestroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.mChildren.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.mComponents.ToArray().Reverse()) DestroyComponent(c);
                go.transform.mParent?.mChildren.Remove(go.transform);
                go.mDestroyed = true;
                gObjects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c);
                c.gameObject.mComponents.Remove(c);
            }
            else obj.mDestroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.mRunning) { c.mRunning = false; Call(c, "OnDisable"); }
            if (c.mAwoken) Call(c, "OnDestroy");
            if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvoke(mb, null); }
            c.mDestroyed = true;
        }
    }

    // --- yield instructions ---

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoot;
        internal string mMethodName;
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal int mWaitFrame;
        internal float mWaitUntil;
        internal bool mDone;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float mUntil;
        /// <summary>
        /// The deadline is fixed when the object is constructed, so time spent before the first
        /// yield counts against it and a reused instance does not wait again. Unity's
        /// WaitForSecondsRealtime starts counting at the first keepWaiting check and resets once
        /// the wait ends, which lets one instance be yielded several times.
        /// </summary>
        public WaitForSecondsRealtime(float time) { mUntil = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < mUntil;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> mPredicate;
        public WaitUntil(Func<bool> predicate) { mPredicate = predicate; }
        public override bool keepWaiting => !mPredicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> mPredicate;
        public WaitWhile(Func<bool> predicate) { mPredicate = predicate; }
        public override bool keepWaiting => mPredicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() { progress = 1f; isDone = true; completed?.Invoke(this); }
    }
}
