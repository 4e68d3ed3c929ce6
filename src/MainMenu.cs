/*
 * Draws the main menu with Unity's immediate-mode GUI. Awake builds rectangles scaled to the
 * shorter screen side, picks Russian or English assets, and restores the music and sound toggles
 * from PlayerPrefs, so every rect exists before the first OnGUI call. Each OnGUI draws the
 * background, then one screen: loading text, options, the level grid, or the start screen, chosen
 * by the two window flags. The start screen loads scene 1 or opens the grid, where level index i
 * loads scene i+1. The options screen flips the static MusicPlayer.Enabled and SoundPlayer.Enabled
 * flags and saves them at once.
 */
using UnityEngine;

[RequireComponent(typeof(MusicPlayer))]
[RequireComponent(typeof(SoundPlayer))]
[RequireComponent(typeof(AudioSource))]
public class MainMenu : MonoBehaviour {
	/// <summary>
	/// When set, the play button opens the level grid instead of loading scene 1 directly.
	/// </summary>
	public bool LevelChange;
	/// <summary>
	/// When set, a level index is clickable only if it is at most the saved "completed" value.
	/// </summary>
	public bool LockedLevels;
	public bool IsOptionsWidowActive;
	public bool IsLevelChooseWindowActive;
	/// <summary>
	/// Multiplies the default button size (a quarter of... one eighth of the shorter screen side)
	/// to size each level button.
	/// </summary>
	public float LevelButtonSizeCoeff = 1;
	/// <summary>
	/// Columns sets both each index's row and column and the horizontal centering; Rows is used
	/// only for vertical centering, so levels beyond Columns*Rows extend below the centered block.
	/// </summary>
	public int LevelChooseColumns = 3;
	public int LevelChooseRows = 1;
	public Texture2D MainMenuBackground;
	public Texture2D MainMenuTitle;
	public Texture2D[] Levels;
	public Texture2D LockedButton;
	public Texture2D CloseButton;
	public Texture2D Banner;
	public Texture2D MusicButtonOn;
	public Texture2D SoundButtonOn;
	public Texture2D MusicButtonOff;
	public Texture2D SoundButtonOff;
	public Texture2D BackButton;
	public Texture2D OptionsButton;
	public Texture2D PlayButtonRu;
	public Texture2D PlayButtonEn;
	Texture2D PlayButton;
	private float defaultButtonSizeX;
	private float defaultButtonSizeY;
	private float levelButtonSizeX;
	private float levelButtonSizeY;
	private float bannerSizeX;
	private float bannerSizeY;
	public Rect bannerRect;
	Rect fullScreen;
	Rect titleScreen;
	Rect centerButton;
	Rect centerLeftButton;
	Rect centerRightButton;
	Rect leftTopButton;
	Rect rightTopButton;
	Rect[] levelsRects;
	Rect playRect;
	GUIStyle text_style;
	public string loadingEn;
	public string loadingRu;
	string loading;
	// Use this for initialization
	void Awake () {
		// Makes sure the "completed" key exists with 0, so only level index 0 is unlocked on a
		// first run.
		if (LockedLevels) {
			InitProgress();
		}
		InitTextStyle();
		InitElements();
		LoadSoundSettings();

		// UserInterface.InitElements sizes its banner only while this static flag is true, so the
		// setting carries into the game scenes.
		UserInterface.BannerShow = true;
	}

	void LoadSoundSettings() {
		// Missing keys default to 1, so music and sound start enabled on a first run.
		if (PlayerPrefs.GetInt("MusicPlayer", 1) == 0) {
			MusicPlayer.Enabled = false;
		} else {
			MusicPlayer.Enabled = true;
		}

		if (PlayerPrefs.GetInt("SoundPlayer", 1) == 0) {
			SoundPlayer.Enabled = false;
		} else {
			SoundPlayer.Enabled = true;
		}
	}

	void SaveSoundSettings() {
		if (MusicPlayer.Enabled) {
			PlayerPrefs.SetInt("MusicPlayer", 1);
		} else {
			PlayerPrefs.SetInt("MusicPlayer", 0);
		}

		if (SoundPlayer.Enabled) {
			PlayerPrefs.SetInt("SoundPlayer", 1);
		} else {
			PlayerPrefs.SetInt("SoundPlayer", 0);
		}
	}

	// Use this for initialization
	void Start () {
		// Time.timeScale is global, and the game scenes set it to pause, win and game-over values;
		// resetting it keeps the menu from staying frozen.
		Time.timeScale = 1;
	}

