// Stand-in for Unity's Resources, WWW and AsyncOperation: blank assets, files read from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>Assets by path: none are here, so each path gives one blank asset of the kind asked.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		/// <summary>Without a kind, the asset is a Material (the only kind the game loads so).</summary>
		public static Object Load(string path) => Load(path, typeof(Material));

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			if (!loaded.TryGetValue(key, out var asset) || asset == null)
			{
				asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
				asset.objectName = Path.GetFileName(path);
				loaded[key] = asset;
			}
			return asset;
		}
	}

	/// <summary>Reads a URL at once: jar:file://X!/assets/P reads X/P; file:// and plain paths read the file; missing files give no bytes.</summary>
	public class WWW : IDisposable
	{
		public byte[] bytes { get; }
		public bool isDone => true;
		public string text => Encoding.UTF8.GetString(bytes);

		/// <summary>The file is read whole in the constructor, so there is nothing left to release.</summary>
		public void Dispose() { }

		public WWW(string url)
		{
			string path = url;
			if (path.StartsWith("jar:file://"))
			{
				path = path.Substring(11);
				int i = path.IndexOf("!/assets/", StringComparison.Ordinal);
				if (i >= 0) path = Path.Combine(path.Substring(0, i), path.Substring(i + 9));
			}
			else if (path.StartsWith("file://")) path = path.Substring(7);
			bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
		}
	}

	/// <summary>An operation finished by the loop, such as a scene load.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	/// <summary>Android's Java classes: calls are printed, nothing runs.</summary>
	public class AndroidJavaObject
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public T Call<T>(string methodName, params object[] args)
		{
			Console.WriteLine("AndroidJavaObject " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
			return default;
		}

		public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

		/// <summary>A static field; a Java object asked for is a placeholder whose calls are printed in turn.</summary>
		public T GetStatic<T>(string fieldName)
		{
			Console.WriteLine("AndroidJavaClass " + className + "." + fieldName);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
