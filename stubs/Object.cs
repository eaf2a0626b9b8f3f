// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform and the
// behaviours): only what src/ and the start in play/ call. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object obj) => obj is null || obj._destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => !IsNull(obj);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Clone(original, copy => { copy.position = position; copy.rotation = rotation; });

        /// <summary>
        /// Copies the original's whole GameObject hierarchy: each component is a new object of its
        /// type with its serialized fields copied, references into the hierarchy pointing at their
        /// copies; then Awake runs on the copy.
        /// </summary>
        static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            var root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var components = new List<Component>();
            var copy = CloneTree(root, null, map, components);
            copy.name = root.name + "(Clone)";
            place?.Invoke(copy.transform);
            foreach (var component in components)
            {
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly)
                        {
                            field.SetValue(map[component], Remap(field.GetValue(component), map));
                        }
                    }
                }
            }
            foreach (var component in components)
            {
                if (map[component] is MonoBehaviour behaviour) Engine.Send(behaviour, "Awake");
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<Component> components)
        {
            var copy = new GameObject(original.name, false);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original._components.Skip(1))
            {
                map[component] = copy.Attach(component.GetType());
                components.Add(component);
            }
            foreach (var child in original.transform._children)
            {
                CloneTree(child.gameObject, copy.transform, map, components);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj && map.TryGetValue(obj, out var copy)) return copy;
            if (!(value is Object[] array)) return value;
            var arrayCopy = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(Remap(array[i], map), i);
            return arrayCopy;
        }

        /// <summary>
        /// Takes effect at the end of the frame: OnDestroy is called and coroutines stop.
        /// </summary>
        public static void Destroy(Object obj) => Engine._pendingDestroy.Add(obj);

        public static T FindObjectOfType<T>() where T : Object
            => Engine._objects.SelectMany(gameObject => gameObject._components).OfType<T>().FirstOrDefault(found => found);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        readonly bool _isAsset;

        /// <summary>
        /// A GameObject made inside Engine.Asset is a prefab: not live until it is cloned.
        /// </summary>
        public GameObject(string name) : this(name, Engine._buildingAsset)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            _isAsset = isAsset;
            if (!isAsset) Engine._objects.Add(this);
            Attach(typeof(Transform));
        }

        public Transform transform => (Transform)_components[0];

        bool IsLive => !_isAsset && !_destroyed;

        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            _components.Add(component);
            if (component is MonoBehaviour behaviour && IsLive) Engine._behaviours.Add(behaviour);
            return component;
        }

        /// <summary>
        /// Awake runs at once on a live object, after the builder while a scene loads, and never on
        /// a prefab.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            var component = (T)Attach(typeof(T));
            if (component is MonoBehaviour behaviour && IsLive)
            {
                if (Engine._pendingAwake != null) Engine._pendingAwake.Add(behaviour);
                else Engine.Send(behaviour, "Awake");
            }
            return component;
        }

        public T GetComponent<T>() where T : class => _components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Calls the named method, private ones included, on each behaviour that has it; the start
        /// sends the mouse messages through it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var behaviour in _components.OfType<MonoBehaviour>().ToList()) Engine.Send(behaviour, methodName);
        }

        public static GameObject Find(string name) => Engine._objects.FirstOrDefault(gameObject => gameObject.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    /// <summary>
    /// Position and rotation are local; the world values follow the parent chain. Children are kept
    /// in the order they were parented.
    /// </summary>
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => _parent;
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                _parent?._children.Remove(this);
                _parent = value;
                value?._children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 localEulerAngles { set => localRotation = Quaternion.Euler(value); }

        public int childCount => _children.Count;

        public Transform GetChild(int index) => _children[index];
    }
}