	void InitProgress() {
		if (!PlayerPrefs.HasKey("completed")) {
			PlayerPrefs.SetInt("completed", 0);
			PlayerPrefs.Save();
		}
	}

	void InitTextStyle() {
		// Font size is an eighth of the shorter side, e.g. 1920x1080 gives 1080 / 8 = 135.
		float min = Mathf.Min(Screen.width, Screen.height);
		text_style = new GUIStyle();
		text_style.fontStyle = FontStyle.Bold;
		text_style.fontSize = (int)(min / 8);
		text_style.normal.textColor = Color.white;
	}

	void InitElements() {
		float min = Mathf.Min(Screen.width, Screen.height);
		
		// Square base button of an eighth of the shorter side, e.g. 135 px at 1920x1080.
		defaultButtonSizeX = min / 8;
		defaultButtonSizeY = min / 8;

		bannerSizeX = Screen.width;
		// Full-width banner docked at the bottom, 50/320 of the shorter side tall, e.g. 1080 * 50
		// / 320 = 168.75 px.
		bannerSizeY = min * 50f / 320f;
		bannerRect = new Rect(0, Screen.height - bannerSizeY, bannerSizeX, bannerSizeY);
		fullScreen = new Rect(0, 0, Screen.width, Screen.height);
		titleScreen = new Rect(defaultButtonSizeX / 2f, 0, Screen.width - defaultButtonSizeX / 2f, Screen.height - defaultButtonSizeY * 2f);
		centerButton = new Rect(Screen.width / 2 - defaultButtonSizeX / 2, Screen.height / 2 - defaultButtonSizeY / 2, defaultButtonSizeX, defaultButtonSizeY);
		// The left and right buttons sit half a button's width away from the centered one on each
		// side.
		centerLeftButton = new Rect(centerButton.x - defaultButtonSizeX - defaultButtonSizeX / 2, centerButton.y, defaultButtonSizeX, defaultButtonSizeY);
		centerRightButton = new Rect(centerButton.x + centerButton.width + defaultButtonSizeX / 2, centerButton.y, defaultButtonSizeX, defaultButtonSizeY);
		leftTopButton = new Rect(10, 10, defaultButtonSizeX, defaultButtonSizeY);
		rightTopButton = new Rect(Screen.width - defaultButtonSizeX - 10, 10, defaultButtonSizeX, defaultButtonSizeY);

		float width = min / 2;
		float height = min / 8;
		// At 1920x1080: width 540, height 135, x = 960 - 270 = 690, y = 990 - 202.5 - 67.5 = 720.
		playRect = new Rect(Screen.width / 2 - width / 2, Screen.height * 55f/ 60f - height*1.5f - defaultButtonSizeY / 2, width, height);

		// Only Russian selects the Ru assets; every other system language gets the English ones.
		if (Application.systemLanguage.Equals(SystemLanguage.Russian)) {
			PlayButton = PlayButtonRu;
			loading = loadingRu;
		} else {
			PlayButton = PlayButtonEn;
			loading = loadingEn;
		}
		InitLevelButtons();
	}

	void InitLevelButtons() {
		// With no levels, levelsRects stays null, and DrawLevelChoose's loop runs zero times, so
		// it is never indexed.
		if (Levels.Length > 0) {
			levelsRects = new Rect[Levels.Length];
			levelButtonSizeX = defaultButtonSizeX*LevelButtonSizeCoeff;
			levelButtonSizeY = defaultButtonSizeY*LevelButtonSizeCoeff;
			// Centers a grid whose cell pitch is button size plus half a default button, e.g. 1920
			// wide, coefficient 1, 3 columns: pitch 202.5, xtop = 960 - 303.75 = 656.25.
			float xtop = Screen.width / 2 - LevelChooseColumns * (levelButtonSizeX + defaultButtonSizeX / 2) / 2;
			float ytop = Screen.height / 2 - LevelChooseRows * (levelButtonSizeY + defaultButtonSizeY / 2) / 2;
			for (int i=0; i<Levels.Length; i++) {
				// Row-major placement: index 4 with 3 columns lands in row 1, column 1.
				int j = i / LevelChooseColumns;
				int k = i % LevelChooseColumns;
				float x = xtop + (levelButtonSizeX + defaultButtonSizeX / 2) * k;
				float y = ytop + (levelButtonSizeY + defaultButtonSizeY / 2) * j;
				levelsRects[i] = new Rect(x, y, levelButtonSizeX, levelButtonSizeY);
			}
		}
	}

