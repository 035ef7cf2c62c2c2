// Stands in for the engine's Application, PlayerPrefs, Resources, TextAsset, Screen and Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string s_loadedLevelName = "";
		public static string loadedLevelName { get { return s_loadedLevelName; } }

		// LoadLevel changes the level at the end of this frame; LoadLevelAsync after a few frames, its progress rising.
		public static void LoadLevel(string name) { EngineLoop.LoadLevel(name, 0); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineLoop.LoadLevel(name, EngineLoop.AsyncLoadFrames); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { object v; return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return s_values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { s_values[key] = value; }
		public static void SetFloat(string key, float value) { s_values[key] = value; }
		public static void SetString(string key, string value) { s_values[key] = value; }
		public static void DeleteAll() { s_values.Clear(); }
		/// <summary>
		/// Save does nothing here, because values live only in memory for this run, whereas Unity
		/// writes them to persistent storage.
		/// </summary>
		public static void Save() { }
	}

	public class TextAsset : Object
	{
		internal string m_text = "";
		public string text { get { return m_text; } }
	}

	public static class Resources
	{
		static readonly string[] s_textExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv", ".html", ".htm", ".yaml" };

		// Reads Resources/<path>.* beside the build output; text files come back as a TextAsset.
		public static Object Load(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(full)) continue;
				// Only files with these text extensions load here, as a TextAsset; any other file
				// gives null, whereas Unity also loads textures, prefabs and other asset types.
				if (Array.IndexOf(s_textExtensions, Path.GetExtension(file).ToLowerInvariant()) < 0) continue;
				TextAsset asset = new TextAsset { m_text = File.ReadAllText(file) };
				asset.name = Path.GetFileName(full);
				return asset;
			}
			return null;
		}
		/// <summary>
		/// This completes at once in the stub, whereas Unity's unload runs over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 800;
	}

	public static class Debug
	{
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public enum SendMessageOptions { RequireReceiver = 0 }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
}
