/*
 * Runs the game's own scenes from Program.Scenes through the stub engine's frame loop, then checks
 * what the last frame drew, the Application and Time statics, PlayerPrefs and the console lines.
 * The constructor resets every static, deletes the settings file, pins the UI culture, captures
 * the console and opens the menu. Each test then drives the game with Press, Wait and Load. All of
 * this state is static, so parallel runs are turned off.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game through the example's own scenes and the stand-in's loop, as a player would.
/// </summary>
public class GameTests {
	/// <summary>
	/// The scripts' and the engine's statics as a fresh start leaves them, read before any test runs.
	/// </summary>
	static readonly (FieldInfo field, object value)[] freshStatics = typeof(MainMenu).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes())
		.SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(field => !field.IsInitOnly && !field.IsLiteral)
		.Select(field => (field, field.GetValue(null))).ToArray();
	/// <summary>
	/// xUnit makes a new instance for each test, so Printed counts only lines written during that
	/// test.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// A fresh start: the fresh statics, an empty PlayerPrefs store, and the menu's first frame.
	/// </summary>
	public GameTests() {
		// Only reassignment is undone: a reference-type field gets back the same object, with any
		// changes made inside it. PlayerPrefs' cache goes back to null, so the next read reloads
		// from disk.
		foreach (var (field, value) in freshStatics) {
			field.SetValue(null, value);
		}
		File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
		// Application.systemLanguage reads this culture, so the menu draws the En buttons unless a
		// test switches the culture and calls Start again.
		CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
		Console.SetOut(output);
		Start();
	}

	static void Start() {
		// Loads scene 0 and calls its Awake methods, then one frame runs Start, Update and OnGUI
		// and fills Engine.Drawn. Tests call it again to reopen the menu with the statics kept.
		Engine.Start(Program.Scenes);
		Engine.Frame();
	}

	static void Load(int level) {
		// LoadLevel only queues the index: the first frame ends by loading the scene, and the
		// second runs its Start and draws it.
		Application.LoadLevel(level);
		Wait(2);
	}

	static void Wait(int frames) {
		for (int i = 0; i < frames; i++) {
			Engine.Frame();
		}
	}

	/// <summary>
	/// Clicks the middle of what the last frame drew under that name.
	/// </summary>
	static void Press(string name) {
		// First throws when nothing of that name was drawn last frame. For a rect (100, 200, 50,
		// 40) the click lands at (125, 220), in pixels from the top left.
		Rect rect = Engine.Drawn.First(d => d.name == name).rect;
		// Click runs a whole frame, so afterwards Drawn and any queued scene load already reflect
		// the click.
		Engine.Click(rect.x + rect.width / 2, rect.y + rect.height / 2);
	}

	static bool Drawn(string name) {
		return Engine.Drawn.Any(d => d.name == name);
	}

	static T Find<T>() where T : Object {
		// Single throws unless exactly one live object of that type is in the scene, so it also
		// checks that a title was spawned only once.
		return (T)Object.FindObjectsOfType(typeof(T)).Single();
	}

	int Printed(string start) {
		return output.ToString().Split(Environment.NewLine).Count(line => line.StartsWith(start));
	}

	[Fact]
	public void MenuDrawsTheBackgroundUnderTheButtonsAndPlayLoadsTheFirstLevel() {
		Assert.Equal(new[] { "MainMenuBackground", "MainMenuTitle", "Banner", "PlayButtonEn", "CloseButton", "OptionsButton" }, Engine.Drawn.Select(d => d.name));
		// With LevelChange off, Play loads level 1 at once instead of opening the level choice
		// tested below.
		Find<MainMenu>().LevelChange = false;
		Press("PlayButtonEn");
		Assert.Equal(("label", "Loading..."), (Engine.Drawn.Last().kind, Engine.Drawn.Last().name));
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void CloseButtonQuits() {
		Press("CloseButton");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void LevelChoiceOpensLevelsUpToTheCompletedOneAndGoesBack() {
		PlayerPrefs.SetInt("completed", 1);
		Press("PlayButtonEn");
		// With completed at 1, levels 1 and 2 are open and level 3 shows as locked.
		Assert.Equal(new[] { "Level1", "Level2", "LockedButton", "BackButton" }, Engine.Drawn.Where(d => d.kind == "button").Select(d => d.name));
		Press("LockedButton");
		Assert.False(Application.isLoadingLevel);
		Find<MainMenu>().LockedLevels = false;
		Wait(1);
		Assert.True(Drawn("Level3"));
		Press("BackButton");
		Assert.True(Drawn("PlayButtonEn"));
		Press("PlayButtonEn");
		Press("Level2");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void OptionsTurnMusicAndSoundOffAndOnAndTheNextMenuReadsThemBack() {
		Press("OptionsButton");
		Press("MusicButtonOn");
		Wait(1);
		Assert.False(Camera.mainCamera.audio.enabled);
		Assert.False(Camera.mainCamera.audio.isPlaying);
		Press("MusicButtonOff");
		Wait(1);
		Assert.True(Camera.mainCamera.audio.isPlaying);
		Press("SoundButtonOn");
		int clicks = Printed("Plays click");
		Press("MusicButtonOn");
		Assert.Equal(clicks, Printed("Plays click"));
		Assert.Equal(0, PlayerPrefs.GetInt("MusicPlayer"));
		Assert.Equal(0, PlayerPrefs.GetInt("SoundPlayer"));
		// Setting the statics back on shows that the reopened menu takes its buttons from
		// PlayerPrefs.
		MusicPlayer.Enabled = SoundPlayer.Enabled = true;
		Start();
		Press("OptionsButton");
		Assert.True(Drawn("MusicButtonOff") && Drawn("SoundButtonOff"));
	}

	[Fact]
	public void RussianMachineGetsRussianButtonTextAndTitles() {
		CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("ru-RU");
		Start();
		Find<MainMenu>().LevelChange = false;
		Press("PlayButtonRu");
		Assert.Equal("Загрузка...", Engine.Drawn.Last().name);
		Find<UserInterface>().Win = true;
		Wait(1);
		Assert.Equal("Победа!", Find<GUIText>().text);
	}

	[Fact]
	public void MusicPlaysOneTrackAfterAnotherAndNoneWhileOff() {
		Assert.Equal(1, Printed("Plays Track"));
		// The longest track lasts 4 s, 200 frames.
		Wait(205);
		Assert.True(Printed("Plays Track") >= 2);
		MusicPlayer.Enabled = false;
		Wait(1);
		int played = Printed("Plays Track");
		Wait(205);
		Assert.Equal(played, Printed("Plays Track"));
		Assert.False(Camera.mainCamera.audio.isPlaying);
	}

	[Fact]
	public void PlaySoundTakesAClipByItsNameOrPartOfItAndNoneWhileOff() {
		SoundPlayer.PlaySound("click");
		SoundPlayer.PlaySound("Win");
		// Horn matches no clip, so the test expects the not-found line instead of a Plays line.
		SoundPlayer.PlaySound("Horn");
		SoundPlayer.Enabled = false;
		SoundPlayer.PlaySound("click");
		Assert.Equal(1, Printed("Plays click"));
		Assert.Equal(1, Printed("Plays Win6"));
		Assert.Equal(1, Printed("No sound founded"));
	}

	[Fact]
	public void PlayLoopSoundGivesANameOneSourceAndStartsItOnlyWhenStopped() {
		SoundPlayer player = Find<SoundPlayer>();
		Assert.True(player.PlayLoopSound("Win6"));
		Assert.False(player.PlayLoopSound("Win6"));
		// Win6 lasts 1 s, 50 frames.
		Wait(55);
		Assert.True(player.PlayLoopSound("Win6"));
		// The camera's own source plus one for Win6, which the second start reuses instead of
		// adding another.
		Assert.Equal(2, Object.FindObjectsOfType(typeof(AudioSource)).Length);
		SoundPlayer.Enabled = false;
		Assert.False(player.PlayLoopSound("click"));
	}

	[Fact]
	public void ForcedSoundMutesTheMusicWhileTimeRunsThenPausesTheGame() {
		SoundPlayer.PlaySound("Win6", true);
		Time.timeScale = 0;
		// The clock advances 0.02 s a frame whatever the time scale, so 25 frames are half of
		// Win6's 1 s and 55 frames take it past the end.
		Wait(25);
		Assert.True(Camera.mainCamera.audio.mute);
		Assert.Equal(1, Time.timeScale);
		Wait(30);
		Assert.False(Camera.mainCamera.audio.mute);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void PauseMenuResumesRestartsAndGoesToTheMenu() {
		Press("PlayButtonEn");
		Press("Level1");
		Wait(1);
		Press("PauseButton");
		Assert.Equal(0, Time.timeScale);
		Press("PlayButton");
		Assert.Equal(1, Time.timeScale);
		Press("PauseButton");
		Press("RestartButton");
		Assert.Equal(2, Printed("Scene 1 loads"));
		Wait(1);
		Press("PauseButton");
		Press("MenuButton");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void WinPlaysItsSoundAndSpawnsItsTitleOnceSavesTheProgressAndLoadsTheNextLevel() {
		Load(1);
		Find<UserInterface>().Win = true;
		Wait(5);
		Assert.Equal(1, Printed("Plays Win6"));
		Assert.Equal("You win!", Find<GUIText>().text);
		Assert.Equal(1, PlayerPrefs.GetInt("completed"));
		Press("NextLevelButton");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void WinOnTheLastLevelOffersNoNextLevelAndAnEarlierWinKeepsTheProgress() {
		Load(3);
		Find<UserInterface>().Win = true;
		Wait(1);
		Assert.False(Drawn("NextLevelButton"));
		Load(1);
		Find<UserInterface>().Win = true;
		Wait(1);
		Assert.Equal(3, PlayerPrefs.GetInt("completed"));
	}

	[Fact]
	public void GameOverSpawnsItsTitleOnceWithTheRecordAndRestartsOrGoesToTheMenu() {
		Load(1);
		Find<UserInterface>().OldScores = 7;
		Find<UserInterface>().GameOver = true;
		Wait(3);
		Assert.Equal("Game over\n (Record: 7)", Find<GUIText>().text);
		Press("RestartButton");
		Wait(1);
		Find<UserInterface>().ShowOldScores = false;
		Find<UserInterface>().GameOver = true;
		Wait(1);
		Assert.Equal("Game over", Find<GUIText>().text);
		Press("MenuButton");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void LevelFromTheMenuShowsTheBannerOverTheBottomStripAndTheCaptions() {
		Load(1);
		UserInterface ui = Find<UserInterface>();
		ui.LeftUpText = "Lap 1";
		ui.CenterText = "3";
		Wait(1);
		Assert.Equal(new[] { "PauseButton", "Banner", "Lap 1", "3" }, Engine.Drawn.Select(d => d.name));
		// With y counted from the top, the banner edge that OnBanner tests lies between 600 and
		// 610.
		Engine.Click(640, 610);
		Assert.True(ui.OnBanner());
		Engine.Click(640, 600);
		Assert.False(ui.OnBanner());
		// BannerShow is static, so it survives the next load and hides the banner there.
		UserInterface.BannerShow = false;
		Load(1);
		Assert.False(Drawn("Banner"));
	}
}
