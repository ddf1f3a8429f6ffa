// Stand-in for Unity's Application, Screen, QualitySettings, Time and Debug.
using System;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Set by the host (Engine.SetDataPath).</summary>
		public static string dataPath { get; internal set; } = "";
		public static int targetFrameRate { get; set; } = -1;
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1080;
		public static int height { get; internal set; } = 1920;
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
	}

	/// <summary>Simulated time: each Engine.Step is one frame of Engine.FrameTime.</summary>
	public static class Time
	{
		public static float time => (float)Engine.time;
		public static float deltaTime { get; internal set; }
	}

	/// <summary>Logging: one line on standard output.</summary>
	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message ?? "Null");
		public static void LogWarning(object message) => Log(message);
		public static void LogError(object message) => Log(message);
	}

	/// <summary>Hides a serialized field in the inspector (no effect here).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	/// <summary>Serializes a private field (Instantiate copies it).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
