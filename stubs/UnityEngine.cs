// Stand-in for the Unity engine, which can't be had here: only the members that the game's scripts
// call. Engine.Frame plays the player loop, PlayerPrefs live in memory, AndroidJavaClass keeps the
// calls meant for the Java side (the Unity player and the payment SDK, which never pays here), and
// Resources loads the text files under Resources/, a popup view being the plainest form of a prefab.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return IsAlive(a) || IsAlive(b) ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        private static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        /// <summary>
        /// This stub destroys at once and calls OnDestroy right away, unlike Unity, which destroys
        /// the object after the current frame's Update loop.
        /// </summary>
        public static void Destroy(GameObject gameObject)
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go.IsUnder(gameObject))
                {
                    foreach (Component component in go.components)
                    {
                        if (component is MonoBehaviour)
                        {
                            ((MonoBehaviour)component).Call("OnDestroy", null);
                        }
                        component.destroyed = true;
                    }
                    go.destroyed = true;
                    GameObject.all.Remove(go);
                }
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            List<T> found = FindObjectsOfType<T>();
            return found.Count > 0 ? found[0] : null;
        }

        public static List<T> FindObjectsOfType<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in GameObject.all)
            {
                foreach (Component component in go.components)
                {
                    if (component is T && go.activeInHierarchy)
                    {
                        found.Add((T)component);
                    }
                }
            }
            return found;
        }

        // Builds a new object tree from a view: line 1 names the root's component, each other line
        // is "field Type [count] [hidden]", one element (under its own holder) for each count.
        public static GameObject Instantiate(GameObject original)
        {
            string[] lines = original.view.Split('\n');
            GameObject root = new GameObject(original.name);
            Component main = root.AddComponent(FindType(lines[0].Trim()));
            for (int i = 1; i < lines.Length; i++)
            {
                string[] words = lines[i].Split(new char[] { ' ', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length < 2)
                {
                    continue;
                }
                Type type = FindType(words[1]);
                bool isArray = words.Length > 2 && char.IsDigit(words[2][0]);
                int count = isArray ? int.Parse(words[2]) : 1;
                Array elements = Array.CreateInstance(type, count);
                for (int n = 0; n < count; n++)
                {
                    string elementName = isArray ? words[0] + n : words[0];
                    GameObject holder = new GameObject(elementName + "Holder");
                    holder.transform.parent = root.transform;
                    GameObject element = new GameObject(elementName);
                    element.transform.parent = holder.transform;
                    element.SetActive(Array.IndexOf(words, "hidden") < 0);
                    elements.SetValue(type == typeof(GameObject) ? (object)element : element.AddComponent(type), n);
                }
                FieldInfo field = main.GetType().GetField(words[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                field.SetValue(main, isArray ? elements : elements.GetValue(0));
            }
            return root;
        }

        private static Type FindType(string typeName)
        {
            return Type.GetType("UnityEngine." + typeName) ?? Type.GetType(typeName);
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal string view;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            transform.gameObject = this;
            all.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool IsUnder(GameObject ancestor)
        {
            return this == ancestor || (transform.parent != null && transform.parent.gameObject.IsUnder(ancestor));
        }

        /// <summary>
        /// This stub only sets the flag, unlike Unity, which also calls OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// No Awake or OnEnable is called here, unlike Unity, which calls them when a component is
        /// added to an active object.
        /// </summary>
        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }

        /// <summary>
        /// When no component has the method, this stub does nothing, unlike Unity, whose default
        /// logs an error for a missing receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    ((MonoBehaviour)component).Call(methodName, value);
                }
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in all)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }
    }

    public class Transform : Component
    {
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Finds the method by name, private ones included, from the most derived class down.
        internal void Call(string methodName, object value)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == methodName)
                    {
                        try
                        {
                            method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { value });
                        }
                        catch (TargetInvocationException e)
                        {
                            Debug.LogException(e.InnerException);
                        }
                        return;
                    }
                }
            }
        }
    }

    public static class Engine
    {
        // Runs one frame: Start once before the first Update of every live, active MonoBehaviour.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (GameObject go in GameObject.all.ToArray())
            {
                foreach (Component component in go.components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour == null || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        behaviour.Call("Start", null);
                    }
                    behaviour.Call("Update", null);
                }
            }
        }

        // Destroys every object, for a test's new scene.
        public static void Clear()
        {
            while (GameObject.all.Count > 0)
            {
                Object.Destroy(GameObject.all[0]);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        /// <summary>
        /// Values stay in memory only, unlike Unity, which writes them to disk.
        /// </summary>
        public static void Save()
        {
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// This is a settable field here, unlike Unity's read-only property.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static int loadedLevel;
        public static bool quitRequested;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }

        /// <summary>
        /// This stub only logs and stores the index, unlike Unity, which loads the scene and
        /// destroys its objects.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Debug.Log("Application.LoadLevel " + index);
            loadedLevel = index;
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public class AndroidJavaObject
    {
        public readonly string name;

        public AndroidJavaObject(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        // Every call meant for the Java side, as "method(arg, ...)".
        public static List<string> calls = new List<string>();

        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(fieldName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            string call = methodName + "(" + string.Join(", ", args) + ")";
            Debug.Log("Java " + name + "." + call);
            calls.Add(call);
        }
    }

    public class WWW
    {
        public volatile bool isDone;
        public float progress;
        public string error;
        public byte[] bytes;

        public WWW(string url)
        {
            WebClient client = new WebClient();
            client.DownloadProgressChanged += (sender, e) => progress = e.ProgressPercentage / 100f;
            client.DownloadDataCompleted += (sender, e) =>
            {
                if (e.Error != null)
                {
                    error = e.Error.Message;
                }
                else
                {
                    bytes = e.Result;
                }
                progress = 1f;
                isDone = true;
            };
            client.DownloadDataAsync(new Uri(url));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// A missing file makes this stub throw, unlike Unity, which returns null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt"));
            if (typeof(T) == typeof(TextAsset))
            {
                return (T)(Object)new TextAsset { text = text };
            }
            GameObject prefab = new GameObject(Path.GetFileName(path));
            GameObject.all.Remove(prefab);
            prefab.view = text;
            return (T)(Object)prefab;
        }
    }
}
