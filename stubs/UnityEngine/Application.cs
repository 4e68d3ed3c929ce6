// A stand-in for the Unity engine: the application, the screen, time, input and saved settings,
// as src/ calls them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public enum RuntimePlatform { WindowsEditor, Android }

	public enum SystemLanguage { English, Russian }

	public static class Application {
		public static int loadedLevel;
		internal static int levelToLoad = -1;
		public static bool isQuitting;

		public static bool isLoadingLevel {
			get { return levelToLoad >= 0; }
		}

		public static int levelCount {
			get { return Engine.Scenes.Length; }
		}

		public static RuntimePlatform platform {
			get { return RuntimePlatform.Android; }
		}

		public static SystemLanguage systemLanguage {
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English; }
		}

		/// <summary>
		/// The scene replaces the loaded one at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index) {
			levelToLoad = index;
		}

		/// <summary>
		/// The game ends after the frame.
		/// </summary>
		public static void Quit() {
			Console.WriteLine("The game quits");
			isQuitting = true;
		}
	}

	public static class Screen {
		public static int sleepTimeout;

		public static int width {
			get { return 1280; }
		}

		public static int height {
			get { return 720; }
		}
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Time {
		public static float timeScale = 1;

		public static float deltaTime {
			get { return Engine.Step * timeScale; }
		}
	}

	public static class Input {
		/// <summary>
		/// Where the last click was, origin bottom left.
		/// </summary>
		public static Vector3 mousePosition;
	}

	/// <summary>
	/// Kept in a file beside the program, so that the settings survive a restart, as on a phone.
	/// </summary>
	public static class PlayerPrefs {
		static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				if (prefs == null) {
					prefs = File.Exists(path) ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1])) : new Dictionary<string, int>();
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) {
			return Prefs.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Prefs[key] = value;
		}

		public static bool HasKey(string key) {
			return Prefs.ContainsKey(key);
		}

		public static void Save() {
			File.WriteAllLines(path, Prefs.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		public static float value {
			get { return (float)random.NextDouble(); }
		}
	}

	public static class Mathf {
		public static float Min(float a, float b) {
			return Math.Min(a, b);
		}
	}
}
