// Stand-in for Unity: the host's side of the engine (scene builders, the frame loop, the
// serialized-field setter), with Time, Debug, Application and SceneManager. Not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the host drives: one builder per build index, one frame at a time, and field values
    /// set as a scene file would.
    /// </summary>
    public static class Engine
    {
        public const float DeltaTime = 0.02f;
        private const double EPSILON = 1e-6;
        private const BindingFlags ANY_INSTANCE = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<int, Action> _builders = new Dictionary<int, Action>();
        private static readonly List<GameObject> _sceneObjects = new List<GameObject>();
        private static readonly List<Component> _components = new List<Component>();
        private static readonly List<(double due, Object obj)> _destroys = new List<(double, Object)>();
        private static readonly List<(double due, MonoBehaviour owner, string method)> _invokes = new List<(double, MonoBehaviour, string)>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> _coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool _building;
        private static bool _sceneLaidOut;
        private static int? _pendingScene;
        private static double _now;
        private static int _frame;

        internal static int ActiveScene { get; private set; } = -1;

        internal static IEnumerable<Component> SceneComponents => _components;

        public static void AddScene(int buildIndex, Action build) => _builders[buildIndex] = build;

        /// <summary>
        /// Sets a field by name, private ones included, as a scene file would; returns the target.
        /// </summary>
        public static T Set<T>(this T target, string field, object value) where T : class
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, ANY_INSTANCE | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return target;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// One frame: Start where due, FixedUpdate, the physics step, Update, coroutines, Invoke
        /// timers, then the deferred destroys and a requested scene load.
        /// </summary>
        public static void Frame()
        {
            RunStarts();
            _frame++;
            _now += DeltaTime;
            SendToAll("FixedUpdate");
            Physics.Step(DeltaTime);
            SendToAll("Update");

            foreach (var coroutine in _coroutines.Where(c => c.frame != _frame).ToList())
            {
                if (!coroutine.owner || !coroutine.routine.MoveNext())
                    _coroutines.Remove(coroutine);
            }
            foreach (var invoke in _invokes.Where(i => i.due <= _now + EPSILON).ToList())
            {
                _invokes.Remove(invoke);
                if (invoke.owner)
                    Send(invoke.owner, invoke.method);
            }

            FlushDestroys();
            if (_pendingScene is int buildIndex)
            {
                _pendingScene = null;
                Load(buildIndex);
                RunStarts();
                FlushDestroys();
            }
        }

        internal static void RequestScene(int buildIndex) => _pendingScene = buildIndex;

        /// <summary>
        /// Objects made before the first scene is laid out are assets: they belong to no scene.
        /// </summary>
        internal static bool JoinScene(GameObject gameObject)
        {
            if (_sceneLaidOut)
                _sceneObjects.Add(gameObject);
            return _sceneLaidOut;
        }

        internal static void Register(Component component)
        {
            _components.Add(component);
            if (!_building)
                Awaken(component);
        }

        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var key = (behaviour.GetType(), message);
            if (!_messages.TryGetValue(key, out MethodInfo method))
                _messages[key] = method = behaviour.GetType().GetMethod(message, ANY_INSTANCE);
            try
            {
                method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception: " + e.InnerException);
            }
        }

        internal static void SendToObject(GameObject gameObject, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in gameObject._components.OfType<MonoBehaviour>().ToList())
                Send(behaviour, message, args);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj)
                _destroys.Add((_now + delay, obj));
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => _invokes.Add((_now + delay, owner, method));

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                _coroutines.Add((owner, routine, _frame));
        }

        /// <summary>
        /// A copy of every component and its field values, children included, put in the current
        /// scene; references inside the copied tree point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(() =>
            {
                copy = CloneTree(original, null, copies);
                foreach (var (source, target) in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
                {
                    for (var type = source.GetType(); type != typeof(Component); type = type.BaseType)
                    {
                        foreach (FieldInfo field in type.GetFields(ANY_INSTANCE | BindingFlags.DeclaredOnly).Where(f => !f.IsInitOnly))
                        {
                            object value = field.GetValue(source);
                            field.SetValue(target, value is Object obj && copies.TryGetValue(obj, out Object mapped) ? mapped : value);
                        }
                    }
                }
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            });
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag, layer = source.layer };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copies[source] = copy;
            foreach (Component component in source._components.Skip(1))
                copies[component] = copy.AddComponent(component.GetType());
            foreach (Transform child in source.transform.Children)
                CloneTree(child.gameObject, copy.transform, copies);
            return copy;
        }

        /// <summary>
        /// Components added while building get Awake and OnEnable once all of it exists.
        /// </summary>
        private static void Build(Action make)
        {
            _building = true;
            try
            {
                make();
            }
            finally
            {
                _building = false;
            }
            foreach (Component component in _components.Where(c => !c._awake).ToList())
                Awaken(component);
        }

        /// <summary>
        /// Every object of the current scene is destroyed, then the scene of that index is laid
        /// out; Awake and OnEnable run once it all exists, in creation order.
        /// </summary>
        private static void Load(int buildIndex)
        {
            foreach (GameObject root in _sceneObjects.Where(g => g.transform.parent == null).ToList())
                DestroyNow(root);
            _sceneObjects.Clear();
            _components.Clear();
            _destroys.Clear();
            _invokes.Clear();
            _coroutines.Clear();

            ActiveScene = buildIndex;
            _sceneLaidOut = true;
            Build(_builders[buildIndex]);
        }

        private static void Awaken(Component component)
        {
            component._awake = true;
            if (component is MonoBehaviour behaviour)
            {
                Send(behaviour, "Awake");
                if (behaviour.enabled)
                    Send(behaviour, "OnEnable");
            }
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour behaviour in _components.OfType<MonoBehaviour>().Where(b => b._awake && !b._started && b.enabled).ToList())
            {
                behaviour._started = true;
                Send(behaviour, "Start");
            }
        }

        private static void SendToAll(string message)
        {
            foreach (MonoBehaviour behaviour in _components.OfType<MonoBehaviour>().Where(b => b._started && b.enabled).ToList())
                Send(behaviour, message);
        }

        private static void FlushDestroys()
        {
            foreach (var entry in _destroys.Where(d => d.due <= _now + EPSILON).ToList())
            {
                _destroys.Remove(entry);
                DestroyNow(entry.obj);
            }
        }

        /// <summary>
        /// A GameObject goes with its children and components; enabled behaviours get OnDisable.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject gameObject)
            {
                gameObject.transform.SetParent(null, false);
                foreach (Transform child in gameObject.transform.Children)
                    DestroyNow(child.gameObject);
                foreach (Component component in gameObject._components.ToList())
                    DestroyNow(component);
                _sceneObjects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                if (component._awake && component is MonoBehaviour behaviour && behaviour.enabled)
                    Send(behaviour, "OnDisable");
                component.gameObject._components.Remove(component);
                _components.Remove(component);
            }
            obj.MarkDestroyed();
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.DeltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Set by the host: the folder the save file goes to.
        /// </summary>
        public static string dataPath { get; set; } = Directory.GetCurrentDirectory();

        /// <summary>
        /// Raised by Quit; the host ends its loop on it.
        /// </summary>
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.ActiveScene };
    }
}
