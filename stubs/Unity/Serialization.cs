// Stand-in for the Unity engine's PlayerPrefs and JsonUtility. PlayerPrefs keeps its strings in a
// file outside the checkout; JsonUtility follows Unity's serialization rules on top of Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>The file, written by Save and at quit, read back at the next start.</summary>
        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "frog-dissection", "PlayerPrefs.json");

        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= ReadFile();

        static Dictionary<string, string> ReadFile() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        internal static void Load() => values = ReadFile();

        public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : "";

        public static void SetString(string key, string value) => Values[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }
    }

    /// <summary>
    /// Public and [SerializeField] fields; nested objects only of [Serializable] classes. A null string
    /// is written as "", a null array as [] and a null nested object as one with default fields. Reading
    /// runs the parameterless constructor where there is one, and none where there is none.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => obj == null ? "" : Write(obj, obj.GetType()).ToString(Formatting.None);

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            return (T)Read(JToken.Parse(json), typeof(T));
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType));
        }

        static bool Serializable(Type type)
        {
            if (type.IsArray) return type.GetArrayRank() == 1 && Serializable(type.GetElementType());
            // A List<T> carries [Serializable] but has no public or [SerializeField] fields, so
            // this stub writes it as {} and reads it back empty. Unity writes a List<T> as a JSON
            // array of its items.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type));
        }

        static object Create(Type type) => type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(type, true)
            : RuntimeHelpers.GetUninitializedObject(type);

        static JToken Write(object value, Type type)
        {
            if (type == typeof(string)) return new JValue((string)value ?? "");
            if (type.IsEnum) return new JValue(Convert.ToInt64(value));
            if (type.IsPrimitive) return new JValue(value);
            if (type.IsArray)
                return new JArray(((Array)value ?? Array.CreateInstance(type.GetElementType(), 0)).Cast<object>().Select(e => Write(e, type.GetElementType())));
            var result = new JObject();
            value ??= Create(type);
            foreach (FieldInfo f in Fields(type)) result[f.Name] = Write(f.GetValue(value), f.FieldType);
            return result;
        }

        static object Read(JToken token, Type type)
        {
            if (token.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsArray)
            {
                var items = ((JArray)token).Select(t => Read(t, type.GetElementType())).ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            if (type.IsEnum) return Enum.ToObject(type, token.Value<long>());
            if (type.IsPrimitive || type == typeof(string)) return token.ToObject(type);
            object result = Create(type);
            var json = (JObject)token;
            foreach (FieldInfo f in Fields(type))
                if (json.TryGetValue(f.Name, out JToken field)) f.SetValue(result, Read(field, f.FieldType));
            return result;
        }
    }
}
