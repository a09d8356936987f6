// Stand-in for the Unity engine: the Android Java bridge, reaching C# stand-ins of Java classes registered by class name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        internal readonly Type type;
        internal readonly object instance;

        internal AndroidJavaObject(Type type, object instance) { this.type = type; this.instance = instance; }

        /// <summary>
        /// Nothing is released here, while Unity frees the Java reference.
        /// </summary>
        public void Dispose() { }

        public void Call(string methodName, params object[] args) => Invoke<object>(instance, methodName, args);
        public T Call<T>(string methodName, params object[] args) => Invoke<T>(instance, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Invoke<T>(null, methodName, args);
        public T GetStatic<T>(string fieldName) => Read<T>(null, fieldName);

        static BindingFlags Flags(object target) => BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);

        static object[] Unwrap(object[] args) => args.Select(a => a is AndroidJavaObject j ? j.instance : a).ToArray();

        static T Convert<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return value == null ? default : (T)(object)new AndroidJavaObject(value.GetType(), value);
            if (value == null || value is T) return (T)value;
            return (T)System.Convert.ChangeType(value, typeof(T));
        }

        T Invoke<T>(object target, string name, object[] args)
        {
            // An unregistered class makes calls and reads give default here, while Unity throws
            // when it cannot find a Java class.
            if (type == null) return default;
            object[] a = Unwrap(args);
            MethodInfo m = type.GetMethods(Flags(target)).FirstOrDefault(mi => mi.Name == name && Fits(mi.GetParameters(), a));
            // Unity throws AndroidJavaException for a missing Java method, not
            // MissingMethodException.
            if (m == null) throw new MissingMethodException(type.FullName, name);
            return Convert<T>(m.Invoke(target, a));
        }

        static bool Fits(ParameterInfo[] ps, object[] a) =>
            ps.Length == a.Length && ps.Zip(a).All(x => x.Second == null ? !x.First.ParameterType.IsValueType : x.First.ParameterType.IsInstanceOfType(x.Second));

        T Read<T>(object target, string name)
        {
            if (type == null) return default;
            FieldInfo f = type.GetField(name, Flags(target));
            return Convert<T>(f != null ? f.GetValue(target) : type.GetProperty(name, Flags(target)).GetValue(target));
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(EngineHost.JavaClass(className), null) { }
    }

    public static partial class EngineHost
    {
        static readonly Dictionary<string, Type> javaClasses = new Dictionary<string, Type>();

        public static void RegisterJavaClass(string className, Type type) => javaClasses[className] = type;

        internal static Type JavaClass(string className)
        {
            if (javaClasses.TryGetValue(className, out Type t)) return t;
            Debug.LogWarning("No Java class registered as " + className);
            return null;
        }
    }
}
