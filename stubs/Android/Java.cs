// Stand-in for the Java classes that the code reaches through the Android bridge: java.lang.Class (forName,
// isInstance), java.lang.String (getBytes), java.util (HashMap, ArrayList, Arrays, Date) and java.io (byte-array
// streams, ObjectOutputStream/ObjectInputStream). Object streams write a Serializable object's class name and fields
// in a plain binary form of this stand-in's own and read it back into an object of that class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace java.lang
{
	public class Class
	{
		private readonly Type type;

		private Class(Type type)
		{
			this.type = type;
		}

		public static Class forName(string className)
		{
			return new Class(UnityEngine.AndroidJavaObject.FindClass(className));
		}

		public bool isInstance(object obj)
		{
			return type.IsInstanceOfType(obj);
		}
	}

	public static class String
	{
		public static byte[] getBytes(string self)
		{
			return Encoding.UTF8.GetBytes(self);
		}
	}
}

namespace java.util
{
	public class HashMap : Dictionary<object, object>
	{
		public class Entry
		{
			private readonly object key, value;

			internal Entry(object key, object value)
			{
				this.key = key;
				this.value = value;
			}

			public object getKey()
			{
				return key;
			}

			public object getValue()
			{
				return value;
			}
		}

		public object put(object key, object value)
		{
			// A null key throws ArgumentNullException here, whereas Java's HashMap accepts one
			// null key.
			TryGetValue(key, out object old);
			this[key] = value;
			return old;
		}

		public object get(object key)
		{
			return TryGetValue(key, out object value) ? value : null;
		}

		public ArrayList entrySet()
		{
			return new ArrayList(this.Select(p => new Entry(p.Key, p.Value)));
		}
	}

	public class ArrayList : List<object>
	{
		public ArrayList(IEnumerable<object> items) : base(items)
		{
		}

		public int size()
		{
			return Count;
		}

		public object get(int index)
		{
			return this[index];
		}

		public object[] toArray()
		{
			return ToArray();
		}
	}

	public static class Arrays
	{
		public static ArrayList asList(object[] a)
		{
			return new ArrayList(a);
		}
	}

	public class Date : java.io.Serializable
	{
		private readonly long time;

		public Date() : this(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())
		{
		}

		public Date(long time)
		{
			this.time = time;
		}

		public long getTime()
		{
			return time;
		}
	}
}

namespace java.io
{
	public interface Serializable
	{
	}

	public class InputStream
	{
		internal Stream stream;
	}

	public class OutputStream
	{
		internal Stream stream;
	}

	public class ByteArrayInputStream : InputStream
	{
		public ByteArrayInputStream(byte[] buf)
		{
			stream = new MemoryStream(buf);
		}
	}

	public class ByteArrayOutputStream : OutputStream
	{
		public ByteArrayOutputStream()
		{
			stream = new MemoryStream();
		}

		public byte[] toByteArray()
		{
			return ((MemoryStream)stream).ToArray();
		}
	}

	public class ObjectOutputStream : OutputStream
	{
		private readonly BinaryWriter writer;

		public ObjectOutputStream(OutputStream output)
		{
			stream = output.stream;
			writer = new BinaryWriter(stream, Encoding.UTF8, true);
		}

		internal static IEnumerable<FieldInfo> Fields(Type t)
		{
			// Takes every instance field of every base class, whereas Java skips transient fields
			// and the fields of non-serializable base classes.
			return t == typeof(object) ? Enumerable.Empty<FieldInfo>() : Fields(t.BaseType).Concat(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).OrderBy(f => f.Name));
		}

		public void writeObject(object obj)
		{
			writer.Write(obj == null ? "" : obj.GetType().FullName);
			switch (obj)
			{
				case null: break;
				case string s: writer.Write(s); break;
				case int i: writer.Write(i); break;
				case long l: writer.Write(l); break;
				case bool b: writer.Write(b); break;
				case Serializable:
					// Fields are written anew each time, without the back-references Java keeps,
					// so an object reached twice reads back as two separate copies.
					foreach (FieldInfo f in Fields(obj.GetType()))
						writeObject(f.GetValue(obj));
					break;
				default: throw new IOException("java.io.NotSerializableException: " + obj.GetType().FullName);
			}
		}

		public void close()
		{
			// Only flushes; Java's close also closes the underlying stream.
			writer.Flush();
		}
	}

	public class ObjectInputStream : InputStream
	{
		private readonly BinaryReader reader;

		public ObjectInputStream(InputStream input)
		{
			stream = input.stream;
			reader = new BinaryReader(stream, Encoding.UTF8, true);
		}

		public object readObject()
		{
			string className = reader.ReadString();
			switch (className)
			{
				case "": return null;
				case "System.String": return reader.ReadString();
				case "System.Int32": return reader.ReadInt32();
				case "System.Int64": return reader.ReadInt64();
				case "System.Boolean": return reader.ReadBoolean();
			}
			Type t = typeof(ObjectInputStream).Assembly.GetType(className);
			if (t == null || !typeof(Serializable).IsAssignableFrom(t))
				throw new IOException("java.lang.ClassNotFoundException: " + className);
			object obj = RuntimeHelpers.GetUninitializedObject(t);
			foreach (FieldInfo f in ObjectOutputStream.Fields(t))
				f.SetValue(obj, readObject());
			return obj;
		}
	}
}
