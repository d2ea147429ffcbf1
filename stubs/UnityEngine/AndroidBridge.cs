// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI, AndroidJNIHelper, jvalue,
// AndroidJavaException). A Java class is the C# class of this assembly whose full name is the Java name ('$' for a
// nested class, e.g. android.provider.Settings$Secure -> android.provider.Settings.Secure), reached by reflection:
// constructors, methods and static fields are chosen by name, argument count and argument types; objects cross wrapped
// in AndroidJavaObject. A missing class, method or field, or any exception thrown on the "Java" side, is an
// AndroidJavaException. Raw JNI handles (GetRawObject, GetRawClass, NewStringUTF, method ids) index a handle table;
// DeleteLocalRef frees one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS8981 // jvalue is Unity's name

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message, Exception inner = null) : base(message, inner)
		{
		}
	}

	public struct jvalue
	{
		public IntPtr l;
	}

	public class AndroidJavaObject : IDisposable
	{
		internal object instance;
		internal Type type;

		internal AndroidJavaObject(object instance)
		{
			this.instance = instance;
			type = instance.GetType();
		}

		protected AndroidJavaObject()
		{
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			type = FindClass(className);
			instance = Invoke(type.GetConstructors(), null, "<init>", args);
		}

		internal static Type FindClass(string className)
		{
			Type t = typeof(AndroidJavaObject).Assembly.GetType(className.Replace('/', '.').Replace('$', '+'));
			if (t == null)
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			return t;
		}

		internal static object Invoke(IEnumerable<MethodBase> members, object target, string name, object[] args)
		{
			args = (args ?? new object[0]).Select(a => a is AndroidJavaObject o ? o.instance : a).ToArray();
			MethodBase m = members.FirstOrDefault(c => c.GetParameters().Length == args.Length
				&& c.GetParameters().Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(ok => ok));
			if (m == null)
				throw new AndroidJavaException("java.lang.NoSuchMethodError: " + name + " (" + string.Join(", ", args.Select(a => a?.GetType().Name)) + ")");
			try
			{
				return m is ConstructorInfo c ? c.Invoke(args) : m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				throw new AndroidJavaException(e.InnerException.GetType().Name + ": " + e.InnerException.Message, e.InnerException);
			}
		}

		private object CallMethod(string methodName, bool isStatic, object[] args)
		{
			// A Java String reached as an object answers the static methods of the java.lang.String stand-in.
			if (!isStatic && instance is string)
				return Invoke(FindClass("java.lang.String").GetMethods().Where(x => x.Name == methodName), null, methodName, new object[] { instance }.Concat(args).ToArray());
			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			return Invoke(type.GetMethods(flags).Where(x => x.Name == methodName), isStatic ? null : instance, methodName, args);
		}

		internal static T Convert<T>(object result)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)(result == null ? null : new AndroidJavaObject(result));
			if (result == null || result is T)
				return (T)result;
			throw new AndroidJavaException("java.lang.ClassCastException: " + result.GetType().Name + " as " + typeof(T).Name);
		}

		public void Call(string methodName, params object[] args)
		{
			CallMethod(methodName, false, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Convert<T>(CallMethod(methodName, false, args));
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Convert<T>(CallMethod(methodName, true, args));
		}

		public T GetStatic<T>(string fieldName)
		{
			FieldInfo f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			PropertyInfo p = type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (f == null && p == null)
				throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
			return Convert<T>(f != null ? f.GetValue(null) : p.GetValue(null));
		}

		public IntPtr GetRawObject()
		{
			return AndroidJNI.Ref(instance);
		}

		public IntPtr GetRawClass()
		{
			return AndroidJNI.Ref(type);
		}

		/// <summary>
		/// Releases nothing in this stub, unlike Unity, where Dispose deletes the Java global
		/// reference the object holds; handles from GetRawObject and GetRawClass stay in the table
		/// until DeleteLocalRef.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			type = FindClass(className);
		}
	}

	public static class AndroidJNI
	{
		private static readonly Dictionary<IntPtr, object> refs = new Dictionary<IntPtr, object>();
		private static long lastRef;

		internal static IntPtr Ref(object o)
		{
			if (o == null)
				return IntPtr.Zero;
			lock (refs)
			{
				IntPtr p = new IntPtr(++lastRef);
				refs[p] = o;
				return p;
			}
		}

		internal static object Deref(IntPtr p)
		{
			lock (refs)
				return p == IntPtr.Zero ? null : refs.TryGetValue(p, out object o) ? o : throw new AndroidJavaException("JNI: invalid reference " + p);
		}

		public static IntPtr NewStringUTF(string bytes)
		{
			return Ref(bytes);
		}

		public static void DeleteLocalRef(IntPtr obj)
		{
			lock (refs)
				refs.Remove(obj);
		}

		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			MethodInfo m = (MethodInfo)Deref(methodID);
			return Ref(AndroidJavaObject.Invoke(new[] { m }, Deref(obj), m.Name, args.Select(a => Deref(a.l)).ToArray()));
		}
	}

	public static class AndroidJNIHelper
	{
		/// <summary>
		/// Only the number of parameters is taken from the signature, and the first public method
		/// with that name and count is used, so overloads that differ only in parameter or return
		/// types are not told apart, unlike JNI, where the full signature picks the method.
		/// </summary>
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature = "", bool isStatic = false)
		{
			// Counts the parameters in a JNI signature such as "(Ljava/lang/Object;I)V".
			int count = 0;
			for (int i = signature.IndexOf('(') + 1; i > 0 && signature[i] != ')'; i++, count++)
			{
				while (signature[i] == '[')
					i++;
				if (signature[i] == 'L')
					i = signature.IndexOf(';', i);
			}
			Type type = (Type)AndroidJNI.Deref(javaClass);
			MethodInfo m = type.GetMethods(BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance))
				.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == count);
			if (m == null)
				throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName + signature);
			return AndroidJNI.Ref(m);
		}
	}
}
