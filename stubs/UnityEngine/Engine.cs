// A stand-in for the Unity engine: the host's side of it. The host hands in the scenes, each built
// in code as a saved scene would hold it, and runs the frames; the loop calls the scripts' Awake,
// Start, Update and OnGUI by their names, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float Step = 0.02f;
		public static Func<GameObject[]>[] Scenes;
		public static List<GameObject> Scene = new List<GameObject>();
		/// <summary>
		/// What the last frame drew, in draw order: kind, texture name or text, and rect.
		/// </summary>
		public static List<(string kind, string name, Rect rect)> Drawn = new List<(string, string, Rect)>();
		internal static float Clock;
		internal static bool Clicking;

		public static void Start(Func<GameObject[]>[] scenes) {
			Scenes = scenes;
			Load(0);
		}

		/// <summary>
		/// One frame with a click at x, y, screen pixels from the top left.
		/// </summary>
		public static void Click(float x, float y) {
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
			Frame(true);
		}

		public static void Frame(bool click = false) {
			Clock += Step;
			List<MonoBehaviour> behaviours = Behaviours().Where(b => b.enabled).ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started)) {
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			behaviours.ForEach(b => Call(b, "Update"));
			Clicking = click;
			if (click) {
				behaviours.ForEach(b => Call(b, "OnGUI"));
			}
			Clicking = false;
			Drawn.Clear();
			behaviours.ForEach(b => Call(b, "OnGUI"));
			if (Application.isLoadingLevel) {
				Load(Application.levelToLoad);
			}
		}

		static void Load(int index) {
			Console.WriteLine("Scene " + index + " loads");
			Application.loadedLevel = index;
			Application.levelToLoad = -1;
			Scene = Scenes[index]().ToList();
			Behaviours().ForEach(b => Call(b, "Awake"));
		}

		static List<MonoBehaviour> Behaviours() {
			return Scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		}

		static void Call(MonoBehaviour behaviour, string method) {
			behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
		}
	}
}
