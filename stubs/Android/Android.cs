// Stand-in for the Android device classes that the code reaches through the Android bridge:
// com.unity3d.player.UnityPlayer.currentActivity, android.content.Context (getSharedPreferences, getContentResolver,
// MODE_*), SharedPreferences with its Editor, android.util.Base64 and Base64InputStream, and
// android.provider.Settings$Secure (android_id). SharedPreferences keep their values in files under
// Context.DataFolder, which is UnityEngine.Application.persistentDataPath. android_id is a random id kept in that
// folder, so it is stable per data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static android.app.Activity currentActivity = new android.app.Activity();
	}
}

namespace android.app
{
	public class Activity : android.content.Context
	{
	}
}

namespace android.content
{
	public class Context
	{
		public const int MODE_PRIVATE = 0;
		public const int MODE_MULTI_PROCESS = 4;

		public static string DataFolder
		{
			get
			{
				return UnityEngine.Application.persistentDataPath;
			}
		}

		public SharedPreferences getSharedPreferences(string name, int mode)
		{
			return new SharedPreferences(Path.Combine(DataFolder, "shared_prefs", name + ".json"));
		}

		public ContentResolver getContentResolver()
		{
			return new ContentResolver();
		}
	}

	public class ContentResolver
	{
	}

	public class SharedPreferences
	{
		private readonly string file;

		internal SharedPreferences(string file)
		{
			this.file = file;
		}

		private Dictionary<string, string> Read()
		{
			return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
		}

		public java.util.HashMap getAll()
		{
			java.util.HashMap map = new java.util.HashMap();
			foreach (KeyValuePair<string, string> pair in Read())
				map.put(pair.Key, pair.Value);
			return map;
		}

		public Editor edit()
		{
			return new Editor(this);
		}

		public class Editor
		{
			private readonly SharedPreferences prefs;
			private readonly List<Action<Dictionary<string, string>>> changes = new List<Action<Dictionary<string, string>>>();

			internal Editor(SharedPreferences prefs)
			{
				this.prefs = prefs;
			}

			public Editor putString(string key, string value)
			{
				changes.Add(d => d[key] = value);
				return this;
			}

			public Editor remove(string key)
			{
				changes.Add(d => d.Remove(key));
				return this;
			}

			public bool commit()
			{
				lock (typeof(SharedPreferences))
				{
					Dictionary<string, string> values = prefs.Read();
					// Edits run in call order in this stub, whereas Android applies all removals
					// before the puts, whatever their order.
					changes.ForEach(c => c(values));
					Directory.CreateDirectory(Path.GetDirectoryName(prefs.file));
					File.WriteAllText(prefs.file, JsonSerializer.Serialize(values));
				}
				return true;
			}

			public void apply()
			{
				// Writes at once like commit; Android's apply writes to disk in the background.
				commit();
			}
		}
	}
}

namespace android.util
{
	public static class Base64
	{
		public const int NO_PADDING = 1;
		public const int NO_WRAP = 2;

		public static string encodeToString(byte[] input, int flags)
		{
			// Without NO_WRAP, lines here end in CRLF with none at the end, whereas Android's
			// encoder uses LF and ends the output with one.
			string text = Convert.ToBase64String(input, (flags & NO_WRAP) != 0 ? Base64FormattingOptions.None : Base64FormattingOptions.InsertLineBreaks);
			return (flags & NO_PADDING) != 0 ? text.TrimEnd('=') : text;
		}
	}

	public class Base64InputStream : java.io.InputStream
	{
		/// <summary>
		/// The flags argument is ignored, and all input is decoded at construction rather than as
		/// it is read.
		/// </summary>
		public Base64InputStream(java.io.InputStream input, int flags)
		{
			MemoryStream bytes = new MemoryStream();
			input.stream.CopyTo(bytes);
			string text = new string(Encoding.ASCII.GetString(bytes.ToArray()).Where(c => !char.IsWhiteSpace(c)).ToArray()).TrimEnd('=');
			stream = new MemoryStream(Convert.FromBase64String(text.PadRight((text.Length + 3) / 4 * 4, '=')));
		}
	}
}

namespace android.provider
{
	public class Settings
	{
		public class Secure
		{
			public static string getString(android.content.ContentResolver resolver, string name)
			{
				if (name != "android_id")
					return null;
				string file = Path.Combine(android.content.Context.DataFolder, "android_id");
				if (!File.Exists(file))
					File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
				return File.ReadAllText(file);
			}
		}
	}
}
