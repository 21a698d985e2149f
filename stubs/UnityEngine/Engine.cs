// Stand-in for the Unity engine, which can't be had here: the scene's objects, their components and
// the frame loop that calls the scripts (Awake, Start, Update, LateUpdate, Invoke, coroutines).
// Scenes are built in code by builders that the host registers with SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>Copies the object with its children and components; references into the original point into the copy.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone(original, map);
            foreach (var o in map.Values)
                for (var t = o.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(o);
                        if (v is Object r && map.ContainsKey(r)) f.SetValue(o, map[r]);
                        else if (v is Object[] a)
                        {
                            var b = (Object[])a.Clone();
                            for (int i = 0; i < b.Length; i++) if (b[i] is not null && map.ContainsKey(b[i])) b[i] = map[b[i]];
                            f.SetValue(o, b);
                        }
                    }
            copy.transform.parent = null;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Clone(GameObject g, Dictionary<Object, Object> map)
        {
            var children = g.Children();
            // The copy keeps the original's name, unlike Unity, which appends (Clone).
            var n = (GameObject)g.MemberwiseClone();
            map[g] = n;
            n.components = g.components.Select(c => (Component)(map[c] = (Component)c.MemberwiseClone())).ToList();
            // Awake waits for the next frame's Awake pass here, unlike Unity, which calls it
            // during Instantiate or AddComponent on an active object.
            foreach (var b in n.components.OfType<MonoBehaviour>()) b.awoken = b.started = false;
            Engine.objects.Add(n);
            foreach (var child in children) Clone(child, map);
            return n;
        }

        /// <summary>Removes the object, with its children, at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// No OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this, name = name };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        internal List<GameObject> Children() => Engine.objects.Where(g => g.transform.parent == transform).ToList();

        internal void Send(string message, object arg)
        {
            if (activeInHierarchy)
                foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Send(message, arg);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    /// <summary>Position is the parent's position plus the local one; scale and rotation are the object's own.</summary>
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, time));

        /// <summary>Runs to the first yield now; each yield waits one frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // The yielded value is never read, so a WaitForSeconds also waits just one frame,
            // unlike Unity.
            if (Engine.Step(this, routine)) Engine.routines.Add((this, routine));
        }

        /// <summary>Calls the script's method of that name, if it has one; an exception is logged, as the engine does.</summary>
        internal void Send(string message, object arg = null)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try { method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.Log($"{GetType().Name}.{message}: {e.InnerException.GetType().Name}: {e.InnerException.Message}"); }
        }
    }

    /// <summary>The frame loop. Frame() runs one frame of Time.fixedDeltaTime; Run(seconds) runs as many as fit.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<(MonoBehaviour b, string m, float t)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(MonoBehaviour b, IEnumerator e)> routines = new List<(MonoBehaviour, IEnumerator)>();
        /// <summary>Called at the end of each frame, whatever Time.timeScale is, by services that run in real time.</summary>
        internal static event Action FrameEnded;

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            if (SceneManager.pending != null) Load();
            Each("Awake", b => !b.awoken && (b.awoken = true));
            Each("Start", b => !b.started && (b.started = true));
            Physics2D.Step();
            Each("Update", b => b.started);
            for (int i = 0; i < invokes.Count; i++) invokes[i] = (invokes[i].b, invokes[i].m, invokes[i].t - Time.deltaTime);
            var due = invokes.Where(x => x.t <= 0).ToList();
            invokes.RemoveAll(x => x.t <= 0);
            foreach (var x in due) if (x.b) x.b.Send(x.m);
            foreach (var r in routines.ToList())
                if (!r.b || !r.b.gameObject.activeInHierarchy || !Step(r.b, r.e)) routines.Remove(r);
            Each("LateUpdate", b => b.started);
            foreach (var o in doomed.ToList()) Kill(o);
            doomed.Clear();
            FrameEnded?.Invoke();
        }

        static void Each(string message, Func<MonoBehaviour, bool> pick)
        {
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b.gameObject.activeInHierarchy && pick(b)) b.Send(message);
        }

        internal static bool Step(MonoBehaviour b, IEnumerator routine)
        {
            try { return routine.MoveNext(); }
            catch (Exception e) { Debug.Log($"{b.GetType().Name} coroutine: {e.GetType().Name}: {e.Message}"); return false; }
        }

        static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                foreach (var child in g.Children()) Kill(child);
                foreach (var c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        /// <summary>Replaces every object of the current scene with those the named scene's builder makes.</summary>
        static void Load()
        {
            foreach (var g in objects.ToList()) Kill(g);
            invokes.Clear();
            routines.Clear();
            SceneManager.activeSceneName = SceneManager.pending;
            SceneManager.pending = null;
            SceneManager.builders[SceneManager.activeSceneName]();
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Every frame lasts exactly fixedDeltaTime times timeScale, unlike Unity, where deltaTime
        /// is the measured frame time.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public static class Application
    {
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        /// <summary>
        /// This only logs the address; nothing is opened.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.GetValueOrDefault(key) is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.GetValueOrDefault(key) as string ?? "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static string activeSceneName { get; internal set; }
        internal static string pending;

        /// <summary>The scene is loaded when the next frame starts.</summary>
        public static void LoadScene(string name) => pending = name;
    }
}
