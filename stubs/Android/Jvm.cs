// Stand-in for the Java VM of the device, as Unity's AndroidJava* bridge reaches it: Java classes
// are C# classes found by their Java name, their methods are called by name, objects keep the
// fields set on them, and the app's Java threads run on a looper ticked by the game loop.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Android
{
    // java.lang.Object: fields set from C# are kept by name; public methods are its Java methods.
    public class JavaObject
    {
        public string javaClass;
        public readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        public object Field(string name) { return fields.TryGetValue(name, out object v) ? v : null; }
        public virtual string toString() { return (javaClass ?? GetType().Name) + "@" + GetHashCode().ToString("x"); }
    }

    // A Java interface implemented on the C# side (an AndroidJavaProxy or AndroidJavaRunnable).
    public class JavaCallback : JavaObject
    {
        readonly Func<string, object[], object> handler;
        public JavaCallback(string javaInterface, Func<string, object[], object> handler) { javaClass = javaInterface; this.handler = handler; }
        public object Invoke(string method, object[] args) { return handler(method, args); }
    }

    public static class Jvm
    {
        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>
        {
            { "com.unity3d.player.UnityPlayer", typeof(UnityPlayer) },
            { "com.ss.union.login.sdk.LGSDK", typeof(UnionSdk) },
            { "com.ss.union.sdk.ad.dto.LGRewardVideoAdDTO", typeof(JavaObject) },
            { "com.ss.union.sdk.ad.dto.LGFullScreenVideoAdDTO", typeof(JavaObject) },
            { "com.ss.union.sdk.ad.dto.LGNativeBannerAdDTO", typeof(JavaObject) },
            { "com.ss.union.sdk.ad.dto.LGBaseConfigAdDTO$ExpectedImageSize", typeof(ImageSize) },
            { "com.ss.union.sdk.videoshare.dto.LGDouYinShareDTO", typeof(DouYinShare) },
            { "com.ss.union.sdk.videoshare.dto.LGDouYinShareDTO$Type", typeof(ShareType) },
            { "com.bytedance.sdk.open.aweme.base.TikTokMicroAppInfo", typeof(MicroAppInfo) },
            { "com.ss.union.sdk.videoshare.dto.LGAIVideoEditorShareDTO", typeof(JavaObject) },
        };

        public static Type FindClass(string name)
        {
            if (!classes.TryGetValue(name, out Type t)) throw new TypeLoadException("java.lang.ClassNotFoundException: " + name);
            return t;
        }

        public static JavaObject New(string name, object[] args)
        {
            JavaObject o = (JavaObject)Activator.CreateInstance(FindClass(name), args);
            o.javaClass = name;
            return o;
        }

        // Calls a method of an object, or a static one when self is null.
        public static object Invoke(Type type, JavaObject self, string name, object[] args)
        {
            if (self is JavaCallback cb) return cb.Invoke(name, args);
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | (self == null ? BindingFlags.Static : BindingFlags.Instance)))
                if (m.Name == name && m.GetParameters().Length == args.Length)
                    return m.Invoke(self, BindingFlags.DoNotWrapExceptions, null, args, null);
            throw new MissingMethodException("java.lang.NoSuchMethodError: " + type.Name + "." + name);
        }

        public static object Call(JavaObject self, string name, params object[] args) { return Invoke(self.GetType(), self, name, args); }

        public static object GetStatic(Type type, string name)
        {
            FieldInfo f = type.GetField(name);
            return f != null ? f.GetValue(null) : type.GetProperty(name).GetValue(null);
        }
    }

    // The app's Java threads: posted tasks and tickers (run each frame until they return false),
    // driven by a hidden object of the game loop in real (unscaled) time.
    public class AndroidLooper : MonoBehaviour
    {
        static AndroidLooper current;
        static readonly List<Action> posted = new List<Action>();
        static readonly List<Func<float, bool>> tickers = new List<Func<float, bool>>();

        public static void Post(Action task) { posted.Add(task); Ensure(); }
        public static void Every(Func<float, bool> tick) { tickers.Add(tick); Ensure(); }
        public static void After(float seconds, Action task) { Every(dt => (seconds -= dt) > 0 || Done(task)); }
        static bool Done(Action task) { task(); return false; }
        internal static void Clear() { posted.Clear(); tickers.Clear(); }

        static void Ensure()
        {
            if (current != null) return;
            GameObject go = new GameObject("AndroidLooper");
            DontDestroyOnLoad(go);
            current = go.AddComponent<AndroidLooper>();
        }

        void Update()
        {
            Action[] run = posted.ToArray();
            posted.Clear();
            foreach (Action a in run) a();
            foreach (Func<float, bool> t in tickers.ToArray())
                if (!t(Time.unscaledDeltaTime)) tickers.Remove(t);
        }
    }
}
