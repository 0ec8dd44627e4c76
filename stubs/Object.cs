// Stand-in for Unity: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, ScriptableObject). Not Unity itself; a plain replacement so the game's scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object: a name, an instance id given in creation order, and the rule
    /// that a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        private static int _lastID;
        private static readonly Dictionary<int, Object> _live = new Dictionary<int, Object>();
        private readonly int _instanceID;
        internal bool _destroyed;

        public Object()
        {
            _instanceID = ++_lastID;
            _live[_instanceID] = this;
        }

        public virtual string name { get; set; }

        public int GetInstanceID() => _instanceID;

        internal static Object FindByInstanceID(int id) => _live.GetValueOrDefault(id);

        internal void MarkDestroyed()
        {
            _destroyed = true;
            _live.Remove(_instanceID);
        }

        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj._destroyed;

        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object obj ? this == obj : other == null && !this;

        public override int GetHashCode() => _instanceID;

        /// <summary>
        /// Gives the bare name, for example "Player"; Unity's Object.ToString adds the type in
        /// parentheses, as "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);

        public static T FindFirstObjectByType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.SceneComponents.OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal readonly bool _inScene;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            _inScene = Engine.JoinScene(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        /// <summary>
        /// Adds any [RequireComponent] type that is missing first, then the component itself.
        /// </summary>
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (_components.All(c => !required.requiredComponent.IsInstanceOfType(c)))
                    AddComponent(required.requiredComponent);
            }

            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            _components.Add(component);
            if (_inScene)
                Engine.Register(component);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => transform.SelfAndDescendants().SelectMany(t => t.gameObject._components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.TryGetComponent(out T component))
                    return component;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal bool _awake;
        internal bool _started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        /// <summary>
        /// Calls OnEnable or OnDisable when the value changes on an awake behaviour.
        /// </summary>
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (_awake && !_destroyed && this is MonoBehaviour behaviour)
                    Engine.Send(behaviour, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    /// <summary>
    /// Parent and children, with world position and rotation composed through the parents (no
    /// scale).
    /// </summary>
    public class Transform : Component
    {
        private readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 right => rotation * Vector3.right;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?._children.Remove(this);
            parent = newParent;
            newParent?._children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        internal List<Transform> Children => _children.ToList();

        internal IEnumerable<Transform> SelfAndDescendants() => Children.SelectMany(c => c.SelfAndDescendants()).Prepend(this);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only runs the constructor, so Awake and OnEnable are not called on the new instance;
        /// Unity's CreateInstance calls both.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }
}
