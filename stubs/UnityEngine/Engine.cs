// Stand-in for the Unity engine's player loop: the host-facing Engine class (frames, virtual clock, scene builder
// hook, prefab script table, reset) and the script life cycle it drives (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy, coroutines, Invoke, deferred Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        public const float FrameTime = 1f / 60f;

        // Resources path (or its last segment) -> script class name, for prefabs whose name differs from their script.
        public static Dictionary<string, string> PrefabScripts = new Dictionary<string, string>();
        // Builds the roots of the scene with this index (Application.LoadLevel*).
        public static Action<int> SceneBuilder;
        // the host's part: fills in a blank prefab as its prefab file would, once it is built
        public static Action<string, GameObject> PrefabBuilt;
        // Where Debug output goes.
        public static Action<string> LogSink = line => Console.Error.WriteLine(line);
        // URLs passed to Application.OpenURL.
        public static readonly List<string> OpenedURLs = new List<string>();
        // Set by Application.Quit.
        public static bool QuitRequested;
        // Other stand-ins forget their state here.
        public static event Action Resetting;

        internal static double time;
        internal static double unscaledTime;
        internal static double sinceStartup;
        internal static int frameCount;
        internal static float timeScale = 1f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<double, Object>> timedDestroys = new List<KeyValuePair<double, Object>>();
        private static readonly List<SceneLoad> sceneLoads = new List<SceneLoad>();

        private class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float rate;
        }

        private class SceneLoad
        {
            public AsyncOperation operation;
            public int index;
            public bool additive;
        }

        /// <summary>
        /// Each call advances the clocks by exactly FrameTime, with time scaled by timeScale.
        /// Unlike Unity's player loop, there is no FixedUpdate, physics or rendering step.
        /// </summary>
        public static void Frame()
        {
            WWW.Settle();
            RunSceneLoads();
            frameCount++;
            unscaledTime += FrameTime;
            sinceStartup += FrameTime;
            time += FrameTime * timeScale;
            RunStarts();
            RunInvokes();
            RunUpdates("Update");
            RunCoroutines(false);
            RunUpdates("LateUpdate");
            RunDestroys();
            RunCoroutines(true);
            RunDestroys();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        public static void Run(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        }

        public static IEnumerable<GameObject> Roots()
        {
            return SceneRoots();
        }

        public static void Reset()
        {
            if (Resetting != null)
            {
                Resetting();
            }
            WWW.DropAll();
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            timedDestroys.Clear();
            sceneLoads.Clear();
            prefabs.Clear();
            assets.Clear();
            time = 0;
            unscaledTime = 0;
            frameCount = 0;
            timeScale = 1f;
            PlayerPrefs.Forget();
            Random.InitState(0);
            OpenedURLs.Clear();
            QuitRequested = false;
        }

        // ---- objects and scene ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static List<GameObject> SceneRoots()
        {
            return objects.FindAll(go => !go.isAsset && !go.destroyed && go.transform.parentTransform == null);
        }

        // Scene objects, depth first from the roots.
        internal static IEnumerable<GameObject> SceneObjects()
        {
            Stack<Transform> stack = new Stack<Transform>();
            List<GameObject> roots = SceneRoots();
            for (int i = roots.Count - 1; i >= 0; i--)
            {
                stack.Push(roots[i].transform);
            }
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--)
                {
                    stack.Push(t.children[i]);
                }
            }
        }

        internal static void MoveRootToEnd(GameObject go)
        {
            objects.Remove(go);
            objects.Add(go);
        }

        internal static int RootIndex(GameObject go)
        {
            return SceneRoots().IndexOf(go);
        }

        internal static bool CanAdd(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
        }

        private static Component FindComponent(GameObject go, Type type)
        {
            foreach (Component c in go.components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        // full: a script added by AddComponent (required components, blank parts, Awake); otherwise a bare one (clones).
        internal static Component AddComponentInternal(GameObject go, Type type, bool full)
        {
            if (go.components.Count > 0 && typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            if (!CanAdd(type))
            {
                Debug.LogError("AddComponent: '" + type + "' is not a component type that can be added.");
                return null;
            }
            if (full)
            {
                foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                {
                    foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    {
                        if (needed != null && FindComponent(go, needed) == null)
                        {
                            AddComponentInternal(go, needed, true);
                        }
                    }
                }
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
                // as in Unity, a script whose field initializer throws is still added (its own fields left unset)
                c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                type.BaseType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(c, null);
            }
            c.owner = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                behaviours.Add(mb);
            }
            if (full)
            {
                if (go.blank)
                {
                    Fill(c);
                }
                if (mb != null && go.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
            return c;
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (!mb.destroyed && mb.enabledFlag && !mb.live && mb.owner.activeInHierarchy)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour mb)
        {
            if (mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now)
            {
                return;
            }
            if (now)
            {
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                {
                    Wake(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelfFlag && go.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Sleep(mb);
                    StopCoroutines(mb, co => true);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelfFlag)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.owner == null || !mb.owner.activeInHierarchy)
            {
                return;
            }
            if (mb.enabledFlag)
            {
                Wake(mb);
            }
            else
            {
                Sleep(mb);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0f)
            {
                timedDestroys.Add(new KeyValuePair<double, Object>(time + t, obj));
            }
            else if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<double, Object> entry in timedDestroys.ToArray())
            {
                if (time >= entry.Key - 1e-9)
                {
                    timedDestroys.Remove(entry);
                    QueueDestroy(entry.Value, 0f);
                }
            }
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                CallDestroy(go);
                MarkDestroyed(go);
                Transform parent = go.transform.parentTransform;
                if (parent != null)
                {
                    parent.children.Remove(go.transform);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Sleep(mb);
                    CallDestroy(mb);
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void CallDestroy(MonoBehaviour mb)
        {
            StopCoroutines(mb, co => true);
            CancelInvoke(mb, null);
            if (mb.awoken)
            {
                Call(mb, "OnDestroy");
            }
        }

        private static void CallDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                {
                    CallDestroy(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                CallDestroy(child.gameObject);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    behaviours.Remove(mb);
                    StopCoroutines(mb, co => true);
                    CancelInvoke(mb, null);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        // ---- scenes ----

        internal static AsyncOperation LoadScene(int index, bool additive)
        {
            AsyncOperation op = new AsyncOperation();
            sceneLoads.Add(new SceneLoad { operation = op, index = index, additive = additive });
            return op;
        }

        private static void RunSceneLoads()
        {
            foreach (SceneLoad load in sceneLoads.ToArray())
            {
                if (!load.operation.allowSceneActivation)
                {
                    load.operation.progressValue = 0.9f;
                    continue;
                }
                sceneLoads.Remove(load);
                if (!load.additive)
                {
                    foreach (GameObject root in SceneRoots())
                    {
                        if (!root.keepOnLoad)
                        {
                            DestroyNow(root);
                        }
                    }
                }
                if (SceneBuilder != null)
                {
                    try
                    {
                        SceneBuilder(load.index);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                load.operation.Complete();
                // As in Unity, what waits on the load goes on as it completes, before the new scene's Start.
                foreach (Coroutine co in coroutines.ToArray())
                {
                    if (!co.done && co.waitFor == load.operation && !co.owner.destroyed)
                    {
                        Step(co);
                    }
                }
            }
        }

        // ---- script methods ----

        private static readonly Dictionary<(Type, string, bool, Type), MethodInfo> methodCache = new Dictionary<(Type, string, bool, Type), MethodInfo>();

        // The script's own method (any access, base classes included) with no parameters, or with one that takes value.
        private static MethodInfo FindMethod(Type type, string name, bool withValue, object value)
        {
            (Type, string, bool, Type) key = (type, name, withValue, value == null ? null : value.GetType());
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found))
            {
                return found;
            }
            MethodInfo none = null;
            MethodInfo one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && none == null)
                    {
                        none = m;
                    }
                    else if (ps.Length == 1 && one == null && withValue
                        && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        one = m;
                    }
                }
            }
            found = one ?? none;
            methodCache[key] = found;
            return found;
        }

        private static object Invoke(MethodInfo m, object target, object value)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        private static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, false, null);
            return m == null ? null : Invoke(m, mb, null);
        }

        internal static void SendMessage(GameObject go, string name, object value, bool withValue, SendMessageOptions options)
        {
            SendMessage(new List<GameObject> { go }, name, value, withValue, options);
        }

        internal static void SendMessage(List<GameObject> targets, string name, object value, bool withValue, SendMessageOptions options)
        {
            bool received = false;
            // Targets are not checked for being active, whereas Unity sends no message to an
            // inactive GameObject.
            foreach (GameObject go in targets)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.destroyed)
                    {
                        continue;
                    }
                    MethodInfo m = FindMethod(c.GetType(), name, withValue, value);
                    if (m != null)
                    {
                        received = true;
                        Invoke(m, c, value);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<MonoBehaviour> pending = behaviours.FindAll(mb => !mb.started && mb.live);
                if (pending.Count == 0)
                {
                    return;
                }
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.started || !mb.live || mb.destroyed)
                    {
                        continue;
                    }
                    mb.started = true;
                    IEnumerator routine = Call(mb, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(mb, routine, "Start");
                    }
                }
            }
        }

        private static void RunUpdates(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.live && !mb.destroyed)
                {
                    Call(mb, name);
                }
            }
        }

        // ---- coroutines ----

        internal static IEnumerator CallRoutine(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value != null, value);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            return Invoke(m, mb, value) as IEnumerator;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner.owner == null || !owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    co.stack.Push((IEnumerator)y);
                    continue;
                }
                co.waitFor = y;
                co.yieldFrame = frameCount;
                if (y is WaitForSeconds)
                {
                    co.resumeAt = time + ((WaitForSeconds)y).seconds;
                }
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        private static bool Ready(Coroutine co)
        {
            if (frameCount <= co.yieldFrame)
            {
                return false;
            }
            object y = co.waitFor;
            if (y is WaitForSeconds)
            {
                return time >= co.resumeAt - 1e-9;
            }
            if (y is Coroutine)
            {
                return ((Coroutine)y).done;
            }
            if (y is AsyncOperation)
            {
                return ((AsyncOperation)y).isDone;
            }
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || (co.waitFor is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                if (co.owner.destroyed)
                {
                    Finish(co);
                }
                else if (endOfFrame || Ready(co))
                {
                    Step(co);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == (object)owner && match(co))
                {
                    Finish(co);
                }
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = time + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (!invokes.Contains(entry) || time < entry.at - 1e-9)
                {
                    continue;
                }
                if (entry.owner.destroyed)
                {
                    invokes.Remove(entry);
                    continue;
                }
                if (entry.rate > 0f)
                {
                    entry.at += entry.rate;
                }
                else
                {
                    invokes.Remove(entry);
                }
                MethodInfo m = FindMethod(entry.owner.GetType(), entry.method, false, null);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.method + " couldn't be called.");
                }
                else
                {
                    Invoke(m, entry.owner, null);
                }
            }
        }
    }
}
