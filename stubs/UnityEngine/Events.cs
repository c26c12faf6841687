// Stand-in for Unity's UnityEngine.Events: UnityAction, UnityEvent and UnityEvent<T>. The persistent
// calls (the inspector links of prefabs) are serialized, so Instantiate copies them with their
// targets remapped; Invoke runs them first, then the listeners added at run time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string method;
        public object arg;
        public bool hasArg;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // For the prefab loader: a call of the public method `method` of a component of target's
        // object (or of the GameObject itself), with arg when hasArg.
        internal void AddPersistent(Object target, string method, object arg, bool hasArg)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, method = method, arg = arg, hasArg = hasArg });
        }

        // Runs the persistent calls; the method is looked up by name at call time. With an arg it is
        // given as the parameter's type; without, a method whose one parameter takes the event's
        // value (of valueType) gets it, else a method with no parameter is called.
        protected void InvokePersistent(Type valueType, object value)
        {
            foreach (PersistentCall c in m_PersistentCalls.ToArray())
            {
                GameObject go = c.target as GameObject ?? (c.target as Component)?.gameObject;
                if (go == null) continue;
                object[] receivers = new object[] { go }.Concat(go.m_Components.Where(x => !x.m_Destroyed)).ToArray();
                if (!Resolve(receivers, c, valueType, value, out object receiver, out MethodInfo m, out object[] args))
                {
                    Debug.LogError("UnityEvent: no method " + c.method + " on " + go.name);
                    continue;
                }
                try
                {
                    m.Invoke(receiver, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        static bool Resolve(object[] receivers, PersistentCall c, Type valueType, object value, out object receiver, out MethodInfo method, out object[] args)
        {
            for (int pass = c.hasArg ? 0 : 1; pass < (c.hasArg ? 1 : 3); pass++)
                foreach (object r in receivers)
                    foreach (MethodInfo m in r.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                    {
                        if (m.Name != c.method) continue;
                        ParameterInfo[] ps = m.GetParameters();
                        object a = null;
                        bool ok = pass == 0 ? ps.Length == 1 && TryConvert(c.arg, ps[0].ParameterType, out a)
                                : pass == 1 ? ps.Length == 1 && valueType != null && ps[0].ParameterType.IsAssignableFrom(valueType)
                                : ps.Length == 0;
                        if (!ok) continue;
                        receiver = r;
                        method = m;
                        args = pass == 0 ? new[] { a } : pass == 1 ? new[] { value } : null;
                        return true;
                    }
            receiver = null;
            method = null;
            args = null;
            return false;
        }

        // An inspector argument given as the parameter's type: an object as that component (or
        // GameObject) of the same object, numbers, strings and enum names converted.
        static bool TryConvert(object arg, Type type, out object result)
        {
            result = arg;
            if (arg == null) return !type.IsValueType;
            if (type.IsInstanceOfType(arg)) return true;
            if (arg is Object o)
            {
                GameObject go = o as GameObject ?? (o as Component)?.gameObject;
                if (go == null) return false;
                if (type == typeof(GameObject)) result = go;
                else if (typeof(Component).IsAssignableFrom(type)) result = go.GetComponent(type);
                else return false;
                return result != null;
            }
            try
            {
                if (type.IsEnum) result = arg is string s ? Enum.Parse(type, s) : Enum.ToObject(type, arg);
                else if (arg is IConvertible && (type.IsPrimitive || type == typeof(string)))
                    result = System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
                else return false;
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
            {
                return false;
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke()
        {
            InvokePersistent(null, null);
            foreach (UnityAction call in m_Calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(typeof(T0), arg0);
            foreach (UnityAction<T0> call in m_Calls.ToArray()) call(arg0);
        }
    }
}
