/*
 * Drives the in-level overlay with immediate-mode GUI. Awake stores the static Instance, resets
 * time scale, builds screen-scaled rects and picks Russian or English title prefabs. Each OnGUI
 * draws one state, in priority order: Win, GameOver, the pause menu, else the pause button. It
 * then always draws the banner and the two text labels. The state comes from the public Win,
 * GameOver and IsGameMenuActive fields, and each state sets Time.timeScale on every frame it is
 * shown. A win can store LevelNumber as the "completed" progress that MainMenu reads.
 */
using UnityEngine;

[RequireComponent(typeof(MusicPlayer))]
[RequireComponent(typeof(SoundPlayer))]
[RequireComponent(typeof(AudioSource))]
public class UserInterface : MonoBehaviour {
	/// <summary>
	/// Saved as "completed" on a win, which unlocks MainMenu's level index LevelNumber; the
	/// next-level button loads scene LevelNumber + 1.
	/// </summary>
	public int LevelNumber = 1;
	public static bool BannerShow;
	public static UserInterface Instance;
	/// <summary>
	/// When set, the screen is kept from sleeping for the whole level.
	/// </summary>
	public bool AccelerationControl;
	public bool ShowOldScores = false;
	public bool CompletedLevelStore = false;
	public string LeftUpText;
	public string CenterText;
	public bool IsGameMenuActive;
	public bool IsEndGameMenuActive;
	public bool Win;
	public bool GameOver;
	public int OldScores;
	public GUIText GameOverRu;
	public GUIText GameOverEn;
	public GUIText YouWinRu;
	public GUIText YouWinEn;
	public Texture2D PlayButton;
	public Texture2D NextLevelButton;
	public Texture2D CloseButton;
	public Texture2D PauseButton;
	public Texture2D MenuButton;
	public Texture2D RestartButton;
	public Texture2D Banner;
	/// <summary>
	/// These scales are reapplied on every frame their state is drawn; 0 freezes time-based motion.
	/// </summary>
	public float PauseTimeScale;
	public float WinTimeScale;
	public float GameOverTimeScale;
	public float defaultButtonSizeX;
	public float defaultButtonSizeY;
	private float bannerSizeX;
	private float bannerSizeY;
	Rect centerButton;
	Rect centerLeftButton;
	Rect centerRightButton;
	Rect centerDownButton;
	Rect leftTopButton;
	Rect rightTopButton;
	public Rect bannerRect;
	Rect fullScreen;
	Rect leftup_position;
	Rect centerup_position;
	GUIText gameOver;
	GUIText gameOverTitle;
	GUIText youWin;
	GUIText youWinTitle;
	GUIStyle text_style;
	