	void DrawLoad() {
		// Uses the play button's rect, so the loading text takes the play button's place.
		GUI.Label(playRect, loading, text_style);
	}

	void DrawBackground() {
		GUI.DrawTexture(fullScreen, MainMenuBackground);
		GUI.DrawTexture(titleScreen, MainMenuTitle, ScaleMode.StretchToFill);

		if (UserInterface.BannerShow) {
			GUI.DrawTexture(bannerRect, Banner, ScaleMode.StretchToFill);
		}
	}

	void DrawStartMenu() {
		// An empty GUIStyle draws only the texture, with no button frame.
		if (GUI.Button(playRect, PlayButton, new GUIStyle())) {
			if (LevelChange) {
				IsLevelChooseWindowActive = true;
			} else {
				Application.LoadLevel(1);
			}
		}

		// The close button appears only on Android and in the Windows editor.
		if(Application.platform == RuntimePlatform.Android 
		   || Application.platform == RuntimePlatform.WindowsEditor) {
			if (GUI.Button(rightTopButton, CloseButton, new GUIStyle())) {
				Application.Quit();
			}
		}
		
		if (GUI.Button(leftTopButton, OptionsButton, new GUIStyle())) {
			SoundPlayer.PlaySound("click");
			IsOptionsWidowActive = true;
		}
	}

	void DrawLevelChoose() {
		// Read every frame; e.g. completed = 2 unlocks indexes 0, 1 and 2 and shows the rest as
		// locked.
		int completed = PlayerPrefs.GetInt("completed");

		for (int i = 0; i < Levels.Length; i++) {
			if (LockedLevels) {
				if (i <= completed) {
					if (GUI.Button(levelsRects[i], Levels[i], new GUIStyle()))
					{
						Application.LoadLevel(i+1);
					}
				} else {
					// Locked levels still draw as a button, but the click result is ignored.
					GUI.Button(levelsRects[i], LockedButton, new GUIStyle());
				}
			} else {
				if (GUI.Button(levelsRects[i], Levels[i], new GUIStyle()))
				{
					Application.LoadLevel(i+1);
				}
			}
		}
		
		if (GUI.Button(rightTopButton, BackButton, new GUIStyle())) {
			SoundPlayer.PlaySound("click");
			IsLevelChooseWindowActive = false;
		}
	}

	void DrawOptions() {
		if (GetMusicButton()) {
			SoundPlayer.PlaySound("click");
			if (MusicPlayer.Enabled) {
				MusicPlayer.Enabled = false;
				// Also switches the main camera's AudioSource, so its sound stops or resumes at
				// once along with the flag.
				Camera.mainCamera.audio.enabled = false;
			} else {
				MusicPlayer.Enabled = true;
				Camera.mainCamera.audio.enabled = true;
			}
			SaveSoundSettings();
		}

		if (GetSoundButton()) {
			SoundPlayer.PlaySound("click");
			if (SoundPlayer.Enabled) {
				SoundPlayer.Enabled = false;
			} else {
				SoundPlayer.Enabled = true;
			}
			SaveSoundSettings();
		}
		
		if (GUI.Button(rightTopButton, BackButton, new GUIStyle())) {
			SoundPlayer.PlaySound("click");
			IsOptionsWidowActive = false;
		}
	}

	void OnGUI () {
		DrawBackground();

		// Checked before the window flags, so loading text replaces whichever screen was open.
		if(Application.isLoadingLevel)
		{
			DrawLoad();
		}
		else if (IsOptionsWidowActive) {
			DrawOptions();
		} else if (IsLevelChooseWindowActive) {
			DrawLevelChoose();
		} else {
			DrawStartMenu();
		}
	}

	/// <summary>
	/// Draws the icon for the current state and reports a click made this frame.
	/// </summary>
	bool GetMusicButton() {
		if (MusicPlayer.Enabled) {
			return GUI.Button(centerLeftButton, MusicButtonOn, new GUIStyle());
		} else {
			return GUI.Button(centerLeftButton, MusicButtonOff, new GUIStyle());
		}
	}

	bool GetSoundButton() {
		if (SoundPlayer.Enabled) {
			return GUI.Button(centerRightButton, SoundButtonOn, new GUIStyle());
		} else {
			return GUI.Button(centerRightButton, SoundButtonOff, new GUIStyle());
		}
	}
}
