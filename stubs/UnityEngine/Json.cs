// Stand-in for Unity's JsonUtility (through Newtonsoft.Json, keeping Unity's rules: only public
// and [SerializeField] fields of [Serializable] classes and structs; null strings, lists and
// classes are written as empty values) and for Unity's WWW reading a local file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializer s_Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new UnityFields(), ObjectCreationHandling = ObjectCreationHandling.Replace
        });

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null) return "";
            var sw = new StringWriter();
            using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                s_Serializer.Serialize(w, obj);
            return sw.ToString();
        }

        // An empty or null string gives null, as in Unity.
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return (T)(object)null;
            object obj = UnityFields.Create(typeof(T));
            using (var r = new StringReader(json)) s_Serializer.Populate(r, obj);
            return (T)obj;
        }

        sealed class UnityFields : DefaultContractResolver
        {
            internal static object Create(Type t)
            {
                if (t == typeof(string)) return "";
                if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
                return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            }

            static bool Serializable(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
                if (t.IsArray) return Serializable(t.GetElementType());
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
                return !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
                    && (t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine"));
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                c.DefaultCreator = () => Create(objectType);
                c.DefaultCreatorNonPublic = false;
                c.OverrideCreator = null;
                return c;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var list = new List<JsonProperty>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serializable(f.FieldType)
                            || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                        JsonProperty p = CreateProperty(f, memberSerialization);
                        p.Readable = p.Writable = true;
                        p.ValueProvider = new NotNull(p.ValueProvider, f.FieldType);
                        list.Add(p);
                    }
                return list;
            }

            sealed class NotNull : IValueProvider
            {
                readonly IValueProvider m_Inner;
                readonly Type m_Type;
                internal NotNull(IValueProvider inner, Type type) { m_Inner = inner; m_Type = type; }
                public object GetValue(object target) { return m_Inner.GetValue(target) ?? Create(m_Type); }
                public void SetValue(object target, object value) { m_Inner.SetValue(target, value); }
            }
        }
    }

    // Reads a local file (a path or a file:// URL) at once: text, bytes, error, isDone; Dispose
    // lets the read data go.
    public sealed class WWW : IDisposable
    {
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// isDone is always true because the constructor has already read the whole file before
        /// returning. Unity's WWW loads asynchronously and reports false until the download
        /// finishes.
        /// </summary>
        public bool isDone { get { return true; } }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

        public WWW(string url)
        {
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public void Dispose() { bytes = null; }
    }
}