	// Use this for initialization
	void Awake () {
		Instance = this;
		
		if (AccelerationControl) {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		Time.timeScale = 1;

		InitTextStyle();
		InitElements();
		InitButtons();
	}

	void InitTextStyle() {
		float min = Mathf.Min(Screen.width, Screen.height);
		text_style = new GUIStyle();
		text_style.fontStyle = FontStyle.Bold;
		text_style.fontSize = (int)(min / 8);
		text_style.normal.textColor = Color.white;
	}
	
	void InitElements() {
		float min = Mathf.Min(Screen.width, Screen.height);

		defaultButtonSizeX = min / 8;
		defaultButtonSizeY = min / 8;

		// Without BannerShow both banner sizes stay 0, so bannerRect has zero height and OnBanner
		// never returns true for on-screen input.
		if (BannerShow) {
			bannerSizeX = Screen.width;
			bannerSizeY = min * 50f / 320f;
		}

		bannerRect = new Rect(0, Screen.height - bannerSizeY, bannerSizeX, bannerSizeY);
		fullScreen = new Rect(0, 0, Screen.width, Screen.height);
		centerButton = new Rect(Screen.width / 2 - defaultButtonSizeX / 2, Screen.height / 2 - defaultButtonSizeY / 2, defaultButtonSizeX, defaultButtonSizeY);
		centerLeftButton = new Rect(centerButton.x - defaultButtonSizeX - defaultButtonSizeX / 2, centerButton.y, defaultButtonSizeX, defaultButtonSizeY);
		centerRightButton = new Rect(centerButton.x + centerButton.width + defaultButtonSizeX / 2, centerButton.y, defaultButtonSizeX, defaultButtonSizeY);
		leftTopButton = new Rect(10, 10, defaultButtonSizeX, defaultButtonSizeY);
		// Unlike leftTopButton, this has no 10 px inset and sits flush against the right edge.
		rightTopButton = new Rect(Screen.width - defaultButtonSizeX, 10, defaultButtonSizeX, defaultButtonSizeY);
		leftup_position = new Rect(defaultButtonSizeX / 8, defaultButtonSizeY / 8, defaultButtonSizeX, defaultButtonSizeY);
		// Starts an eighth of a button left of center, so the text begins near the middle rather
		// than being centered.
		centerup_position = new Rect(Screen.width / 2 - defaultButtonSizeX / 8, defaultButtonSizeY / 8, defaultButtonSizeX, defaultButtonSizeY);
	}

	void InitButtons() {
		if (Application.systemLanguage.Equals(SystemLanguage.Russian)) {
			gameOver = GameOverRu;
			youWin = YouWinRu;
		} else {
			gameOver = GameOverEn;
			youWin = YouWinEn;
		}
	}

	public bool OnBanner() {
		// GUI rects use a top-left origin and mousePosition a bottom-left one, so the right side
		// equals the banner height; e.g. a 168.75 px banner: y 100 gives true, y 200 gives false.
		return Input.mousePosition.y < Screen.height - bannerRect.y;
	}

	void DrawCommonInfo() {
		if (BannerShow) {
			GUI.DrawTexture(bannerRect, Banner, ScaleMode.StretchToFill);
		}
		
		// Each label is drawn only when its text is not empty.
		if (LeftUpText != string.Empty) {
			GUI.Label(leftup_position, LeftUpText, text_style);
		}
		if (CenterText != string.Empty) {
			GUI.Label(centerup_position, CenterText, text_style);
		}
	}

	/// <summary>
	/// Runs every OnGUI call while Win is set, so the save and timescale repeat each frame; the
	/// sound plays once, with the title.
	/// </summary>
	void OnWin() {
		if (CompletedLevelStore) {
			SaveProgress();
		}

		Time.timeScale = WinTimeScale;
		
		// Any GameObject whose name contains "Win" stops this block, so the title and sound are
		// skipped while such an object exists.
		if (FindObject("Win") == false) {
			SoundPlayer.PlaySound("Win6");
			youWinTitle = Instantiate(youWin) as GUIText;
			youWinTitle.fontSize = text_style.fontSize;
			youWinTitle.color = text_style.normal.textColor;
		}
		
		if(GUI.Button(centerLeftButton, MenuButton, new GUIStyle()))
		{
			SoundPlayer.PlaySound("click");
			Application.LoadLevel(0);
		}
		
		if(GUI.Button(centerButton, RestartButton, new GUIStyle()))
		{
			SoundPlayer.PlaySound("click");
			Application.LoadLevel(Application.loadedLevel);
		}
		
		// The next-level button is hidden when that scene doesn't exist, e.g. levelCount 5 and
		// LevelNumber 4 gives 5 < 5, false.
		if (LevelNumber + 1 < Application.levelCount)
		if(GUI.Button(centerRightButton, NextLevelButton, new GUIStyle()))
		{
			SoundPlayer.PlaySound("click");
			Application.LoadLevel(LevelNumber + 1);
		}
	}

	void OnGameOver() {
		Time.timeScale = GameOverTimeScale;
		
		if (FindObject("Over") == false) {
			gameOverTitle = Instantiate(gameOver) as GUIText;
			gameOverTitle.fontSize = text_style.fontSize;
			gameOverTitle.color = text_style.normal.textColor;

			if (ShowOldScores) {
				// The record is added on a new line once, when the title is created, so it shows
				// OldScores at that moment.
				gameOverTitle.text += "\n (Record: " + OldScores + ")";
			}
		}

		// Unlike the win screen, these buttons play no click sound.
		if(GUI.Button(centerLeftButton, MenuButton, new GUIStyle()))
		{
			Application.LoadLevel(0);
		}

		if(GUI.Button(centerButton, RestartButton, new GUIStyle()))
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	bool FindObject(string subname) {
		// Scans every active GameObject on each call, and OnGUI calls this on every frame of the
		// win or game-over state.
		Object[] objs = Object.FindObjectsOfType(typeof(GameObject));
		for (int i = 0; i < objs.Length; i++) {
			if (objs[i].name.Contains(subname)) {
				return true;
			}
		}
		return false;
	}

	Object GetObject(string subname) {
		Object[] objs = Object.FindObjectsOfType(typeof(GameObject));
		for (int i = 0; i < objs.Length; i++) {
			if (objs[i].name.Contains(subname)) {
				return objs[i];
			}
		}
		return null;
	}

	void SaveProgress() {
		int completed = PlayerPrefs.GetInt("completed");
		// Progress only rises, so replaying an earlier level never lowers it.
		if (completed < LevelNumber) {
			PlayerPrefs.SetInt("completed", LevelNumber);
			PlayerPrefs.Save();
		}
	}
	
	void DrawMenu() {
		// Resuming sets the scale back to 1 and clears the flag, so the next frame shows the pause
		// button again.
		Time.timeScale = PauseTimeScale;
		
		if(GUI.Button(centerLeftButton, MenuButton, new GUIStyle()))
		{
			Application.LoadLevel(0);
		}
		
		if(GUI.Button(centerButton, RestartButton, new GUIStyle())) {
			Application.LoadLevel(Application.loadedLevel);
		}
		
		if(GUI.Button(centerRightButton, PlayButton, new GUIStyle())) {
			SoundPlayer.PlaySound("click");
			Time.timeScale = 1;
			IsGameMenuActive = false;
		}
	}
	
	void DrawPauseButton() {
		if(GUI.Button(rightTopButton, PauseButton, new GUIStyle())) {
			SoundPlayer.PlaySound("click");
			IsGameMenuActive = true;
		}
	}
	
	void OnGUI () {
		if (Win) {
			OnWin();
		} else if (GameOver) {
			OnGameOver();
		} else if (IsGameMenuActive) {
			DrawMenu();
		} else {
			DrawPauseButton();
		}

		// Drawn after the state's buttons, so the banner and labels appear on top of them.
		DrawCommonInfo();
	}
}
