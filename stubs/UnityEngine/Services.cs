// Stand-in for the Unity engine's services: time, input, saved preferences, resources, scene
// loading and the inspector attributes. Preferences live in memory for the run; a scene load is
// recorded for the host to carry out.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1, deltaTime, time;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

        /// <summary>Called by the host: the key is down for the next frame.</summary>
        public static void Press(KeyCode _key) => _keysDown.Add(_key);

        public static bool GetKeyDown(KeyCode _key) => _keysDown.Contains(_key);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> _values = new Dictionary<string, int>();

        public static int GetInt(string _key, int _default = 0) => _values.GetValueOrDefault(_key, _default);
        public static void SetInt(string _key, int _value) => _values[_key] = _value;
        public static void DeleteAll() => _values.Clear();
    }

    public static class Resources
    {
        /// <summary>The art is missing: a blank placeholder named after the path, outside the scene.</summary>
        public static Object Load(string _path)
        {
            GameObject _placeholder = new GameObject(_path);
            Engine.Objects.Remove(_placeholder);
            return _placeholder;
        }
    }

    public static class Application
    {
        /// <summary>The scene asked for (a build index or a name), for the host to load.</summary>
        public static object requestedLevel;

        public static void LoadLevel(int _index) => requestedLevel = _index;
        public static void LoadLevel(string _name) => requestedLevel = _name;
        public static void OpenURL(string _url) => Console.WriteLine("Application: open " + _url);
        public static void Quit() => Console.WriteLine("Application: quit");
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string _header) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject _selected) => currentSelectedGameObject = _selected;
    }
}
