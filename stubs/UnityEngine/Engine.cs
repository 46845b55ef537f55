// Stand-in for the Unity engine: the frame loop, Unity's messages (called by reflection) and object
// lifetimes; the console player and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Frames advance only when Step is called, and unlike Unity a frame sends no FixedUpdate or
    /// LateUpdate and renders nothing.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double time)> destroyQueue = new List<(Object, double)>();
        internal static int prefabBuilding, sceneBuilding;
        internal static bool inStep;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Objects => objects.ToArray();

        /// <summary>One frame: Start, Update, coroutines, queued Destroy, then queued scene loads.</summary>
        public static void Step()
        {
            Time.frameCount++;
            inStep = true;
            try
            {
                foreach (Behaviour b in Behaviours())
                {
                    if (b.on && !b.started)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
                }
                foreach (Behaviour b in Behaviours())
                {
                    if (b.on && b.started) Send(b, "Update");
                }
                foreach (Coroutine c in coroutines.ToArray())
                {
                    if (!c.done && c.frame != Time.frameCount && c.Ready)
                    {
                        c.frame = Time.frameCount;
                        c.Resume();
                    }
                }
                coroutines.RemoveAll(c => c.done);
                foreach (var d in destroyQueue.ToArray())
                {
                    if (d.time > Time.now + 1e-9) continue;
                    destroyQueue.Remove(d);
                    DestroyNow(d.obj);
                }
            }
            finally
            {
                inStep = false;
            }
            SceneManager.EndOfFrame();
            Input.EndFrame();
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static void RunSeconds(float seconds) => Run((int)Math.Ceiling(Math.Round(seconds * 60.0, 3)));

        public static void RunInitializeOnLoadMethods(Assembly assembly)
        {
            foreach (Type t in assembly.GetTypes())
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) continue;
                    try
                    {
                        // These methods run only when this is called, in reflection order, whereas
                        // Unity calls them itself at startup according to their load type.
                        m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }
            }
        }

        public static void ApplicationPause(bool pause) => SendAll("OnApplicationPause", pause);

        public static void ApplicationQuit() => SendAll("OnApplicationQuit");

        public static GameObject CreatePrefab(string name, Action<GameObject> build)
        {
            prefabBuilding++;
            try
            {
                var go = new GameObject(name);
                build(go);
                return go;
            }
            finally
            {
                prefabBuilding--;
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null) DestroyNow(go);
            }
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            SceneManager.Clear();
            Resources.Clear();
            Input.Clear();
            Application.OpenedUrls.Clear();
            Time.frameCount = 0;
        }

        static List<Behaviour> Behaviours() => objects.SelectMany(go => go.components.OfType<Behaviour>()).ToList();

        static void SendAll(string message, params object[] args)
        {
            foreach (Behaviour b in Behaviours())
            {
                if (b.on) Send(b, message, args);
            }
        }

        /// <summary>Calls the named message (any access) if the behaviour's class has it; an exception is printed.</summary>
        internal static void Send(Behaviour b, string message, params object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), message), out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(Behaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                }
                methods[(b.GetType(), message)] = m;
            }
            if (m == null) return;
            try
            {
                if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        internal static void LogException(Exception e) => Console.WriteLine("[Exception] " + e);

        /// <summary>Brings every behaviour under go to its state: Awake once active, OnEnable/OnDisable as it turns on/off.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.asset || go.destroyed || sceneBuilding > 0) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b) UpdateState(b);
            }
            foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject);
        }

        internal static void UpdateState(Behaviour b)
        {
            GameObject go = b.gameObject;
            if (go.asset || b.destroyed || sceneBuilding > 0) return;
            if (!b.awoken && go.activeInHierarchy)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool on = b.enabled && go.activeInHierarchy && !b.destroyed;
            if (on && !b.on)
            {
                b.on = true;
                Send(b, "OnEnable");
            }
            else if (!on && b.on)
            {
                b.on = false;
                Send(b, "OnDisable");
            }
            if (!go.activeInHierarchy && b is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal static void DestroyNow(Object o)
        {
            // Destroying a Transform silently does nothing here, whereas Unity refuses it with an
            // error.
            if (o == null || o is Transform) return;
            if (o is GameObject go)
            {
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                go.transform.destroyed = true;
            }
            else if (o is Behaviour b)
            {
                if (b.on)
                {
                    b.on = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken) Send(b, "OnDestroy");
                (b as MonoBehaviour)?.StopAllCoroutines();
            }
            if (o is Component comp) comp.gameObject.components.Remove(comp);
            o.destroyed = true;
        }
    }
}
