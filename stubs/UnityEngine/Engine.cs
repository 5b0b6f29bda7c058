// The stand-in runtime behind the Unity stand-in, and the host's side of it (not Unity API): it keeps
// the objects of the loaded scene, sends their messages, runs coroutines, steps frames and fixed steps,
// switches scenes through builders the host registers, makes prefab copies and holds Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static int building;
        static float fixedAccumulator;
        internal static string pendingScene;
        internal static AsyncOperation pendingOperation;
        internal static string activeScene = "";

        /// <summary>Raised by Reset, so stand-ins with static state can clear it.</summary>
        public static event Action OnReset;
        /// <summary>Set by Application.Quit; the host ends its loop.</summary>
        public static bool QuitRequested;
        /// <summary>The file PlayerPrefs is kept in (null: memory only).</summary>
        public static string PrefsFile { get { return PlayerPrefs.file; } set { PlayerPrefs.Open(value); } }
        public static string ActiveScene { get { return activeScene; } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
        internal static Object LoadResource(string path) { Object o; return resources.TryGetValue(path, out o) ? o : null; }

        /// <summary>Makes an asset GameObject that belongs to no scene and gets no messages.</summary>
        public static GameObject MakePrefab(string name)
        {
            building++;
            var go = new GameObject(name);
            building--;
            MarkAsset(go, true);
            return go;
        }

        /// <summary>Loads a scene now (the host's first scene), building it with its registered builder.</summary>
        public static void LoadScene(string name) { SwitchScene(name); }

        public static void SetMouse(Vector3 position, bool held) { Input.mousePosition = position; Input.held = held; }
        public static void PressKey(KeyCode key) { Input.pressed.Add(key); }

        public static void Advance(float seconds)
        {
            float end = Time.unscaledTime + seconds - 0.0001f;
            while (Time.unscaledTime < end && !QuitRequested) Step();
        }

        public static void Reset()
        {
            // The old world ends as on quitting (OnDisable, OnDestroy), so the game's scripts drop
            // their static event subscriptions and the next world starts clean.
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            foreach (var go in objects.ToArray()) go.destroyed = true;
            objects.Clear();
            scenes.Clear();
            resources.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            pendingOperation = null;
            activeScene = "";
            building = 0;
            fixedAccumulator = 0f;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Screen.width = 1080;
            Screen.height = 1920;
            PlayerPrefs.Open(null);
            if (OnReset != null) OnReset();
        }

        // ---------------------------------------------------------------- object lifetime

        internal static void Created(GameObject go)
        {
            go.live = true;
            objects.Add(go);
        }

        static void MarkAsset(GameObject go, bool asset)
        {
            go.isAsset = asset;
            if (asset) { objects.Remove(go); go.live = false; }
            else if (!go.live) { go.live = true; objects.Add(go); }
            foreach (var c in go.transform.children) MarkAsset(c.gameObject, asset);
        }

        static bool Messaged(GameObject go) { return !go.isAsset && building == 0 && !go.destroyed; }

        internal static void ComponentAdded(Component c)
        {
            if (Messaged(c.gameObject) && c.gameObject.activeInHierarchy) Activate(c);
        }

        internal static void Reparented(GameObject go, bool wasActive)
        {
            var p = go.transform.parent;
            bool asset = p != null && p.gameObject.isAsset;
            if (asset != go.isAsset) MarkAsset(go, asset);
            if (!Messaged(go)) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive) ActivateTree(go);
            else if (!now && wasActive) DeactivateTree(go, true);
        }

        internal static void ChangeActive(GameObject go, bool value)
        {
            bool was = go.activeInHierarchy;
            go.activeSelfFlag = value;
            if (!Messaged(go)) return;
            bool now = go.activeInHierarchy;
            if (now && !was) ActivateTree(go);
            else if (!now && was) DeactivateTree(go, true);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!Messaged(b.gameObject) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Activate(b);
            else if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
        }

        static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) if (!c.destroyed && !go.destroyed) Activate(c);
            foreach (var child in go.transform.children.ToArray()) ActivateTree(child.gameObject);
        }

        static void Activate(Component c)
        {
            if (!c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            var b = c as Behaviour;
            if (b != null && b.enabled && !b.enabledCalled && c.gameObject.activeInHierarchy)
            {
                b.enabledCalled = true;
                Call(b, "OnEnable");
            }
        }

        static void DeactivateTree(GameObject go, bool top)
        {
            if (!top && !go.activeSelf) return;
            foreach (var c in go.components.ToArray())
            {
                var b = c as Behaviour;
                if (b != null && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
                var m = c as MonoBehaviour;
                if (m != null) StopCoroutines(m);
            }
            foreach (var child in go.transform.children.ToArray()) DeactivateTree(child.gameObject, false);
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.live && go.activeInHierarchy) DeactivateTree(go, true);
                DestroyTree(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                return;
            }
            var c = obj as Component;
            if (c != null)
            {
                // In this stub, destroying a Transform destroys its whole GameObject, whereas
                // Unity refuses to destroy a Transform component and logs an error.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                var b = c as Behaviour;
                if (b != null && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
                if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c.awoken && !go.isAsset) Call(c, "OnDestroy");
                if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
                c.destroyed = true;
            }
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
        }

        // ---------------------------------------------------------------- lookups

        /// <summary>Every object of the loaded scenes (DontDestroyOnLoad ones too), in hierarchy order.</summary>
        public static IEnumerable<GameObject> LiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) AddTree(go, list);
            return list;
        }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var c in go.transform.children) if (!c.gameObject.destroyed) AddTree(c.gameObject, list);
        }

        /// <summary>The components of type T on objects active in the hierarchy.</summary>
        public static IEnumerable<T> ActiveComponents<T>()
        {
            var list = new List<T>();
            foreach (var go in LiveObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components) if (c is T t && !c.destroyed) list.Add(t);
            return list;
        }

        internal static GameObject FindActive(string path)
        {
            bool rooted = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            foreach (var go in LiveObjects())
            {
                if (go.name != parts[0] || (rooted && go.transform.parent != null)) continue;
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // ---------------------------------------------------------------- messages

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        internal static bool Call(Component c, string name) { return Send(c, name, null); }

        /// <summary>Calls a message on one component if its type has it; an exception is logged.</summary>
        internal static bool Send(Component c, string name, object arg)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                object result = m.Invoke(c, ps.Length == 0 ? null : new[] { arg });
                var routine = result as IEnumerator;
                if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        static void Broadcast(string name)
        {
            foreach (var go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                {
                    var b = c as Behaviour;
                    if (b == null || !b.enabled || !b.started || c.destroyed || !go.activeInHierarchy) continue;
                    Call(b, name);
                }
            }
        }

        static void RunStarts()
        {
            foreach (var go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                {
                    var b = c as Behaviour;
                    if (b == null || b.started || !b.awoken || !b.enabled || c.destroyed || !go.activeInHierarchy) continue;
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; coroutines.Remove(co); } }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.ToArray())
                if (co.owner == (object)owner) { co.done = true; coroutines.Remove(co); }
        }

        static void Resume(Coroutine co)
        {
            co.wait = null;
            co.waiting = false;
            try
            {
                while (co.stack.Count > 0)
                {
                    var top = co.stack.Peek();
                    if (!top.MoveNext()) { co.stack.Pop(); continue; }
                    object y = top.Current;
                    var nested = y as IEnumerator;
                    if (nested != null) { co.stack.Push(nested); continue; }
                    co.wait = y;
                    co.waiting = true;
                    co.frame = Time.frameCount;
                    var ws = y as WaitForSeconds;
                    if (ws != null) co.until = Time.time + ws.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.stack.Clear();
            }
            co.done = true;
            coroutines.Remove(co);
        }

        enum Phase { Update, Fixed, EndOfFrame }

        static bool Ready(Coroutine co, Phase phase)
        {
            object y = co.wait;
            if (y is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (y is WaitForFixedUpdate) return phase == Phase.Fixed;
            if (phase != Phase.Update) return false;
            if (y is WaitForSeconds) return Time.time >= co.until && Time.frameCount > co.frame;
            if (y is Coroutine) return ((Coroutine)y).done;
            if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
            return Time.frameCount > co.frame;
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || !co.waiting) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { StopCoroutine(co); continue; }
                if (Ready(co, phase)) Resume(co);
            }
        }

        // ---------------------------------------------------------------- frames

        /// <summary>Runs one frame of dt seconds of real time.</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();

            float fixedStep = Time.fixedDeltaTime;
            if (Time.timeScale > 0f)
            {
                fixedAccumulator += Time.deltaTime;
                while (fixedAccumulator >= fixedStep - 1e-6f)
                {
                    fixedAccumulator -= fixedStep;
                    float frameDelta = Time.deltaTime;
                    Time.deltaTime = fixedStep;
                    Broadcast("FixedUpdate");
                    Physics.Simulate(fixedStep);
                    Time.deltaTime = frameDelta;
                    RunCoroutines(Phase.Fixed);
                }
            }

            // Start runs here, after this frame's fixed steps, and the FixedUpdate broadcast skips
            // Behaviours whose Start has not run, so a new Behaviour's first FixedUpdate comes a
            // frame later than in Unity, where Start precedes the first FixedUpdate.
            RunStarts();
            Broadcast("Update");
            RunCoroutines(Phase.Update);
            Broadcast("LateUpdate");

            RunCoroutines(Phase.EndOfFrame);
            foreach (var pair in destroyQueue.ToArray())
                if (pair.Value <= Time.time) { destroyQueue.Remove(pair); DestroyNow(pair.Key); }
            if (pendingOperation != null) pendingOperation.FrameEnded();
            if (pendingScene != null)
            {
                string name = pendingScene;
                var op = pendingOperation;
                pendingScene = null;
                pendingOperation = null;
                SwitchScene(name);
                if (op != null) op.Finish();
            }
            Input.EndFrame();
        }

        static void SwitchScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            foreach (var pair in destroyQueue.ToArray())
                if (pair.Key.destroyed) destroyQueue.Remove(pair);
            activeScene = name;
            int first = objects.Count;
            building++;
            try { build(); }
            finally { building--; }
            foreach (var go in objects.Skip(first).ToArray())
                if (!go.destroyed && go.transform.parent == null) ActivateTree(go);
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Clone(Object original, Transform parent)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceGo = original is Component ? ((Component)original).gameObject : original as GameObject;
            // Only GameObjects and components are copied: any other Object, such as a
            // ScriptableObject, comes back as the same instance in this stub, unlike Unity, whose
            // Instantiate returns a new copy.
            if (sourceGo == null) return original;

            var map = new Dictionary<object, object>();
            building++;
            GameObject copy;
            try
            {
                copy = CopyTree(sourceGo, map);
                copy.name = sourceGo.name + "(Clone)";
                foreach (var pair in map.ToArray())
                {
                    var from = pair.Key as Component;
                    if (from != null && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                }
                if (parent != null) copy.transform.SetParent(parent, false);
            }
            finally { building--; }
            if (!copy.isAsset && building == 0) ActivateTree(copy);
            object result;
            return map.TryGetValue(original, out result) ? (Object)result : copy;
        }

        static GameObject CopyTree(GameObject from, Dictionary<object, object> map)
        {
            var go = new GameObject(from.name);
            go.tag = from.tag;
            go.layer = from.layer;
            go.activeSelfFlag = from.activeSelfFlag;
            map[from] = go;
            var ft = from.transform;
            var t = go.transform;
            t.localPosition = ft.localPosition;
            t.localRotation = ft.localRotation;
            t.localScale = ft.localScale;
            var frt = ft as RectTransform;
            var rt = t as RectTransform;
            if (frt != null && rt != null) { rt.sizeDelta = frt.sizeDelta; rt.pivot = frt.pivot; }
            map[ft] = t;
            foreach (var c in from.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in ft.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(t, false);
            }
            return go;
        }

        static readonly Assembly stubAssembly = typeof(Engine).Assembly;

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            var b = from as Behaviour;
            if (b != null) ((Behaviour)to).enabled = b.enabled;
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == stubAssembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engineType && !Serialized(f)) continue;
                    object value;
                    if (CopyValue(f.GetValue(from), f.FieldType, engineType, map, out value)) f.SetValue(to, value);
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }

        static bool CopyValue(object value, Type type, bool engineType, Dictionary<object, object> map, out object result)
        {
            result = value;
            if (value == null) return true;
            object mapped;
            if (value is Object)
            {
                if (map.TryGetValue(value, out mapped)) result = mapped;
                return true;
            }
            var vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || value is string) return true;
            var del = value as Delegate;
            if (del != null)
            {
                if (!engineType) return false;
                Delegate combined = null;
                foreach (var d in del.GetInvocationList())
                {
                    object target = d.Target;
                    if (target != null && map.TryGetValue(target, out mapped)) target = mapped;
                    var nd = target == null ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method);
                    combined = Delegate.Combine(combined, nd);
                }
                result = combined;
                return true;
            }
            var array = value as Array;
            if (array != null)
            {
                var na = Array.CreateInstance(vt.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item;
                    if (CopyValue(array.GetValue(i), vt.GetElementType(), engineType, map, out item)) na.SetValue(item, i);
                }
                result = na;
                return true;
            }
            var list = value as IList;
            if (list != null && vt.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(vt);
                var et = vt.GetGenericArguments()[0];
                foreach (var item in list)
                {
                    object ni;
                    if (CopyValue(item, et, engineType, map, out ni)) nl.Add(ni);
                }
                result = nl;
                return true;
            }
            var dict = value as IDictionary;
            if (dict != null)
            {
                if (!engineType) return false;
                var nd = (IDictionary)Activator.CreateInstance(vt);
                foreach (DictionaryEntry e in dict) nd[e.Key] = e.Value;
                result = nd;
                return true;
            }
            bool serializable = vt.GetCustomAttribute<SerializableAttribute>() != null || vt.Assembly == stubAssembly;
            if (!serializable) return engineType;
            if (vt.IsValueType && !HasReferences(vt)) return true;
            object copy = vt.IsValueType || vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
            bool all = vt.Assembly == stubAssembly;
            for (var t = vt; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!all && !Serialized(f)) continue;
                    object fv;
                    if (CopyValue(f.GetValue(value), f.FieldType, all, map, out fv)) f.SetValue(copy, fv);
                }
            result = copy;
            return true;
        }

        static bool HasReferences(Type vt)
        {
            foreach (var f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum) return true;
            return false;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal bool waiting, done;
        internal int frame;
        internal float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }
}
