// Stand-in for Unity's Android bridge: a Java class name names the stand-in C# class of the same full name (stubs/Android), called by reflection.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
		public static int DetachCurrentThread() { return 0; }
	}

	public class AndroidJavaObject
	{
		protected Type type;
		object obj;

		protected AndroidJavaObject(Type t) { type = t; }
		AndroidJavaObject(object o, Type t) { obj = o; type = t; }
		public AndroidJavaObject(string className, params object[] args)
		{
			type = Find(className);
			obj = Activator.CreateInstance(type, Unwrap(args));
		}

		protected static Type Find(string className)
		{
			// The class is found by name among this assembly's C# types, with slashes turned to
			// dots, and is built through reflection; Unity loads the Java class through JNI
			// instead.
			Type t = typeof(AndroidJavaObject).Assembly.GetType(className.Replace('/', '.'));
			if (t == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return t;
		}

		static object[] Unwrap(object[] args)
		{
			return (args ?? new object[] { null }).Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).obj : a).ToArray();
		}

		static T Wrap<T>(object r)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)(r == null ? null : new AndroidJavaObject(r, r.GetType()));
			return (T)r;
		}

		object Invoke(bool isStatic, string name, object[] args)
		{
			args = Unwrap(args);
			// Call here also matches static methods, where Unity's Call reaches only instance
			// methods.
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static | (isStatic ? 0 : BindingFlags.Instance)))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name == name && ps.Length == args.Length && ps.Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(b => b))
				{
					try { return m.Invoke(m.IsStatic ? null : obj, args); }
					catch (TargetInvocationException e) { throw e.InnerException; }
				}
			}
			throw new Exception("java.lang.NoSuchMethodError: " + type.FullName + "." + name);
		}

		public void Call(string methodName, params object[] args) { Invoke(false, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(false, methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(true, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(true, methodName, args)); }

		public T GetStatic<T>(string fieldName)
		{
			FieldInfo f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			return Wrap<T>(f != null ? f.GetValue(null) : type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null, null));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(Find(className)) { }
	}
}
