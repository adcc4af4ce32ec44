// Stand-in for the Unity engine's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy).
// A Java class name resolves to the C# class in stubs/Android/ whose namespace and name spell it
// ("android.os.Build$VERSION" is the nested class VERSION of android.os.Build); members are found by
// reflection. Objects come back wrapped in AndroidJavaObject, and wrapped arguments go in unwrapped.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly Type m_class;
		internal object m_object;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_class = Resolve(className);
			m_object = Activator.CreateInstance(m_class, Unwrap(args));
		}

		internal AndroidJavaObject(Type type, object instance)
		{
			m_class = type;
			m_object = instance;
		}

		public void Call(string methodName, params object[] args) { Invoke(m_object, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(m_object, methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(null, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(null, methodName, args)); }

		public T GetStatic<T>(string fieldName)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
			FieldInfo field = m_class.GetField(fieldName, flags);
			if (field != null) return Wrap<T>(field.GetValue(null));
			PropertyInfo property = m_class.GetProperty(fieldName, flags);
			if (property == null) throw new Exception("java.lang.NoSuchFieldError: " + m_class.FullName + "." + fieldName);
			return Wrap<T>(property.GetValue(null));
		}

		public void Dispose() { }

		private object Invoke(object target, string methodName, object[] args)
		{
			object[] values = Unwrap(args);
			BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			foreach (MethodInfo method in m_class.GetMethods(flags))
			{
				if (method.Name != methodName || !Fits(method.GetParameters(), values)) continue;
				try { return method.Invoke(target, values); }
				catch (TargetInvocationException e) { throw e.InnerException; }
			}
			throw new Exception("java.lang.NoSuchMethodError: " + m_class.FullName + "." + methodName);
		}

		private static bool Fits(ParameterInfo[] parameters, object[] values)
		{
			if (parameters.Length != values.Length) return false;
			for (int i = 0; i < values.Length; i++)
			{
				Type type = parameters[i].ParameterType;
				if (values[i] == null ? type.IsValueType : !type.IsInstanceOfType(values[i])) return false;
			}
			return true;
		}

		internal static Type Resolve(string className)
		{
			Type type = typeof(AndroidJavaObject).Assembly.GetType(className.Replace('$', '+'));
			if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return type;
		}

		private static object[] Unwrap(object[] args)
		{
			object[] values = new object[args == null ? 0 : args.Length];
			for (int i = 0; i < values.Length; i++)
			{
				AndroidJavaObject wrapped = args[i] as AndroidJavaObject;
				values[i] = wrapped != null ? wrapped.m_object : args[i];
			}
			return values;
		}

		internal static T Wrap<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return value == null ? default(T) : (T)(object)new AndroidJavaObject(value.GetType(), value);
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(Resolve(className), null) { }
	}

	/// <summary>
	/// A C# object that stands for a Java interface. The Java side calls Invoke, which finds the C#
	/// method of that name and hands it the Java objects wrapped.
	/// </summary>
	public class AndroidJavaProxy
	{
		public readonly string javaInterface;

		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			object[] values = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				object arg = args[i];
				values[i] = arg == null || arg is string || arg.GetType().IsPrimitive ? arg : new AndroidJavaObject(arg.GetType(), arg);
			}
			MethodInfo method = Host.FindMethod(GetType(), methodName, values.Length);
			if (method == null) throw new Exception("java.lang.NoSuchMethodError: " + javaInterface + "." + methodName);
			return method.Invoke(this, values) as AndroidJavaObject;
		}
	}
}
