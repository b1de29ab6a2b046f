// Stand-in for Unity's runtime services: coroutines and their yield instructions, Time,
// Application, Screen, Input, Debug, PlayerPrefs, Resources and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal readonly IEnumerator routine;
        private Func<bool> _wait;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            this.routine = routine;
            _stack.Push(routine);
        }

        internal void Step()
        {
            if (_wait != null && !_wait())
            {
                return;
            }
            _wait = null;
            while (_stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                bool next;
                try
                {
                    next = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    next = false;
                    _stack.Clear();
                    break;
                }
                if (!next)
                {
                    _stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                _wait = WaitFor(current);
                return;
            }
            done = true;
            _owner.coroutines.Remove(this);
        }

        private static Func<bool> WaitFor(object instruction)
        {
            switch (instruction)
            {
                case WaitForSeconds seconds:
                    float end = Time.time + seconds.seconds;
                    return () => Time.time >= end;
                case WaitUntil until:
                    return until.predicate;
                case AsyncOperation operation:
                    return () => operation.isDone;
                case Coroutine coroutine:
                    return () => coroutine.done;
                default:
                    return null;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal bool additive;

        public bool isDone { get; internal set; }

        /// <summary>
        /// Progress holds at 0.9 until the operation is done, whereas Unity's rises from 0 toward
        /// 0.9 while loading.
        /// </summary>
        public float progress
        {
            get { return isDone ? 1f : 0.9f; }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Reset()
        {
            time = 0;
            deltaTime = 0;
            realtimeSinceStartup = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// A fixed version string is returned here, whereas Unity gives the built app's version;
        /// the identifier below is fixed in the same way.
        /// </summary>
        public static string version { get { return "1.4.3.4"; } }
        public static string identifier { get { return "com.rentemex.game"; } }
        public static string persistentDataPath { get; internal set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
            Host.OpenedUrls.Add(url);
        }

        /// <summary>
        /// Only logs and sets a flag for the host, whereas Unity's Quit ends the player.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Quit");
            Host.Quitted = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The sizes are fixed here, whereas Unity gives the current screen resolution in pixels.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static Touch[] touchList = new Touch[0];

        public static Touch[] touches
        {
            get { return touchList; }
        }

        public static int touchCount
        {
            get { return touchList.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public class Logger
    {
        public void Log(string tag, object message)
        {
            Debug.Log(tag + ": " + message);
        }
    }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();

        public static void Log(object message)
        {
            Host.Log.Add(Convert.ToString(message));
            if (Host.Echo)
            {
                Console.WriteLine(message);
            }
        }

        public static void LogException(Exception exception)
        {
            Host.Exceptions.Add(exception);
            Console.Error.WriteLine(exception);
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values = new Dictionary<string, object>();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        internal static void Load()
        {
            _values = File.Exists(FilePath)
                ? JObject.Parse(File.ReadAllText(FilePath)).Properties().ToDictionary(p => p.Name, p => ((JValue)p.Value).Value)
                : new Dictionary<string, object>();
        }

        /// <summary>
        /// Each set rewrites the whole file at once, whereas Unity keeps values in memory and
        /// writes them on PlayerPrefs.Save or when the app quits.
        /// </summary>
        private static void Set(string key, object value)
        {
            _values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(_values, Formatting.Indented));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return _values.TryGetValue(key, out object v) && v is long l ? (int)l : _values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return _values.TryGetValue(key, out object v) && (v is double || v is float) ? Convert.ToSingle(v) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return _values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, (double)value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        private static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out Object asset) && asset is T found)
            {
                return found;
            }
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                string directory = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(directory)
                    ? Directory.GetFiles(directory, Path.GetFileName(path) + ".*").FirstOrDefault()
                    : null;
                if (file != null)
                {
                    return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = path.TrimEnd('/') + "/";
            return assets.Where(a => a.Key.StartsWith(prefix) && a.Value is T).Select(a => (T)a.Value).ToArray();
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver()
        };

        /// <summary>
        /// Newtonsoft does the reading here, so bad text throws its own exceptions and dictionaries
        /// get filled, whereas Unity's JsonUtility throws ArgumentException and does not fill
        /// dictionaries.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        private class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var fields = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(World.IsSerialized));
                }
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}
