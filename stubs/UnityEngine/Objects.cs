// Stand-in for the Unity engine's object model and player loop: GameObjects, components,
// MonoBehaviour messages and Invoke. Plain and small; the host (example/) drives it with Engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only null tests false here; in Unity a destroyed object does too.
        /// </summary>
        public static implicit operator bool(Object _object) => !(_object is null);

        public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation)
        {
            // Makes an empty object named with "(Clone)"; unlike Unity, it copies no components or
            // children of the original.
            GameObject _clone = new GameObject(_original.name + "(Clone)");
            _clone.transform.position = _position;
            _clone.transform.rotation = _rotation;
            return _clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool _awoken, _started;

        public void Invoke(string _method, float _seconds) => Engine._invokes.Add((this, _method, Time.time + _seconds));

        public void CancelInvoke(string _method) => Engine._invokes.RemoveAll(i => i._target == this && i._method == _method);

        public static void print(object _message) => Console.WriteLine(_message);

        internal void Send(string _message) =>
            GetType().GetMethod(_message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> _components = new List<Component>();

        public GameObject(string _name = "New Game Object")
        {
            name = _name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Sends no OnEnable or OnDisable and leaves Awake for the next frame, unlike Unity.
        /// </summary>
        public void SetActive(bool _value) => activeSelf = _value;

        public T AddComponent<T>() where T : Component, new()
        {
            T _component = new T { gameObject = this, name = name };
            _components.Add(_component);
            if (_component is MonoBehaviour _behaviour && !Engine.Loading && activeInHierarchy)
                Engine.Awake(_behaviour);
            return _component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type _type) => _components.FirstOrDefault(_type.IsInstanceOfType);

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string _tag) => Engine.Objects.FirstOrDefault(o => o.tag == _tag && o.activeInHierarchy);
    }

    /// <summary>Position and rotation are world values; parent only forms the hierarchy.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        readonly List<Transform> _children = new List<Transform>();
        Transform _parent;

        public Transform parent
        {
            get => _parent;
            set { _parent?._children.Remove(this); _parent = value; value?._children.Add(this); }
        }

        public Transform GetChild(int _index) => _children[_index];
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void LookAt(Vector3 _target)
        {
            Vector3 d = _target - position;
            rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }

        public void Rotate(Vector3 _eulers) => rotation = rotation * Quaternion.Euler(_eulers.x, _eulers.y, _eulers.z);

        internal Transform Find(string _name) =>
            _children.Select(c => c.gameObject.name == _name ? c : c.Find(_name)).FirstOrDefault(c => c != null);
    }

    /// <summary>The player loop, called by the host: scenes, frames, pending Invokes.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        /// <summary>While a scene is loading, Awake waits until its fields are set.</summary>
        public static bool Loading;
        internal static readonly List<(MonoBehaviour _target, string _method, float _time)> _invokes = new List<(MonoBehaviour, string, float)>();

        internal static void Awake(MonoBehaviour _behaviour)
        {
            _behaviour._awoken = true;
            _behaviour.Send("Awake");
        }

        public static void Clear()
        {
            Objects.Clear();
            _invokes.Clear();
        }

        static MonoBehaviour[] Active() =>
            Objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components.OfType<MonoBehaviour>()).ToArray();

        public static void Frame(float _seconds)
        {
            Time.deltaTime = _seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Active().Where(b => !b._awoken)) Awake(b);
            foreach (MonoBehaviour b in Active().Where(b => !b._started)) { b._started = true; b.Send("Start"); }
            foreach (MonoBehaviour b in Active()) b.Send("Update");
            // Runs once per frame while time runs, unlike Unity's fixed step, which can run it
            // zero or several times a frame.
            if (Time.timeScale > 0)
                foreach (MonoBehaviour b in Active()) b.Send("FixedUpdate");
            foreach (MonoBehaviour b in Active()) b.Send("OnAnimatorIK");
            foreach (var i in _invokes.Where(i => i._time <= Time.time).ToArray())
            {
                _invokes.Remove(i);
                i._target.Send(i._method);
            }
            Input._keysDown.Clear();
        }
    }
}
