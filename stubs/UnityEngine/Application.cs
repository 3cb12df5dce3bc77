// Stand-in for the Unity engine (UnityEngine): Application, Resources, Debug, TextAsset and HideInInspector. Not Unity's code; only what Super Grav calls.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;

		// The folder named by SUPERGRAV_DATA, else $HOME/.local/share/SuperGrav; created if missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("SUPERGRAV_DATA");
				if (string.IsNullOrEmpty(path))
				{
					string home = Environment.GetEnvironmentVariable("HOME");
					if (string.IsNullOrEmpty(home)) home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
					path = Path.Combine(home, ".local", "share", "SuperGrav");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			EngineLoop.openedURLs.Add(url);
		}

		// As Unity does when the application quits, PlayerPrefs are written out.
		public static void Quit() { EngineLoop.quitRequested = true; PlayerPrefs.Save(); }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object asset;
			return path != null && EngineLoop.resources.TryGetValue(path, out asset) ? asset : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void Assert(bool condition) { if (!condition) Console.Error.WriteLine("Assertion failed"); }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(byte[] bytes) { data = bytes; }
		public byte[] bytes { get { return data; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
