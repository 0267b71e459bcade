// Stand-in for UnityEngine's Application, PlayerPrefs, Time, Debug, Screen and Handheld.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(AppContext.BaseDirectory, "persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		// The last address OpenURL was given, for the host and the tests.
		public static string lastOpenedURL { get; internal set; }

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Console.WriteLine("OpenURL: " + url);
		}
	}

	// Kept in persistentDataPath/PlayerPrefs.txt as key=value lines, written on every change, read on first use.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> data;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> Data
		{
			get
			{
				if (data == null)
				{
					data = new Dictionary<string, int>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int eq = line.LastIndexOf('=');
							if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) data[line.Substring(0, eq)] = v;
						}
				}
				return data;
			}
		}

		// Forgets the values in memory; the next use reads the file again, as after a restart.
		internal static void Forget() { data = null; }

		public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out int v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }

		public static void SetInt(string key, int value)
		{
			Data[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Data.Clear();
			Save();
		}

		public static void Save() { File.WriteAllLines(FilePath, Data.Select(kv => kv.Key + "=" + kv.Value)); }
	}

	// Set by Host.Frame: deltaTime is the frame's length times timeScale; time adds up the scaled frames.
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get { return (float)World.time; } }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// One fixed portrait size.
	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
	}
}
