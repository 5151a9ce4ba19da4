// Stand-in for the Unity engine's player loop. Host is stand-in API, not Unity's: the host program
// registers scene and prefab builders, loads the first scene, sets the input and steps frames. It runs
// the scripts' messages (Awake, Start, Update, OnDestroy ...), invokes, coroutines, delayed destroys,
// scene loads and Instantiate as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Action> prefabBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static bool building;
        internal static bool buildingPrefab;
        internal static int frame;

        public static readonly List<Touch> touches = new List<Touch>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();

        public static string resourcesFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        public static Action<string> print = Console.WriteLine;
        public static readonly List<string> errors = new List<string>();
        public static bool quit;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // The builder makes the prefab's root GameObject with the given name; it is kept as an asset.
        public static void RegisterPrefab(string path, Action build)
        {
            prefabBuilders[path] = build;
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject prefab;
            if (!prefabs.TryGetValue(path, out prefab) && prefabBuilders.ContainsKey(path))
            {
                int first = assets.Count;
                buildingPrefab = true;
                prefabBuilders[path]();
                buildingPrefab = false;
                prefab = assets[first];
                prefabs[path] = prefab;
            }
            return prefab;
        }

        static readonly List<GameObject> assets = new List<GameObject>();

        internal static void Register(GameObject go)
        {
            (go.asset ? assets : objects).Add(go);
        }

        // Destroys everything and forgets the registered scenes, prefabs, time, input and prefs.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            scenes.Clear();
            prefabBuilders.Clear();
            prefabs.Clear();
            assets.Clear();
            touches.Clear();
            keysDown.Clear();
            keysUp.Clear();
            keysNext.Clear();
            errors.Clear();
            pendingScene = null;
            quit = false;
            frame = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.loadedLevelName = null;
            Screen.showCursor = true;
            Screen.lockCursor = false;
            PlayerPrefs.Open(null);
        }

        public static void LoadFirstScene(string name)
        {
            Application.LoadLevelAsync(name);
            LoadPending();
        }

        internal static AsyncOperation LoadLevel(string name)
        {
            pendingScene = name;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keep) DestroyNow(go);
            }
            Application.loadedLevelName = name;
            building = true;
            scenes[name]();
            building = false;
            foreach (GameObject go in objects.ToArray()) AwakeTree(go);
            pendingOperation.isDone = true;
        }

        // The key is down in the next frame and up in the one after.
        public static void PressKey(KeyCode key)
        {
            keysNext.Add(key);
        }

        public static void Step(float dt)
        {
            frame++;
            keysUp = keysDown;
            keysDown = keysNext;
            keysNext = new HashSet<KeyCode>();
            if (pendingScene != null) LoadPending();
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && mb.awoken && Running(mb))
                {
                    mb.started = true;
                    Call(mb, "Start", false, new object[0]);
                }
            }
            // Update is the only per-frame message sent. Unity would also send LateUpdate after
            // all Updates, and FixedUpdate on its fixed timestep; this stub sends neither.
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && Running(mb)) Call(mb, "Update", false, new object[0]);
            }
            // Rigidbodies move here once per frame, after Update, by the scaled frame time. Unity
            // steps physics on a fixed timestep ahead of Update.
            foreach (GameObject go in objects.ToArray())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body != null && go.activeInHierarchy) body.Move(Time.deltaTime);
            }
            foreach (Coroutine routine in coroutines.ToArray())
            {
                if (routine.done || !Running(routine.owner)) coroutines.Remove(routine);
                else if (routine.Ready()) routine.Advance();
            }
            foreach (PendingInvoke invoke in invokes.ToArray())
            {
                if (!Object.Alive(invoke.owner)) invokes.Remove(invoke);
                else if (invoke.due <= Time.time)
                {
                    if (invoke.repeat < 0f) invokes.Remove(invoke);
                    else invoke.due += invoke.repeat;
                    Call(invoke.owner, invoke.method, true, new object[0]);
                }
            }
            foreach (KeyValuePair<Object, float> pending in destroys.ToArray())
            {
                if (pending.Value <= Time.time)
                {
                    destroys.Remove(pending);
                    if (pending.Key is GameObject) DestroyNow((GameObject)pending.Key);
                    else DestroyNow((Component)pending.Key);
                }
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds * 60f) && !quit; i++) Step(1f / 60f);
        }

        static bool Running(MonoBehaviour mb)
        {
            return Object.Alive(mb) && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
                }
            }
            return list;
        }

        public static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (Object.Alive(go) && go.transform.parent == null) yield return go;
            }
        }

        internal static GameObject Find(string name)
        {
            foreach (GameObject go in objects)
            {
                // Only an exact name matches here. Unity's GameObject.Find also accepts a path
                // through the hierarchy written with slashes.
                if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        // Awake runs once an object is active, but not for assets nor while a scene is being built.
        internal static void AwakeTree(GameObject go)
        {
            if (building || go.asset || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour) AwakeOne(go, (MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void AwakeOne(GameObject go, MonoBehaviour mb)
        {
            if (building || go.asset || mb.awoken || mb.destroyed || !go.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake", false, new object[0]);
        }

        // Calls a message by name, private ones and those of base classes too; an exception is logged
        // and the game goes on, as in Unity.
        internal static object Call(MonoBehaviour mb, string name, bool required, object[] args)
        {
            Type type = mb.GetType();
            string key = type.FullName + "." + name + "/" + args.Length;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (m.Name == name && m.GetParameters().Length == args.Length) method = m;
                    }
                }
                methods[key] = method;
            }
            if (method == null)
            {
                if (required) Report("Trying to call method " + type.Name + "." + name + " that does not exist.");
                return null;
            }
            try
            {
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException.ToString());
                return null;
            }
        }

        internal static void Report(string error)
        {
            errors.Add(error);
            print("Error: " + error);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new PendingInvoke { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && i.method == method);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine routine in coroutines) if (routine.owner == owner) routine.done = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (Object.Alive(obj)) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        // OnDestroy reaches the behaviours that have woken, as in Unity.
        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyNow(c);
            go.destroyed = true;
            go.transform.SetParent(null);
            objects.Remove(go);
        }

        static void DestroyNow(Component c)
        {
            if (c.destroyed) return;
            // OnDestroy is the only message sent on destruction. Unity first sends OnDisable to an
            // enabled behaviour on an active object.
            if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call((MonoBehaviour)c, "OnDestroy", false, new object[0]);
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        // Instantiate: copies the hierarchy and its components' serialized fields; references inside
        // the copied hierarchy point at the copies.
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            AwakeTree(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.layer = source.layer;
            copy.active = source.active;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.SetParent(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component component = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(component);
                map[c] = component;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Host).Assembly;
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Non-public fields of game types are always skipped here. Unity would still
                    // copy them when they are serialized, as with a private field marked
                    // SerializeField.
                    if ((field.Attributes & FieldAttributes.NotSerialized) != 0 || (!engine && !field.IsPublic)) continue;
                    bool copied;
                    object value = CopyValue(field.GetValue(source), map, out copied);
                    if (copied) field.SetValue(copy, value);
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, out bool copied)
        {
            copied = true;
            Object obj = value as Object;
            Array array = value as Array;
            if (obj != null)
            {
                Object mapped;
                if (map.TryGetValue(obj, out mapped)) return mapped;
                return obj is Material ? new Material((Material)obj) : obj;
            }
            if (array != null)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), map, out copied), i);
                return copied ? result : null;
            }
            // Values other than engine objects, arrays, strings and value types are not copied;
            // this includes lists and other class instances. The copy keeps whatever its
            // constructor set. Unity's Instantiate also copies serializable lists and classes.
            copied = value == null || value is string || value.GetType().IsValueType;
            return value;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    // A coroutine resumes after yield null on the next frame, after WaitForSeconds once that much game
    // time has passed, and after a nested coroutine once it has finished.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        int resumeFrame;
        float resumeTime;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            if (routine != null) stack.Push(routine);
            done = routine == null;
        }

        internal bool Ready()
        {
            return Host.frame >= resumeFrame && Time.time >= resumeTime && (waitFor == null || waitFor.done);
        }

        internal void Advance()
        {
            waitFor = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Host.Report(e.ToString());
                    stack.Clear();
                    break;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                resumeFrame = Host.frame + 1;
                resumeTime = 0f;
                if (current is WaitForSeconds) resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                else if (current is Coroutine) waitFor = (Coroutine)current;
                else if (current is IEnumerator) stack.Push((IEnumerator)current);
                return;
            }
            done = true;
        }
    }
}
