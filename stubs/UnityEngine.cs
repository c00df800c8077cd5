// Stand-in for the Unity engine (not a rebuild): objects, components, messages and a small frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(float time, MonoBehaviour by, Action act)> due = new();
        internal bool destroyed;

        /// <summary>
        /// Unity destroys at the end of the frame and also destroys child objects and single
        /// components; this stub destroys only GameObjects, at once, and leaves their children.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go is null || go.destroyed) return;
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                (c as MonoBehaviour)?.call("OnDestroy");
            }
        }

        // 已销毁的对象等于 null, 同 Unity
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(live(a), live(b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        static Object live(Object o) { return o is null || o.destroyed ? null : o; }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; private set; } = true;
        /// <summary>
        /// Unity's SetActive also calls OnEnable or OnDisable and deactivates children; here only
        /// this flag changes, and the frame loop checks it per object.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            (c as MonoBehaviour)?.call("Awake");
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T);
        }

        /// <summary>
        /// Unity logs an error when no component has the method; here an unmatched name silently
        /// does nothing.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray()) (c as MonoBehaviour)?.call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Transform parent;

        public Transform Find(string n)
        {
            return objects.Find(o => o.transform.parent == this && o.name == n)?.transform;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void call(string method, object arg = null)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m != null) m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { arg });
        }

        void later(float delay, Action act) { due.Add((Time.time + delay, this, act)); }

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                later(wait == null ? 0 : wait.seconds, () => StartCoroutine(routine));
            }
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            later(time, () => { call(methodName); InvokeRepeating(methodName, repeatRate, repeatRate); });
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Collider : Component { }
    public class TextMesh : Component { public string text; }
    public class SpriteRenderer : Component { public Color color = new Color { r = 1, g = 1, b = 1, a = 1 }; }
    public struct Color { public float r, g, b, a; }

    public static class Time
    {
        static int frame;
        public static float time { get; private set; }

        // 宿主用, 不是 Unity 的: 以 0.01 秒一帧运行 seconds 秒
        public static void run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / 0.01f); n > 0; n--)
            {
                foreach (GameObject go in Object.objects.ToArray())
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b is null || b.destroyed || !go.activeSelf) continue;
                        if (!b.started) { b.started = true; b.call("Start"); }
                        if (!b.destroyed) b.call("Update");
                    }
                }
                var now = Object.due.FindAll(d => d.time <= time + 0.001f);
                Object.due.RemoveAll(now.Contains);
                foreach (var d in now) if (!d.by.destroyed) d.act();
                time = ++frame * 0.01f;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
    }

    public static class Random
    {
        static System.Random rand = new System.Random();
        public static int Range(int min, int max) { return rand.Next(min, max); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        static Scene active;

        /// <summary>
        /// Unity completes LoadScene on the next frame and spares DontDestroyOnLoad objects; this
        /// stub destroys every object and renames the scene at once.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject go in Object.objects.ToArray()) Object.Destroy(go);
            active.name = sceneName;
        }

        public static Scene GetActiveScene() { return active; }
    }
}
