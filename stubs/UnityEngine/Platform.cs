// Stand-in for the engine's platform services (UnityEngine): time, screen, input, logging, the application,
// PlayerPrefs kept in a file, Resources read from the Resources folder beside the program, and the phone's Java
// bridge (AndroidJavaClass/AndroidJavaObject), whose objects only keep what is set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 1f / 60;
        public static float time => (float)(Engine.frame / 60.0);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum KeyCode { Escape, H, U }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.pointer;
        public static bool GetMouseButton(int button) => button == 0 && Engine.pressed;
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>The folder named by the environment variable PERSISTENT_DATA_PATH, else one in the user's data folder.</summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "one-stroke");

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void Quit() => Engine.running = false;
    }

    /// <summary>Values kept in PlayerPrefs.json under Application.persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values => values ??= System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, JsonElement>();

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;

        public static string GetString(string key) => Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value);

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>Reads the Resources folder that the build copies beside the program.</summary>
    public static class Resources
    {
        /// <summary>
        /// Sprites: one blank sprite per image file, named as the file. GameObjects: one prefab per JSON file,
        /// whose properties name components and their serialized fields. Both in file-name order.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder))
                return new T[0];
            var files = Directory.GetFiles(folder).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal);
            if (typeof(T) == typeof(Sprite))
                return files.Where(f => Path.GetExtension(f) == ".png")
                    .Select(f => (T)(Object)new Sprite { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
            return files.Where(f => Path.GetExtension(f) == ".json").Select(f => (T)(Object)Prefab(f)).ToArray();
        }

        static GameObject Prefab(string file)
        {
            var prefab = new GameObject(Path.GetFileNameWithoutExtension(file));
            Engine.Asset(prefab);
            var options = new JsonSerializerOptions { IncludeFields = true };
            foreach (JsonProperty component in JsonDocument.Parse(System.IO.File.ReadAllText(file)).RootElement.EnumerateObject())
            {
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(component.Name)).First(t => t != null);
                Component c = prefab.AddComponent(type);
                foreach (JsonProperty field in component.Value.EnumerateObject())
                {
                    FieldInfo f = type.GetField(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    f.SetValue(c, field.Value.Deserialize(f.FieldType, options));
                }
            }
            return prefab;
        }
    }

    /// <summary>
    /// An object of the phone's Java side. Builder calls ("setX", "putExtra") keep their values and return the
    /// object; startActivity logs the intent it is given.
    /// </summary>
    public class AndroidJavaObject
    {
        readonly string className;
        readonly List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();

        public AndroidJavaObject(string className) { this.className = className; }

        public T Call<T>(string method, params object[] args)
        {
            if (method == "putExtra")
                values.Add(new KeyValuePair<string, object>((string)args[0], args[1]));
            else
                values.Add(new KeyValuePair<string, object>(method.StartsWith("set") ? method.Substring(3).ToLower() : method, args.Length == 1 ? args[0] : args));
            return (T)(object)this;
        }

        public void Call(string method, params object[] args)
        {
            if (method == "startActivity")
                Debug.Log("startActivity " + args[0]);
            else
                Call<AndroidJavaObject>(method, args);
        }

        public override string ToString() => className + " {" + string.Join(", ", values.Select(v =>
            v.Key + ": " + (v.Value is string[] list ? "[" + string.Join(", ", list) + "]" : v.Value))) + "}";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string name;

        public AndroidJavaClass(string className) : base(className) { name = className; }

        /// <summary>A string field reads as its own name with the class; an object field is a new object.</summary>
        public T GetStatic<T>(string field) => typeof(T) == typeof(string)
            ? (T)(object)(name + "." + field)
            : (T)(object)new AndroidJavaObject(name + "." + field);

        /// <summary>A new object of this class that keeps the call's arguments, such as a chooser's intent and title.</summary>
        public T CallStatic<T>(string method, params object[] args)
        {
            var result = new AndroidJavaObject(name + "." + method);
            for (int i = 0; i < args.Length; i++)
                result.Call<AndroidJavaObject>("setArg" + i, args[i]);
            return (T)(object)result;
        }
    }
}
