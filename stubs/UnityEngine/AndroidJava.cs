// Stand-in for UnityEngine's Java bridge (AndroidJavaClass, AndroidJavaObject): calls go to C# stand-ins of
// the Java classes, marked [JavaClass("java.name")]; their static members answer CallStatic/GetStatic/SetStatic,
// an instance's members answer Call/Get/Set. A missing class or member throws, as a missing Java one would.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public class JavaClassAttribute : Attribute
	{
		public readonly string Name;
		public JavaClassAttribute(string name) { Name = name; }
	}

	public class AndroidJavaObject : IDisposable
	{
		internal Type m_Type;
		internal object m_Instance;

		internal AndroidJavaObject(object instance) { m_Instance = instance; m_Type = instance.GetType(); }
		protected AndroidJavaObject() { }
		public AndroidJavaObject(string className, params object[] args)
		{
			m_Type = FindJavaClass(className);
			m_Instance = Activator.CreateInstance(m_Type, args);
		}

		internal static Type FindJavaClass(string className)
		{
			Type t = Engine.LoadedTypes().FirstOrDefault(x => x.GetCustomAttributes(typeof(JavaClassAttribute), false).Cast<JavaClassAttribute>().Any(a => a.Name == className));
			// A missing class throws a plain Exception here, where Unity throws
			// AndroidJavaException.
			if (t == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return t;
		}
		internal static object Invoke(Type type, object target, string method, object[] args)
		{
			BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			MethodInfo m = type.GetMethods(flags).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + method);
			object r = m.Invoke(target, args);
			if (r != null && !(r is string) && !r.GetType().IsPrimitive && !(r is AndroidJavaObject)) r = new AndroidJavaObject(r);
			return r;
		}
		internal static MemberInfo Member(Type type, string name, bool isStatic)
		{
			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			MemberInfo m = (MemberInfo)type.GetField(name, flags) ?? type.GetProperty(name, flags);
			if (m == null) throw new Exception("java.lang.NoSuchFieldError: " + name);
			return m;
		}
		internal static object GetValue(Type type, object target, string name)
		{
			MemberInfo m = Member(type, name, target == null);
			object v = m is FieldInfo ? ((FieldInfo)m).GetValue(target) : ((PropertyInfo)m).GetValue(target);
			if (v != null && !(v is string) && !v.GetType().IsPrimitive && !(v is AndroidJavaObject)) v = new AndroidJavaObject(v);
			return v;
		}
		internal static void SetValue(Type type, object target, string name, object value)
		{
			MemberInfo m = Member(type, name, target == null);
			if (m is FieldInfo) ((FieldInfo)m).SetValue(target, value); else ((PropertyInfo)m).SetValue(target, value);
		}

		public void Call(string methodName, params object[] args) { Invoke(m_Type, m_Instance, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return (T)Invoke(m_Type, m_Instance, methodName, args); }
		public T Get<T>(string fieldName) { return (T)GetValue(m_Type, m_Instance, fieldName); }
		public void Set<T>(string fieldName, T val) { SetValue(m_Type, m_Instance, fieldName, val); }
		public void CallStatic(string methodName, params object[] args) { Invoke(m_Type, null, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(m_Type, null, methodName, args); }
		public T GetStatic<T>(string fieldName) { return (T)GetValue(m_Type, null, fieldName); }
		public void SetStatic<T>(string fieldName, T val) { SetValue(m_Type, null, fieldName, val); }
		/// The C# stand-in behind this Java object.
		public object Target { get { return m_Instance; } }
		/// <summary>
		/// Does nothing here, where Unity's Dispose frees the Java reference the object holds.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { m_Type = FindJavaClass(className); }
	}
}
