// Stand-in for the Unity engine's small services (Debug, PlayerPrefs, Application, Screen, Random and
// the inspector attributes): a plain replacement, not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogException(Exception exception) { Console.WriteLine(exception); }
	}

	/// <summary>
	/// Kept in memory for the run.
	/// </summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, int> s_ints = new Dictionary<string, int>();

		public static bool HasKey(string key) { return s_ints.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { int value; return s_ints.TryGetValue(key, out value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { s_ints[key] = value; }
		public static void Save() { }
		public static void DeleteAll() { s_ints.Clear(); }
	}

	public static class Application
	{
		/// <summary>
		/// Ends the run: the host sees Host.QuitRequested and stops running frames.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit()");
			Host.QuitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 854;
		public static int height { get; set; } = 480;
	}

	public static class Random
	{
		private static readonly System.Random s_random = new System.Random();
		public static float value { get { return (float)s_random.NextDouble(); } }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
	public class MultilineAttribute : Attribute { public MultilineAttribute(int lines) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
