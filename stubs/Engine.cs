// Stand-in for Unity's player loop, coroutines, Time and scene loading: a fixed-step frame loop that
// the start in play/ drives. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Steps;
            public int Frame;
            public double ResumeTime;
        }

        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> _pendingDestroy = new List<Object>();
        /// <summary>
        /// Set while a scene's builder runs: the behaviours it adds wait here for their Awake.
        /// </summary>
        internal static List<MonoBehaviour> _pendingAwake;
        internal static bool _buildingAsset;
        static readonly List<Routine> _routines = new List<Routine>();
        static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static string _sceneToLoad;

        public static int FrameCount { get; private set; }

        public static string SceneName { get; private set; }

        /// <summary>
        /// True while a coroutine waits on WaitForSeconds; one polling each frame doesn't count.
        /// </summary>
        public static bool WaitsOnTime => _routines.Any(routine => routine.Steps.Current is WaitForSeconds);

        internal static double Now => FrameCount * (double)Time.deltaTime;

        /// <summary>
        /// Destroys every live object, forgets every coroutine and scene builder and sets the time
        /// back to zero.
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in _objects.ToList()) DestroyNow(gameObject);
            _pendingDestroy.Clear();
            _routines.Clear();
            _sceneBuilders.Clear();
            _sceneToLoad = null;
            SceneName = null;
            FrameCount = 0;
        }

        public static void RegisterScene(string name, Action build) => _sceneBuilders[name] = build;

        internal static void LoadScene(string name) => _sceneToLoad = name;

        /// <summary>
        /// Builds a prefab: the GameObjects made in build are assets, not live until cloned.
        /// </summary>
        public static T Asset<T>(Func<T> build)
        {
            _buildingAsset = true;
            try
            {
                return build();
            }
            finally
            {
                _buildingAsset = false;
            }
        }

        public static void RunSeconds(float seconds)
        {
            for (double end = Now + seconds; Now < end;) Frame();
        }

        public static void Frame()
        {
            FrameCount++;
            foreach (var behaviour in LiveBehaviours())
            {
                if (behaviour.enabled && !behaviour._started && !behaviour._destroyed)
                {
                    behaviour._started = true;
                    Send(behaviour, "Start");
                }
            }
            Call("Update");
            Resume(routine => routine.Frame < FrameCount && (routine.Steps.Current == null || routine.Steps.Current is WaitForSeconds && Now >= routine.ResumeTime - 1e-9));
            Call("LateUpdate");
            Resume(routine => routine.Steps.Current is WaitForEndOfFrame);
            foreach (var obj in _pendingDestroy.ToList()) DestroyNow(obj);
            _pendingDestroy.Clear();
            if (_sceneToLoad != null) Load();
        }

        static List<MonoBehaviour> LiveBehaviours() => _behaviours.ToList();

        static void Call(string message)
        {
            foreach (var behaviour in LiveBehaviours())
            {
                if (behaviour.enabled && behaviour._started && !behaviour._destroyed) Send(behaviour, message);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { Owner = owner, Steps = steps };
            _routines.Add(routine);
            Step(routine);
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (var routine in _routines.ToList())
            {
                if (_routines.Contains(routine) && ready(routine)) Step(routine);
            }
        }

        static void Step(Routine routine)
        {
            if (routine.Steps.MoveNext())
            {
                routine.Frame = FrameCount;
                if (routine.Steps.Current is WaitForSeconds wait) routine.ResumeTime = Now + wait._seconds;
            }
            else
            {
                _routines.Remove(routine);
            }
        }

        /// <summary>
        /// Calls a message method, private ones included, when the behaviour's class has it.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            var key = (behaviour.GetType(), message);
            if (!_methods.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                _methods[key] = method;
            }
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            if (obj is GameObject gameObject)
            {
                foreach (var child in gameObject.transform._children.ToList()) DestroyNow(child.gameObject);
                foreach (var component in gameObject._components.ToList()) DestroyNow(component);
                gameObject.transform.parent = null;
                _objects.Remove(gameObject);
            }
            else if (obj is MonoBehaviour behaviour)
            {
                Send(behaviour, "OnDestroy");
                _behaviours.Remove(behaviour);
                _routines.RemoveAll(routine => routine.Owner == behaviour);
            }
            if (obj is Component destroyedComponent && !(obj is Transform)) destroyedComponent.gameObject._components.Remove(destroyedComponent);
            obj._destroyed = true;
        }

        /// <summary>
        /// Destroys the live scene, runs the new scene's builder, then Awake on what it built in
        /// creation order; Start follows on the next frame.
        /// </summary>
        static void Load()
        {
            string name = _sceneToLoad;
            _sceneToLoad = null;
            foreach (var gameObject in _objects.ToList()) DestroyNow(gameObject);
            _routines.Clear();
            SceneName = name;
            _pendingAwake = new List<MonoBehaviour>();
            _sceneBuilders[name]();
            var awake = _pendingAwake;
            _pendingAwake = null;
            foreach (var behaviour in awake) Send(behaviour, "Awake");
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s of game time in this stub, unlike Unity, where
        /// deltaTime is the measured length of the last frame. Time.time after 120 frames is
        /// therefore 2.
        /// </summary>
        public static float deltaTime => 1f / 60;

        /// <summary>
        /// This stub has no time scale, so unscaledDeltaTime equals deltaTime. In Unity,
        /// unscaledDeltaTime is the one that ignores Time.timeScale.
        /// </summary>
        public static float unscaledDeltaTime => deltaTime;

        public static float time => (float)Engine.Now;
    }

    public class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    namespace SceneManagement
    {
        /// <summary>
        /// The load takes effect at the end of the frame.
        /// </summary>
        public static class SceneManager
        {
            public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        }
    }
}
