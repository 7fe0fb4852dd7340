// Stand-in for the Unity engine's core, not the engine itself: objects, components, the scripts'
// messages, scenes that the host builds in code, and the frame loop that the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        // Over the live objects: those of the loaded scene and the kept ones.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.live.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();

        // A component keeps its whole GameObject.
        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            live.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindWithTag(string tag) => live.FirstOrDefault(g => g.activeSelf && g.tag == tag);

        // Calls the method of that name, private or public, on each of its scripts.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToList())
            {
                component.Message(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal bool awake, started;

        public GameObject gameObject { get; internal set; }

        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Message(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] args = method?.GetParameters().Length > 0 ? new[] { value } : null;
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class MonoBehaviour : Component
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Set by the host: each scene's name with the code that builds it.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static Scene active;
        private static string next;

        public static Scene GetActiveScene() => active;

        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            }
            next = sceneName;
        }

        // For the host: starts the game anew from its first scene, as a launch does.
        public static void Boot(string sceneName)
        {
            GameObject.live.Clear();
            Time.timeScale = 1;
            LoadScene(sceneName);
            Load();
        }

        // For the host: one frame of dt seconds, then the scene asked for during it is loaded.
        public static void Frame(float dt)
        {
            Time.deltaTime = dt * Time.timeScale;
            Time.unscaledTime += dt;
            List<Component> all = Object.FindObjectsOfType<Component>().ToList();
            foreach (Component component in all.Where(c => !c.started))
            {
                component.started = true;
                component.Message("Start");
            }
            if (Time.timeScale > 0)
            {
                all.ForEach(c => c.Message("FixedUpdate"));
            }
            all.ForEach(c => c.Message("Update"));
            Input.keyDown = KeyCode.None;
            if (next != null)
            {
                Load();
            }
        }

        // Drops every object not kept, builds the scene and wakes its scripts.
        private static void Load()
        {
            GameObject.live.RemoveAll(g => !g.kept);
            active = new Scene { name = next };
            next = null;
            scenes[active.name]();
            foreach (Component component in GameObject.live.SelectMany(g => g.components).Where(c => !c.awake).ToList())
            {
                component.awake = true;
                component.Message("Awake");
            }
        }
    }
}
