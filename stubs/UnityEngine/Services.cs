// Stand-in for Unity's services: Application (with the host's RunFrame), Time, Screen, Random, Debug,
// PlayerPrefs (a JSON text file under persistentDataPath), Resources, JsonUtility and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string persistent = Path.Combine(Path.GetTempPath(), "persistent");
        // The device makes the folder before the game runs.
        public static string persistentDataPath { get { Directory.CreateDirectory(persistent); return persistent; } set { persistent = value; } }
        public static string dataPath { get; set; } = "";
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // The host's call (Unity has none): runs one frame of deltaTime seconds.
        public static void RunFrame(float deltaTime) { Engine.RunFrame(deltaTime); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 unless a host sets it; Unity reports the device's
        /// screen.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }

    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, object> data;

        static Dictionary<string, object> Data
        {
            get
            {
                string p = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (p == path) return data;
                path = p;
                data = new Dictionary<string, object>();
                if (File.Exists(p))
                    foreach (var e in JsonDocument.Parse(File.ReadAllText(p)).RootElement.EnumerateObject())
                    {
                        // PlayerPrefs holds ints, floats and strings; anything else is passed over.
                        if (e.Value.ValueKind == JsonValueKind.String) data[e.Name] = e.Value.GetString();
                        else if (e.Value.ValueKind == JsonValueKind.Number) data[e.Name] = e.Value.TryGetInt32(out int i) ? i : (object)e.Value.GetSingle();
                    }
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        /// <summary>
        /// Each change is written to the file at once, whereas Unity keeps changes in memory until
        /// it saves them or the app quits.
        /// </summary>
        public static void SetInt(string key, int value) { Data[key] = value; Save(); }
        public static void SetString(string key, string value) { Data[key] = value; Save(); }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        static void Save()
        {
            var d = Data;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(d, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; }
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public class ScriptableObject : Object { }

    public static class Resources
    {
        // Reads the Resources folder copied beside the program.
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            // Each call builds a new object from the file, whereas Unity hands back the same
            // loaded asset on repeated loads.
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                var o = (T)Activator.CreateInstance(typeof(T), true);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), o);
                return o;
            }
            return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) } as T;
        }
    }

    // Public fields only, as Unity's serializer; enums read as names or numbers.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = Options();

        static JsonSerializerOptions Options()
        {
            // Enums are written as names, and private [SerializeField] fields are neither read nor
            // written. Unity's JsonUtility writes enums as numbers and includes such fields.
            var o = new JsonSerializerOptions { IncludeFields = true };
            o.Converters.Add(new JsonStringEnumConverter());
            o.TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { ti => {
                if (ti.Kind != JsonTypeInfoKind.Object) return;
                for (int i = ti.Properties.Count - 1; i >= 0; i--)
                    if (ti.Properties[i].AttributeProvider is PropertyInfo) ti.Properties.RemoveAt(i);
            } } };
            return o;
        }

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
        public static void FromJsonOverwrite(string json, object target)
        {
            foreach (var p in JsonDocument.Parse(json).RootElement.EnumerateObject())
            {
                var f = target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (f != null) f.SetValue(target, p.Value.Deserialize(f.FieldType, options));
            }
        }
    }

    // Loads file:// and jar:file://<package>!/<entry> (an entry of the zip package) at once.
    public class WWW
    {
        public bool isDone { get; }
        public string error { get; }
        public byte[] bytes { get; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("jar:file:"))
                {
                    string rest = url.Substring(9).TrimStart('/');
                    int bang = rest.IndexOf("!/");
                    using (var zip = ZipFile.OpenRead("/" + rest.Substring(0, bang)))
                    {
                        var entry = zip.GetEntry(rest.Substring(bang + 2));
                        if (entry == null) error = "404 Not Found";
                        else using (var s = entry.Open()) { var m = new MemoryStream(); s.CopyTo(m); bytes = m.ToArray(); }
                    }
                }
                else if (url.StartsWith("file:")) bytes = File.ReadAllBytes("/" + url.Substring(5).TrimStart('/'));
                else error = "unsupported url";
            }
            catch (Exception e) { error = e.Message; }
            isDone = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
