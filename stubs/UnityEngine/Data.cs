// Stand-in for the Unity engine: time, logging, application, PlayerPrefs, JsonUtility and the
// attributes (not Unity itself).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup => (float)Engine._watch.Elapsed.TotalSeconds;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(object message, LogType type)
        {
            var text = message?.ToString();
            Console.WriteLine(text);
            Application.Raise(text, type);
        }
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception e) => Write(e, LogType.Exception);
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// Always true, while Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// The stack trace is always passed empty here, whereas Unity passes the logged message's
        /// trace.
        /// </summary>
        internal static void Raise(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "garden-idle");
    }

    /// <summary>
    /// String keys kept in one file under Application.persistentDataPath, read on first use.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> _data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string> Data => _data ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new();

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Data[key] = value;
        public static void DeleteKey(string key) => Data.Remove(key);
        /// <summary>
        /// Only this call writes the file; Unity also saves prefs when the application quits, which
        /// Engine.Quit does not do.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    /// <summary>
    /// Unity's rules over System.Text.Json: public and [SerializeField] fields only, no properties,
    /// no DateTime or Dictionary fields, enums as numbers.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions _options = new()
        {
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            var type = info.Type;
            info.Properties.Clear();
            info.CreateObject = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? () => Activator.CreateInstance(type, true) : () => RuntimeHelpers.GetUninitializedObject(type);
            foreach (var f in Object.SerializedFields(type).Where(f => f.FieldType != typeof(DateTime) &&
                !(f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>))))
            {
                var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
        }

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), _options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, _options);
    }

    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public readonly RuntimeInitializeLoadType loadType;
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType = RuntimeInitializeLoadType.AfterSceneLoad) => this.loadType = loadType;
    }

    public class DefaultExecutionOrder : Attribute
    {
        /// <summary>
        /// The order is ignored, so behaviours run in list order instead of being sorted by this
        /// value as in Unity.
        /// </summary>
        public DefaultExecutionOrder(int order) { }
    }

    public class SerializeField : Attribute { }
    public class SerializeReference : Attribute { }
    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
