// Stand-in for the game engine's player loop (not the engine itself): frames, coroutines, time,
// input, scenes, logging and random numbers, driven by a host program one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static bool loading;
        internal static int pendingScene = -1;
        internal static int frame;

        public static IEnumerable<GameObject> Objects { get { return objects; } }

        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        /// <summary>Runs one frame of dt seconds: scripts, coroutines, physics, animation, sound.</summary>
        public static void Frame(float dt)
        {
            LoadPendingScene();
            frame++;
            Time.Advance(dt);
            var live = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in live.Where(b => !b.started && b.isActiveAndEnabled).ToList())
            {
                b.started = true;
                if (b.Call("Start") is IEnumerator routine)
                {
                    b.StartCoroutine(routine);
                }
            }
            foreach (var b in live.Where(b => b.started))
            {
                if (b.isActiveAndEnabled)
                {
                    b.Call("Update");
                }
            }
            foreach (var c in coroutines.ToList())
            {
                c.Step();
            }
            Rigidbody.Simulate();
            foreach (var a in objects.SelectMany(g => g.components.OfType<Animator>()).ToList())
            {
                a.Advance();
            }
            foreach (var a in objects.SelectMany(g => g.components.OfType<Animation>()).ToList())
            {
                a.Advance();
            }
            foreach (var b in live.Where(b => b.started))
            {
                if (b.isActiveAndEnabled)
                {
                    b.Call("LateUpdate");
                }
            }
            foreach (var s in objects.SelectMany(g => g.components.OfType<AudioSource>()).ToList())
            {
                s.Advance(dt);
            }
            Input.EndFrame();
            foreach (var d in doomed.Where(d => d.at <= Time.time).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
            LoadPendingScene();
        }

        private static void LoadPendingScene()
        {
            if (pendingScene < 0)
            {
                return;
            }
            int index = pendingScene;
            pendingScene = -1;
            foreach (var g in objects.Where(g => g.transform.parent == null).Reverse().ToList())
            {
                DestroyNow(g);
            }
            doomed.Clear();
            loading = true;
            scenes[index]();
            loading = false;
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList())
            {
                Activate(g);
            }
        }

        internal static void Activate(GameObject root)
        {
            if (loading || !root.activeInHierarchy)
            {
                return;
            }
            foreach (var g in root.Descendants().Where(g => g.activeInHierarchy).ToList())
            {
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.awakened)
                    {
                        b.Awaken();
                    }
                    else if (b.enabled)
                    {
                        b.Call("OnEnable");
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj != null)
            {
                doomed.Add((obj, Time.time + t));
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            var gos = obj is GameObject go ? go.Descendants().ToList() : new List<GameObject>();
            var comps = obj is Component c ? new List<Component> { c } : gos.SelectMany(g => g.components).ToList();
            foreach (var b in comps.OfType<MonoBehaviour>())
            {
                if (b.awakened && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.Call("OnDisable");
                }
                coroutines.RemoveAll(r => r.owner == b);
            }
            foreach (var b in comps.OfType<MonoBehaviour>().Where(b => b.awakened))
            {
                b.Call("OnDestroy");
            }
            comps.ForEach(comp => comp.destroyed = true);
            if (obj is Component single)
            {
                single.gameObject.components.Remove(single);
                return;
            }
            ((GameObject)obj).transform.SetParent(null);
            foreach (var g in gos)
            {
                g.destroyed = true;
                objects.Remove(g);
            }
        }

        internal static T Clone<T>(T original, Transform parent, bool keepLocal) where T : Object
        {
            var source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneObject(source, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Transform t)
                {
                    var ct = (Transform)pair.Value;
                    ct.localPosition = t.localPosition;
                    ct.localRotation = t.localRotation;
                }
                else if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, !keepLocal);
            return (T)map[original];
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Skip(1))
            {
                map[c] = copy.AddComponent(c.GetType(), false);
            }
            foreach (var child in source.transform.children)
            {
                CloneObject(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && IsSerializable(f.FieldType))
                    {
                        f.SetValue(to, CloneValue(f.GetValue(from), map));
                    }
                }
            }
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                return IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            return t.IsValueType || t == typeof(string) || t == typeof(object) || typeof(Object).IsAssignableFrom(t)
                || (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System.Collections.Generic");
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array a)
            {
                var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    array.SetValue(CloneValue(a.GetValue(i), map), i);
                }
                return array;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var e in list)
                {
                    copy.Add(CloneValue(e, map));
                }
                return copy;
            }
            if (value != null && !value.GetType().IsValueType && value.GetType() != typeof(string))
            {
                var copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private float resumeAt;
        private int steppedFrame = -1;

        internal void Step()
        {
            if (Time.time < resumeAt || steppedFrame == Engine.frame)
            {
                return;
            }
            steppedFrame = Engine.frame;
            while (stack.Count > 0 && Engine.coroutines.Contains(this))
            {
                var top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (top.Current is WaitForSeconds wait)
                {
                    resumeAt = Time.time + wait.seconds;
                }
                return;
            }
            Engine.coroutines.Remove(this);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine($"[log] {message}"); }
        public static void LogError(object message) { Console.WriteLine($"[error] {message}"); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Console.WriteLine($"[open url] {url}"); }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }
        public static float value { get { return (float)random.NextDouble(); } }
        public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
        public static float Range(float min, float max) { return min + (max - min) * value; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
    }
}
