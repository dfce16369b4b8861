// Stand-in for the game engine's API (UnityEngine), not the real engine: the host's frame loop and asset store, Time, Resources, Debug, attributes.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    // The engine's own part, for the host program and tests; game scripts do not call it.
    public static partial class Engine
    {
        // Frame lengths are floats and add up with rounding: a due time this close counts as reached.
        const double Tolerance = 1e-6;

        internal static double clock;     // scaled time
        internal static double realClock; // unscaled time
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void PlayFrame(float seconds)
        {
            realClock += seconds;
            // Unlike Unity, which caps Time.deltaTime at Time.maximumDeltaTime, this stub gives
            // the frame its full scaled length, so one PlayFrame call can move the clock by many
            // seconds.
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            Time.frameCount++;

            // Errors are thrown once the frame is complete, so the next frame can still be played.
            var errors = new List<Exception>();
            ResumeDue(errors);
            DestroyDue(errors);
            if (errors.Count == 1) ExceptionDispatchInfo.Capture(errors[0]).Throw();
            if (errors.Count > 1) throw new AggregateException(errors);
        }

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefab.isAsset = true;
            assets[path] = prefab;
            prefab.RefreshTree(); // in case it was in the scene until now
        }

        internal static Object LoadAsset(string path, Type type)
        {
            if (assets.TryGetValue(path, out Object asset) && asset != null && type.IsInstanceOfType(asset))
                return asset;
            return null;
        }

        internal static bool Reached(double at) => clock >= at - Tolerance;

        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine";

        // Awake, OnEnable, OnDisable and Invoke targets: declared in the script's own types, any access, no parameters.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && !IsEngineType(t); t = t.BaseType)
            {
                found = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (found != null && !found.IsGenericMethodDefinition) break;
                found = null;
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static void Call(object target, MethodInfo method) =>
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);

        static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo method = FindMethod(mb.GetType(), message);
            if (method != null) Call(mb, method);
        }

        // Sends whatever Awake/OnEnable/OnDisable the behaviour's current state calls for.
        internal static void Refresh(MonoBehaviour mb)
        {
            GameObject go = mb.gameObject;
            if (mb.destroyed || go is null) return;
            if (!mb.awoken && !mb.dying && go.ActiveInScene)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            bool wanted = mb.awoken && !mb.dying && mb.enabled && go.ActiveInScene;
            if (wanted == mb.live) return;
            mb.live = wanted;
            Send(mb, wanted ? "OnEnable" : "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, double at)
        {
            if (obj != null) destroys.Add((obj, at));
        }

        static void DestroyDue(List<Exception> errors)
        {
            while (true)
            {
                List<(Object obj, double at)> due = destroys.FindAll(d => Reached(d.at));
                if (due.Count == 0) return;
                destroys.RemoveAll(d => Reached(d.at));
                foreach ((Object obj, double at) d in due)
                {
                    try { DestroyNow(d.obj); }
                    catch (Exception e) { errors.Add(e); }
                }
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return; // already destroyed
            if (obj is GameObject go)
            {
                List<GameObject> tree = go.Tree();
                foreach (GameObject g in tree) g.dying = true;
                try
                {
                    foreach (GameObject g in tree) g.Refresh(); // OnDisable, coroutines stopped
                }
                finally
                {
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.components)
                        {
                            if (c is MonoBehaviour mb) StopRoutines(mb);
                            c.destroyed = true;
                        }
                        g.destroyed = true;
                    }
                    go.transform.Attach(null);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogWarning("Destroying a Transform is not allowed; destroy its GameObject instead.");
            }
            else if (obj is Component component)
            {
                component.dying = true;
                try
                {
                    if (component is MonoBehaviour mb)
                    {
                        StopRoutines(mb);
                        Refresh(mb);
                    }
                }
                finally
                {
                    component.destroyed = true;
                    component.gameObject?.components.Remove(component);
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }
    }

    // Advanced only by Engine.PlayFrame: no wall clock.
    public static class Time
    {
        public static float time => (float)Engine.clock;
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// In Unity this is a smoothed average of recent deltaTime values; this stub returns the
        /// current frame's deltaTime unchanged.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float realtimeSinceStartup => (float)Engine.realClock;
        public static int frameCount { get; internal set; }

        public static float timeScale { get; set; } = 1f;
    }

    public static class Resources
    {
        /// <summary>
        /// Unity loads from the project's Resources folders; this stub finds only objects
        /// registered with Engine.RegisterPrefab under exactly this path and gives null otherwise.
        /// </summary>
        public static Object Load(string path, Type type) => Engine.LoadAsset(path, type);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
