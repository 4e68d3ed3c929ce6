using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Does the host's part of the game: builds its scenes, as the scene files would hold them, and
/// runs frames on typed commands, printing what each last frame showed.
/// </summary>
public static class Program {
	public static readonly Func<GameObject[]>[] Scenes = { Menu, () => Level(1), () => Level(2), () => Level(3) };

	public static void Main() {
		Engine.Start(Scenes);
		Engine.Frame();
		Print();
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			try {
				switch (words.FirstOrDefault()) {
				case "click":
					Engine.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
					break;
				case "wait":
					for (int i = words.Length > 1 ? int.Parse(words[1]) : 1; i > 0; i--) {
						Engine.Frame();
					}
					break;
				case "set":
					Set(words[1], words[2], words[3]);
					Engine.Frame();
					break;
				default:
					Console.WriteLine("Commands: click X Y, wait [N], set COMPONENT FIELD VALUE");
					continue;
				}
			} catch (Exception e) {
				Console.WriteLine(e.Message);
				continue;
			}
			Print();
		}
		// Unity saves the PlayerPrefs when the game ends.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// What the inspector does: sets a public field of the loaded scene's component.
	/// </summary>
	static void Set(string component, string field, string value) {
		Object script = Object.FindObjectsOfType(typeof(MonoBehaviour)).First(o => o.GetType().Name == component);
		FieldInfo info = script.GetType().GetField(field);
		info.SetValue(script, Convert.ChangeType(value, info.FieldType, CultureInfo.InvariantCulture));
	}

	static void Print() {
		foreach (var (kind, name, rect) in Engine.Drawn) {
			Console.WriteLine(kind + " " + name + " " + rect);
		}
		foreach (GUIText text in Object.FindObjectsOfType(typeof(GUIText))) {
			Console.WriteLine("text " + text.text);
		}
		Console.WriteLine();
	}

	static GameObject[] Menu() {
		GameObject camera = NewCamera();
		MainMenu menu = Placeholders(camera.AddComponent<MainMenu>());
		menu.LevelChange = true;
		menu.LockedLevels = true;
		menu.Levels = new[] { Placeholder("Level1"), Placeholder("Level2"), Placeholder("Level3") };
		menu.loadingEn = "Loading...";
		menu.loadingRu = "Загрузка...";
		return new[] { camera };
	}

	static GameObject[] Level(int number) {
		GameObject camera = NewCamera();
		UserInterface ui = Placeholders(camera.AddComponent<UserInterface>());
		ui.LevelNumber = number;
		ui.CompletedLevelStore = true;
		ui.ShowOldScores = true;
		ui.PauseTimeScale = 0;
		ui.WinTimeScale = 0;
		ui.GameOverTimeScale = 0;
		// Prefabs: they are not in the scene until UserInterface spawns them.
		ui.GameOverEn = Title("GameOverEn", "Game over");
		ui.GameOverRu = Title("GameOverRu", "Игра окончена");
		ui.YouWinEn = Title("YouWinEn", "You win!");
		ui.YouWinRu = Title("YouWinRu", "Победа!");
		return new[] { camera };
	}

	static GameObject NewCamera() {
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<MusicPlayer>();
		camera.AddComponent<SoundPlayer>();
		return camera;
	}

	/// <summary>
	/// Fills every Texture2D field with a blank placeholder named after the field.
	/// </summary>
	static T Placeholders<T>(T script) {
		foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType == typeof(Texture2D))) {
			field.SetValue(script, Placeholder(field.Name));
		}
		return script;
	}

	static Texture2D Placeholder(string name) {
		return new Texture2D { name = name };
	}

	static GUIText Title(string name, string text) {
		GUIText title = new GameObject(name).AddComponent<GUIText>();
		title.text = text;
		return title;
	}
}
