/*
 * Drives the main menu of a two-location racing game: it shows one menu screen at a time, keeps
 * lock flags for the twenty races, and loads race scenes. Most lasting state lives in PlayerPrefs
 * keys such as PlayMode, EventLoc, nti, ti, tl<id> and ValueScore<id>, and the public static
 * helpers read and write these without needing an instance. Start uses the cont flag to choose
 * between two paths: it either shows the main screen or returns to a location's race list. On the
 * return path it shows final totals once all ten races of that location have scores. Screens
 * change only through SetState. Lock and score display goes through UpdateLocks and
 * HighlightNextEvent, which broadcast messages to the event-select screen.
 */
using System.Collections;
using UnityEngine;

public class MainMenuController : MonoBehaviour {
	
	/// <summary>
	/// Static, so it survives reloads of the menu scene; Start lowers the quality level only on the
	/// first menu load in a process.
	/// </summary>
	static bool enableAntiAliasingOnce = false;
	
	/// <summary>
	/// Keys are checked one by one, in this order, by TryToSubmitAll; a key whose PlayerPrefs value
	/// is 1 is reported, and it is deleted once the report finishes.
	/// </summary>
	static string[] achievementNames = new string[] {
		"Main.ResetSwitchAddict",
		"Main.ResetSwitchManiac",
		"Main.Abysmal",
		"Main.UpsideDownCake",
		"Main.LimpingDogTruck",
		"Main.ZombieTruck",
		"Main.PlowTruck",
		"Main.WheellessWonder",
		"Main.Pause",
		"DesertRidgeRace1",
		"DesertRidgeRace2",
		"DesertRidgeRace3",
		"DesertRidgeRace4",
		"DesertRidgeRace5",
		"DesertRidgeRace6",
		"DesertRidgeRace7",
		"DesertRidgeRace8",
		"DesertRidgeRace9",
		"DesertRidgeRace10",
		"DesertRidge1x",
		"DesertRidge10x",
		"DesertRidge20x",
		"DesertRidge40x",
		"SnowyPeak.DancesWithBears",
		"SnowyPeak.TheBighornWhisperer",
		"SnowyPeak.KlondikeMillionaire",
	};

	/// <summary>
	/// Each value is an index into states. STATE_NONE has no screen and STATE_COUNT sizes the
	/// array. A new screen needs a constant below STATE_COUNT, a larger STATE_COUNT and an entry in
	/// Awake.
	/// </summary>
	const int STATE_NONE = 0;
	const int STATE_MAIN = 1;
	const int STATE_EVENTSELECTLOC1 = 2;
	const int STATE_OPTIONS = 3;
	const int STATE_HOWTOPLAY = 4;
	const int STATE_HIGHSCORES = 5;
	const int STATE_LOC1SCORES = 6;
	const int STATE_LOCATIONSELECT = 7;
	const int STATE_EVENTSELECTLOC2 = 8;
	const int STATE_LOC2SCORES = 9;
	const int STATE_LOADING = 10;
	const int STATE_FINALSCORE = 11;
	const int STATE_GETREADY = 12;
	const int STATE_COUNT = 13;
	
	public Transform tStateMain;
	public Transform tStateEventSelect;
	public Transform tStateEventSelect2;
	public Transform tStateOptions;
	public Transform tStateHowToPlay;
	public Transform tStateHighScores;
	public Transform tStateLoc1Scores;
	public Transform tStateLoc2Scores;
	public Transform tStateLocSelect;
	public Transform tStateLoading;
	public Transform tStateFinalScore;
	public Transform tStateGetReady;

	public TextMesh tmLoadingLocationName;
	public TextMesh tmLoadingRaceName;
	
	public TextMesh tmGetReadyLocationName;
	public TextMesh tmGetReadyRaceName;
	public TextMesh tmGetReadyLocalBestTime;
	public TextMesh tmGetReadyCurrentScore;
	
	/// <summary>
	/// Screen roots indexed by the STATE_ constants and filled in Awake; any slot with no Transform
	/// stays null and SetState skips it.
	/// </summary>
	Transform[] states;
	
	int nowState = STATE_NONE;

	/// <summary>
	/// Ids 0 to 9 belong to the first location and 10 to 19 to the second; many methods rely on
	/// this split by testing trackId &lt; 10 or by adding 10.
	/// </summary>
	const int TRACKCOUNT = 20;
	/// <summary>
	/// Lock flags per track id held in memory. ReadLocks and ResetLocks keep them matched to the
	/// PlayerPrefs tl&lt;id&gt; keys, but UnlockAllTracks changes only this array.
	/// </summary>
	bool[] trackIsLocked;
	
	bool bAuthenticating = false;
	
	const int PLAYMODE_PRACTICE = 0;
	const int PLAYMODE_PLAY     = 1;
	
	const int REPORTINGACHIEVEMENT_NONE			= 0;
	const int REPORTINGACHIEVEMENT_INPROGRESS	= 1;
	const int REPORTINGACHIEVEMENT_DONE			= 2;
	const int REPORTINGACHIEVEMENT_FAIL			= 3;
	
	const int HIGHSCOREMODE_READY					= 0;
	const int HIGHSCOREMODE_TRYINGACHIEVEMENTS 		= 1;
	const int HIGHSCOREMODE_TRYINGHIGHSCORES   		= 2;
	const int HIGHSCOREMODE_RESETTING          		= 3;
	const int HIGHSCOREMODE_READYTOSUBMIT      		= 4;
	const int HIGHSCOREMODE_SUBMITTING         		= 5;
	const int HIGHSCOREMODE_TRYINGHIGHSCORESFORSELECTED = 6;
	const int HIGHSCOREMODE_TRYINGHIGHSCORESFORLOCATION = 7;

	/// <summary>
	/// First track id of the current location, 0 or 10, so eventBase to eventBase+9 are that
	/// location's races.
	/// </summary>
	int eventBase = 0;
	int eventLoc  = 0;
	
	bool isGainingFocus = false;

	/// <summary>
	/// TryToSubmit sets this to INPROGRESS, and only reportAchievementFinished or
	/// reportAchievementFailed move it on; TryToSubmitOne polls it each frame.
	/// </summary>
	int reportAchievementState;
	int highscoreMode;
	
	bool submitIsDone = false;

	public TextMesh tmFinalScoreLocation;
	public TextMesh tmFinalScore;
	public TextMesh[] tmFinalScoreRace;

	/// <summary>
	/// Stored by GetReadyTrack so that LoadSelectedEvent starts the same race from the get-ready
	/// screen.
	/// </summary>
	int selectedTrackId;
	
	static string[] locationNames =
	{
		"DESERT RIDGE",
		"SNOWY PEAK"
	};
	
	/// <summary>
	/// Indexed by track id; the second location reuses the same ten names, so GetLocationName is
	/// needed to tell races apart.
	/// </summary>
	static string[] trackNames =
	{
		"RACE 1",
		"RACE 2",
		"RACE 3",
		"RACE 4",
		"RACE 5",
		"RACE 6",
		"RACE 7",
		"RACE 8",
		"RACE 9",
		"RACE 10",
		
		"RACE 1",
		"RACE 2",
		"RACE 3",
		"RACE 4",
		"RACE 5",
		"RACE 6",
		"RACE 7",
		"RACE 8",
		"RACE 9",
		"RACE 10"
	};
	
	void Awake() {
		// Make sure audio is on, sometimes game gets killed spuriously before turning it back up
		AudioListener.volume = 1.0f;
		GameOptions.Init();

		// Must be allocated here, before Start calls ReadLocks into it.
		trackIsLocked = new bool[TRACKCOUNT];
		states = new Transform[STATE_COUNT];
		states[STATE_MAIN             ] = tStateMain;
		states[STATE_EVENTSELECTLOC1  ] = tStateEventSelect;
		states[STATE_EVENTSELECTLOC2  ] = tStateEventSelect2;
		states[STATE_OPTIONS          ] = tStateOptions;
		states[STATE_HOWTOPLAY        ] = tStateHowToPlay;
		states[STATE_HIGHSCORES       ] = tStateHighScores;
		states[STATE_LOC1SCORES       ] = tStateLoc1Scores;
		states[STATE_LOC2SCORES       ] = tStateLoc2Scores;
		states[STATE_LOCATIONSELECT   ] = tStateLocSelect;
		states[STATE_LOADING          ] = tStateLoading;
		states[STATE_FINALSCORE       ] = tStateFinalScore;
		states[STATE_GETREADY         ] = tStateGetReady;
	}

	void SetPlayMode(int i) {
		PlayerPrefs.SetInt("PlayMode",i);
	}
	
	public static bool GetPlayMode() {
		return PlayerPrefs.GetInt("PlayMode",PLAYMODE_PRACTICE) == PLAYMODE_PLAY;
	}
	
	/// <summary>
	/// Separate from the menu screen states: only submitState uses these, and reportScoreFinished
	/// and reportScoreFailed both put it back to STATE_READY.
	/// </summary>
	const int STATE_READY           = 0;
	const int STATE_SUBMITTINGSCORE = 1;
	static int  submitState  		= STATE_READY;
	
	/// <summary>
	/// The flag stops overlapping runs; a second call made during the 0.25 s wait ends at once.
	/// </summary>
	IEnumerator AuthenticatePlayer() {
		if (!bAuthenticating) {
			bAuthenticating = true;
			yield return new WaitForSeconds(0.25f);
			bAuthenticating = false;
		}
	}
	
	void HandleOptionChanged(string option) {
		if (option == "online") {
			if (PlayerPrefs.GetInt("online",1) != 0) {
			}
		}
	}
	
	/// <summary>
	/// Runs from Start and on resume. The flag drops repeated calls during the one-second wait;
	/// after the wait, screen dimming is turned off and AuthenticatePlayer runs.
	/// </summary>
	IEnumerator AppGainingFocus() {
		if (!isGainingFocus) {
			isGainingFocus = true;
			yield return new WaitForSeconds(1.0f);
			iPhoneSettings.screenCanDarken = false;
			isGainingFocus = false;
			yield return StartCoroutine(AuthenticatePlayer()); 
		}
	}
	
	/// <summary>
	/// Escape is handled per screen. On the main screen it quits, on location select it returns to
	/// main, and on get-ready it returns to the race list of the saved EventLoc. Other screens
	/// ignore it.
	/// </summary>
	void Update() {
		AndroidQuitApp.OnUpdate();
		if (nowState == STATE_MAIN) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Application.Quit();
			}
		} else if (nowState == STATE_LOCATIONSELECT) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				SetState(STATE_MAIN);
			}
		} else if (nowState == STATE_GETREADY) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				// The key is read again here because EventLoc1 and EventLoc2 change the saved key
				// but not this field.
				eventLoc = PlayerPrefs.GetInt("EventLoc",0);
				if (eventLoc == 0) {
					SetState(STATE_EVENTSELECTLOC1);
				} else if (eventLoc == 1) {
					SetState(STATE_EVENTSELECTLOC2);
				}
			}
		}
	}

	void Start() {
		if (!enableAntiAliasingOnce) {
			enableAntiAliasingOnce = true;
			QualitySettings.currentLevel = QualityLevel.Simple;

		}
		// Locks load from PlayerPrefs first; the returning path then unlocks every track in memory
		// before broadcasting.
		ReadLocks();
		// A cont value of 1 takes the returning path. It is set back to 0 below, so the next load
		// starts at the main screen unless cont is set again.
		bool isContinuing = (PlayerPrefs.GetInt("cont",0) == 1);
		if (isContinuing) {
			UnlockAllTracks();
			UpdateLocks();
			// EventLoc 1 selects the second location; any other value selects the first.
			if (PlayerPrefs.GetInt("EventLoc",0) == 1) {
				eventLoc  = 1;
				eventBase = 10;
			} else {
				eventLoc = 0;
				eventBase = 0;
			}

			int countScores = 0;
			// Find out if we're done.
			for (int i=eventBase;i<eventBase+10;++i) {
				int v = PlayerPrefs.GetInt("ValueScore" + i,-1);
				if (v > -1) {
					++countScores;
				}
			}
			
			bool showedCongrats = false;
			// ShowFinalScores calls SetState itself, but a SetState below runs after it, so the
			// last call decides the visible screen.
			if (countScores == 10) {
				ShowFinalScores();
				showedCongrats = (PlayerPrefs.GetInt("CongratsShown",0) != 0);
			}
			// CongratsShown makes the location scores screen appear once per completed set;
			// ClearTrackScores deletes it when a new run begins.
			if (countScores == 10 && !showedCongrats) {
				PlayerPrefs.SetInt("CongratsShown",1);
				if (eventLoc == 1) {
					SetState(STATE_LOC2SCORES);
				} else {
					SetState(STATE_LOC1SCORES);
				}
			} else {
				if (eventLoc == 1) {
					SetState(STATE_EVENTSELECTLOC2);
				} else {
					SetState(STATE_EVENTSELECTLOC1);
				}
			}
		} else {
			PlayerPrefs.SetInt("nextStart",0);
			SetState(STATE_MAIN);
		}
		PlayerPrefs.SetInt("cont",0);
		// resets counts RestartTrack calls and starts at zero on every menu load.
		PlayerPrefs.SetInt("resets",0);
		
		ConnectGameCenterManager();
		StartCoroutine(AppGainingFocus());
	}
	
	/// <summary>
	/// Ids 0 and 10, the first race of each location, are always unlocked; any other id is locked
	/// (1) when its tl key is missing.
	/// </summary>
	void ReadLocks() {
		for (int i=0;i<TRACKCOUNT;++i) {
			if (i % 10 == 0) {
				trackIsLocked[i] = false;
			} else {
				trackIsLocked[i] = (PlayerPrefs.GetInt("tl" + i,1) == 1);
			}
		}
	}
	
	/// <summary>
	/// Writes both PlayerPrefs and the array so they agree; callers still need UpdateLocks to
	/// refresh the buttons.
	/// </summary>
	void ResetLocks() {
		for (int i=0;i<TRACKCOUNT;++i) {
			if (i % 10 == 0) {
				PlayerPrefs.SetInt("tl" + i,0);
				trackIsLocked[i] = false;
			} else {
				PlayerPrefs.SetInt("tl" + i,1);
				trackIsLocked[i] = true;
			}
		}
	}
	
	string lastSubmittedAchievement = string.Empty;
	
	/// <summary>
	/// Only an achievement key stored as 1 is marked in progress. Any other value gives NONE, so
	/// TryToSubmitOne goes straight to cleanup, which deletes nothing.
	/// </summary>
	void TryToSubmit(string s) {
		lastSubmittedAchievement = s;
		int value = PlayerPrefs.GetInt(s,0);
		if (value == 1) {
			reportAchievementState = REPORTINGACHIEVEMENT_INPROGRESS;
		} else {
			reportAchievementState = REPORTINGACHIEVEMENT_NONE;
		}
	}
	
	/// <summary>
	/// The key is deleted only after a finished report, so a failed one keeps its value of 1 and is
	/// tried again on the next TryToSubmitAll.
	/// </summary>
	void CleanupSubmit() {
		if (reportAchievementState == REPORTINGACHIEVEMENT_DONE) {
			PlayerPrefs.DeleteKey(lastSubmittedAchievement);
		}
	}
	
	IEnumerator TryToSubmitOne(string s) {
		TryToSubmit(s);
		while (reportAchievementState == REPORTINGACHIEVEMENT_INPROGRESS) {
			yield return null;
		}
		CleanupSubmit();
	}
	
	/// <summary>
	/// Reports run one after another because they share reportAchievementState and
	/// lastSubmittedAchievement.
	/// </summary>
	IEnumerator TryToSubmitAll() {
		yield return null;
		for (int i=0;i<achievementNames.Length;++i) {
			yield return StartCoroutine(TryToSubmitOne(achievementNames[i]));
		}
	}
	
	void UpdateLocks() {
		// Only the first location's event-select root receives these messages; DontRequireReceiver
		// lets children without a handler ignore them.
		if (tStateEventSelect != null) {
			for (int i=0;i<TRACKCOUNT;++i) {
				if (trackIsLocked[i]) {
					tStateEventSelect.BroadcastMessage("LockTrackById",i,SendMessageOptions.DontRequireReceiver);
				} else {
					tStateEventSelect.BroadcastMessage("UnlockTrackById",i,SendMessageOptions.DontRequireReceiver);
				}
			}
			bool playMode = (PlayerPrefs.GetInt("PlayMode",PLAYMODE_PRACTICE) == PLAYMODE_PLAY);
			for (int i=0;i<TRACKCOUNT;++i) {
				int score =PlayerPrefs.GetInt("ValueScore" + i,-1);
				// A score is shown only in play mode, on an unlocked track that has a saved
				// ValueScore; every other track gets HideTrackScore.
				if (playMode && !trackIsLocked[i] && score > -1) {
					tStateEventSelect.BroadcastMessage("ShowTrackScore",i,SendMessageOptions.DontRequireReceiver);
				} else {
					tStateEventSelect.BroadcastMessage("HideTrackScore",i,SendMessageOptions.DontRequireReceiver);					
				}
			}
		}
		// Runs after the messages for each track, so its message for the next event is the last
		// one that track receives.
		HighlightNextEvent();
	}
	
	void HighlightNextEvent() {
		bool playMode = (PlayerPrefs.GetInt("PlayMode",PLAYMODE_PRACTICE) == PLAYMODE_PLAY);
		if (playMode) {
			// Example: in play mode at the first location with ValueScore0 and ValueScore1 saved,
			// next is 2, so track 2 gets LockTrackById.
			int next = GetNextEvent();
			tStateEventSelect.BroadcastMessage("LockTrackById",next,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Clears locks in memory only; the tl keys keep their values, so the next ReadLocks brings the
	/// saved locks back.
	/// </summary>
	void UnlockAllTracks() {
		for (int i=0;i<TRACKCOUNT;++i) {
			trackIsLocked[i] = false;
			tStateEventSelect.BroadcastMessage("HideTrackScore",i,SendMessageOptions.DontRequireReceiver);
		}
		if (tStateEventSelect != null) {
			tStateEventSelect.BroadcastMessage("UnlockTrack",SendMessageOptions.DontRequireReceiver);
		}
		HighlightNextEvent();
	}
	
	/// <summary>
	/// The chosen screen moves to x = 0 and receives OnStateSet, even if it was already current.
	/// Every other screen moves to x = 1000, so screens switch by position rather than by turning
	/// objects off.
	/// </summary>
	void SetState(int i) {
		nowState = i;
		for (int j=0;j<STATE_COUNT;++j) {
			Transform t = states[j];
			if (t != null) {
				if (nowState == j) {
					Vector3 pos = t.position;
					pos.x = 0;
					t.position = pos;
					t.BroadcastMessage("OnStateSet",SendMessageOptions.DontRequireReceiver);
				} else {
					Vector3 pos = t.position;
					pos.x = 1000;
					t.position = pos;
				}
			}
		}
	}
	
	/// <summary>
	/// b is false when the app resumes; the in-game help flag is then set again and focus handling
	/// starts over.
	/// </summary>
	void OnApplicationPause(bool b) {
		if (!b) {
			PlayerPrefs.SetInt("showInGameHelp",1);
			
			StartCoroutine(AppGainingFocus());
		}
	}
	
	/// <summary>
	/// nti 0 and eventBase 0 point at the first location's first race; EventLoc2 does the same with
	/// 10.
	/// </summary>
	void EventLoc1() {
		PlayerPrefs.SetInt("nti",0);
		PlayerPrefs.SetInt("EventLoc",0);
		eventBase = 0;
		SetState(STATE_EVENTSELECTLOC1);
	}
	
	void EventLoc2() {
		PlayerPrefs.SetInt("nti",10);
		PlayerPrefs.SetInt("EventLoc",1);
		eventBase = 10;
		SetState(STATE_EVENTSELECTLOC2);
	}
	
	void HowToPlay() {
		SetState(STATE_HOWTOPLAY);
	}
	
	static void Auth() {
	}
	
	void ResetHighscoreMode() {
		highscoreMode = HIGHSCOREMODE_READY;
	}
	
	public bool GetSubmitIsDone() {
		return submitIsDone;
	}
	
	/// <summary>
	/// Example: trackId 3 gives desertridge.race4, and trackId 12 gives snowypeak.race3.
	/// </summary>
	public static string GetLeaderboardCategoryId(int trackId) {
		string category;
		if (trackId < 10) {
			category = "desertridge.race" + (1+trackId);
		} else {
			category = "snowypeak.race" + (1+trackId-10);
		}
		return category;
	}
	
	/// <summary>
	/// Any EventLoc above 0 selects the second location's all-races board.
	/// </summary>
	public static string GetLeaderboardForLocation() {
		int eventLoc = PlayerPrefs.GetInt("EventLoc",0);
		string category;
		if (eventLoc > 0) {
			category = "snowypeak.allraces";
		} else {
			category = "desertridge.allraces";
		}
		return category;		
	}
	
	public static void staticReportScore(int trackId,int score) {
	}
	
	public IEnumerator SubmitHighScoresForLocation(int baseTrackIndex,int countTracks,string baseName) {
		yield return null;
	}

	public IEnumerator SubmitScores() {
		yield return null;
		// Only this line sets submitIsDone, which callers read through GetSubmitIsDone.
		submitIsDone = true;
	}
	
	void DispatchAfterAuth() {
	}
	
	void HighScores() {
	}
	
	void HighScoresForSelected() {
	}
	
	void HighScoresForLocation() {
	}
	
	void ShowAchievements() {
	}

	void Options() {
		SetState(STATE_OPTIONS);
	}
		
	void LocationComplete(int location) {
		if (location == 0) {
			SetState(STATE_LOC1SCORES);
		} else if (location == 1) {
			SetState(STATE_LOC2SCORES);
		}
	}
	
	/// <summary>
	/// Deletes ValueScore0 to ValueScore19 and CongratsShown, so a new run starts with no scores
	/// and can show the congratulations screen again.
	/// </summary>
	void ClearTrackScores() {
		int countFound = 0;
		int countLeft = 0;
		for (int i=0;i<TRACKCOUNT;++i) {
			if (PlayerPrefs.HasKey("ValueScore" + i)) {
				++countFound;
				PlayerPrefs.DeleteKey("ValueScore" + i);
			}
			if (PlayerPrefs.HasKey("ValueScore" + i)) {
				++countLeft;
			}
		}
		
		if (PlayerPrefs.HasKey("CongratsShown")) {
			PlayerPrefs.DeleteKey("CongratsShown");
		}
	}
	
	/// <summary>
	/// Order matters. Scores are cleared and locks reset in PlayerPrefs before UpdateLocks
	/// broadcasts them. UnlockAllTracks then frees every track in memory for this session while the
	/// saved tl keys stay locked.
	/// </summary>
	void Play() {
		tStateEventSelect.BroadcastMessage("HideSubmit",SendMessageOptions.DontRequireReceiver);
		ClearTrackScores();
		PlayerPrefs.SetInt("showInGameHelp",1);
		PlayerPrefs.SetInt("nti",0);
		SetPlayMode(PLAYMODE_PLAY);
		ResetLocks();
		UpdateLocks();
		UnlockAllTracks();
		SetState(STATE_LOCATIONSELECT);
	}
	
	/// <summary>
	/// Ids above 9 map to the second location; any other id, negative ones included, maps to the
	/// first.
	/// </summary>
	public static string GetLocationName(int trackId) {
		if (trackId > 9) {
			return locationNames[1];
		}
		return locationNames[0];
	}
	
	/// <summary>
	/// An id out of range gives an empty string instead of an index exception.
	/// </summary>
	public static string GetTrackName(int trackId) {
		if (trackId >= 0 && trackId < TRACKCOUNT) {
			return trackNames[trackId];
		}
		return string.Empty;
	}
	
	IEnumerator StartTrackCoroutine(int trackId) {
		// On the four listed device generations the race loads at once; on any other, the loading
		// screen stays up for 1.5 s first.
		if (
			iPhoneSettings.generation != iPhoneGeneration.iPhone &&
			iPhoneSettings.generation != iPhoneGeneration.iPhone3G &&
			iPhoneSettings.generation != iPhoneGeneration.iPodTouch1Gen && 
			iPhoneSettings.generation != iPhoneGeneration.iPodTouch2Gen) {
			yield return new WaitForSeconds(1.5f);
		}
		StartTrack(trackId);
	}
	
	/// <summary>
	/// The texts and the loading screen are set before the coroutine, so they show during any wait.
	/// </summary>
	void StartTrackWithLoadingScreen(int trackId) {
		tmLoadingLocationName.text = GetLocationName(trackId);
		tmLoadingRaceName.text     = GetTrackName(trackId);
		SetState(STATE_LOADING);
		StartCoroutine(StartTrackCoroutine(trackId));
	}
	
	/// <summary>
	/// Reads the current location's ten scores, with int.MaxValue marking a missing one. If all ten
	/// are present, it shows the total and starts SubmitScores; if any is missing, it leaves
	/// through ExitGame.
	/// </summary>
	void ShowFinalScores() {
		int eventLoc = PlayerPrefs.GetInt("EventLoc",0);
		int baseTrack = 0;
		switch (eventLoc) {
		case 1:
			tmFinalScoreLocation.text = locationNames[1];
			baseTrack = 10;
			break;
		default:
			tmFinalScoreLocation.text = locationNames[0];
			break;
		}
		
		int sum = 0;
		bool badFound = false;
		for (int i=0;i<10;++i) {
			// Example: at the second location, i = 2 reads ValueScore12 and DispScore12; if the
			// score is present, the row reads "3 - " followed by the stored display text.
			int score = PlayerPrefs.GetInt("ValueScore" + (i+baseTrack),int.MaxValue);
			string disp = PlayerPrefs.GetString("DispScore" + (i+baseTrack),"?");
			if (score != int.MaxValue) {
				sum += score;
				// tmFinalScoreRace needs at least ten entries, one per race.
				tmFinalScoreRace[i].text = string.Empty + (i+1) + " - " + disp;
			} else {
				badFound = true;
			}
		}
		if (!badFound) {
			tmFinalScore.text = "FINAL SCORE - " + GameClock.GetDisplayForTime(sum);
			StartCoroutine(SubmitScores());
			SetState(STATE_FINALSCORE);
		} else {
			ExitGame();
		}
	}
	
	/// <summary>
	/// Saves nextStart, ti and nti, then loads the scene; an id outside 0 to 19 only writes
	/// nextStart and loads nothing.
	/// </summary>
	static void StartTrack(int trackId) {
		PlayerPrefs.SetInt("nextStart",trackId);
		// Each case sets ti to the id and nti to the following id. The last race of each location
		// sets nti to -10, which UnlockNextTrack ignores because it acts only on values above -1.
		// The second location's scene names are not in id order, so this switch alone maps ids to
		// scenes.
		switch (trackId) {
		case 0:
			SetTrackIndex(0);
			SetNextTrackIndex(1);
			Application.LoadLevel("DesertRidge1");
			break;
		case 1:
			SetTrackIndex(1);
			SetNextTrackIndex(2);
			Application.LoadLevel("DesertRidge2");
			break;
		case 2:
			SetTrackIndex(2);
			SetNextTrackIndex(3);
			Application.LoadLevel("DesertRidge3");
			break;
		case 3:
			SetTrackIndex(3);
			SetNextTrackIndex(4);
			Application.LoadLevel("DesertRidge4");
			break;
		case 4:
			SetTrackIndex(4);
			SetNextTrackIndex(5);
			Application.LoadLevel("DesertRidge5");
			break;
		case 5:
			SetTrackIndex(5);
			SetNextTrackIndex(6);
			Application.LoadLevel("DesertRidge6");
			break;
		case 6:
			SetTrackIndex(6);
			SetNextTrackIndex(7);
			Application.LoadLevel("DesertRidge7");
			break;
		case 7:
			SetTrackIndex(7);
			SetNextTrackIndex(8);
			Application.LoadLevel("DesertRidge8");
			break;
		case 8:
			SetTrackIndex(8);
			SetNextTrackIndex(9);
			Application.LoadLevel("DesertRidge9");
			break;
		case 9:
			SetTrackIndex(9);
			SetNextTrackIndex(-10);
			Application.LoadLevel("DesertRidge10");
			break;
		case 10:
			SetTrackIndex(10);
			SetNextTrackIndex(11);
			Application.LoadLevel("SnowyPeak10");
			break;
		case 11:
			SetTrackIndex(11);
			SetNextTrackIndex(12);
			Application.LoadLevel("SnowyPeak9");
			break;
		case 12:
			SetTrackIndex(12);
			SetNextTrackIndex(13);
			Application.LoadLevel("SnowyPeak3");
			break;
		case 13:
			SetTrackIndex(13);
			SetNextTrackIndex(14);
			Application.LoadLevel("SnowyPeak8");
			break;
		case 14:
			SetTrackIndex(14);
			SetNextTrackIndex(15);
			Application.LoadLevel("SnowyPeak6");
			break;
		case 15:
			SetTrackIndex(15);
			SetNextTrackIndex(16);
			Application.LoadLevel("SnowyPeak4");
			break;
		case 16:
			SetTrackIndex(16);
			SetNextTrackIndex(17);
			Application.LoadLevel("SnowyPeak7");
			break;
		case 17:
			SetTrackIndex(17);
			SetNextTrackIndex(18);
			Application.LoadLevel("SnowyPeak5");
			break;
		case 18:
			SetTrackIndex(18);
			SetNextTrackIndex(19);
			Application.LoadLevel("SnowyPeak1");
			break;
		case 19:
			SetTrackIndex(19);
			SetNextTrackIndex(-10);
			Application.LoadLevel("SnowyPeak2");
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Each handler ignores a locked track and otherwise opens the get-ready screen; the Loc1
	/// handlers use ids 0 to 9 and the Loc2 handlers 10 to 19.
	/// </summary>
	void LoadLoc1Race1() { if (trackIsLocked[0]) { return; } GetReadyTrack(0); }
	void LoadLoc1Race2() { if (trackIsLocked[1]) { return; } GetReadyTrack(1); }
	void LoadLoc1Race3() { if (trackIsLocked[2]) { return; } GetReadyTrack(2); }
	void LoadLoc1Race4() { if (trackIsLocked[3]) { return; } GetReadyTrack(3); }
	void LoadLoc1Race5() { if (trackIsLocked[4]) { return; } GetReadyTrack(4); }
	void LoadLoc1Race6() { if (trackIsLocked[5]) { return; } GetReadyTrack(5); }
	void LoadLoc1Race7() { if (trackIsLocked[6]) { return; } GetReadyTrack(6); }
	void LoadLoc1Race8() { if (trackIsLocked[7]) { return; } GetReadyTrack(7); }
	void LoadLoc1Race9() { if (trackIsLocked[8]) { return; } GetReadyTrack(8); }
	void LoadLoc1Race10(){ if (trackIsLocked[9]) { return; } GetReadyTrack(9); }
	
	void LoadLoc2Race1() { if (trackIsLocked[10]) { return; } GetReadyTrack(10); }
	void LoadLoc2Race2() { if (trackIsLocked[11]) { return; } GetReadyTrack(11); }
	void LoadLoc2Race3() { if (trackIsLocked[12]) { return; } GetReadyTrack(12); }
	void LoadLoc2Race4() { if (trackIsLocked[13]) { return; } GetReadyTrack(13); }
	void LoadLoc2Race5() { if (trackIsLocked[14]) { return; } GetReadyTrack(14); }
	void LoadLoc2Race6() { if (trackIsLocked[15]) { return; } GetReadyTrack(15); }
	void LoadLoc2Race7() { if (trackIsLocked[16]) { return; } GetReadyTrack(16); }
	void LoadLoc2Race8() { if (trackIsLocked[17]) { return; } GetReadyTrack(17); }
	void LoadLoc2Race9() { if (trackIsLocked[18]) { return; } GetReadyTrack(18); }
	void LoadLoc2Race10(){ if (trackIsLocked[19]) { return; } GetReadyTrack(19); }

	static void SetTrackIndex(int i) {
		PlayerPrefs.SetInt("ti",i);
	}
	
	static void SetNextTrackIndex(int i) {
		PlayerPrefs.SetInt("nti",i);
	}
	
	/// <summary>
	/// Returns the first id in the current location that has no saved ValueScore.
	/// </summary>
	public static int GetNextEvent() {
		
		int adjust = 0;
		if (PlayerPrefs.GetInt("EventLoc",0) == 1) {
			adjust = 10;
		}
		
		int i = adjust;
		// Example: at the second location with ValueScore10 to ValueScore12 saved, the loop stops
		// at i = 13 and the result is 10 + 3 = 13.
		for (;i<10+adjust;++i) {
			int v = PlayerPrefs.GetInt("ValueScore" + i,-1);
			if (v == -1) {
				break;
			}
		}
		// All ten scored: back to the location's first race.
		return adjust + i % 10;
	}
	
	void BackToEventSelect() {
		int eventLoc = PlayerPrefs.GetInt("EventLoc",0);
		if (eventLoc == 1) {
			SetState(STATE_EVENTSELECTLOC2);
		} else {
			SetState(STATE_EVENTSELECTLOC1);
		}
	}
	
	/// <summary>
	/// LocalBest and ValueScore default to int.MaxValue, so each text falls back to a placeholder
	/// when its key is absent.
	/// </summary>
	void GetReadyTrack(int id) {
		selectedTrackId = id;
		int localBest = PlayerPrefs.GetInt("LocalBest" + id,int.MaxValue);
		if (localBest < int.MaxValue) {
			tmGetReadyLocalBestTime.text = GameClock.GetDisplayForTime(localBest);
		} else {
			tmGetReadyLocalBestTime.text = "NO SCORE YET!";			
		}
		tmGetReadyRaceName.text      = GetTrackName(id);
		tmGetReadyLocationName.text  = GetLocationName(id);
		int score = PlayerPrefs.GetInt("ValueScore" + id,int.MaxValue);
		if (score < int.MaxValue) {
			tmGetReadyCurrentScore.text = "SCORE  " + GameClock.GetDisplayForTime(score);
		} else {
			tmGetReadyCurrentScore.text = "PRESS START!";
		}
		SetState(STATE_GETREADY);
	}
	
	void StartNextEvent() {
		int evt = GetNextEvent();
		GetReadyTrack(evt);
	}
	
	void LoadSelectedEvent() {
		StartTrackWithLoadingScreen(selectedTrackId);
	}
	
	void MainFromOptions() {
		SetState(STATE_MAIN);
	}
	
	/// <summary>
	/// Clears nextStart, relocks every track except the first of each location in both PlayerPrefs
	/// and memory, refreshes the buttons and shows the main screen.
	/// </summary>
	void ExitGame() {
		PlayerPrefs.SetInt("nextStart",0);
		ResetLocks();
		UpdateLocks();
		SetState(STATE_MAIN);
	}
	
	/// <summary>
	/// Acts only in play mode: it clears the saved lock of the track held in nti and records that
	/// track as nextStart. Example: after starting track 2, nti is 3, so tl3 becomes 0.
	/// </summary>
	public static void UnlockNextTrack() {
		if (PlayerPrefs.GetInt("PlayMode",PLAYMODE_PRACTICE) == PLAYMODE_PLAY) {
			int nextTrack = PlayerPrefs.GetInt("nti",-1);
			if (nextTrack > -1) {
				PlayerPrefs.SetInt("tl" + nextTrack,0);
				PlayerPrefs.SetInt("nextStart",nextTrack);
			}
		}
	}
	
	/// <summary>
	/// Counts the restart in resets, which Start clears, then loads the scene for the saved ti
	/// again.
	/// </summary>
	public static void RestartTrack() {
		int resets = PlayerPrefs.GetInt("resets",0);
		resets++;
		PlayerPrefs.SetInt("resets",resets);
		int trackIndex = PlayerPrefs.GetInt("ti",-1);
		if (trackIndex == -1) {
			Application.LoadLevel("MainMenu");
		}
		StartTrack(trackIndex);
	}
	
	void ConnectGameCenterManager() {
	}
	
	void DisconnectGameCenterEvents() {
	}
	
	void OnDisable() {
		DisconnectGameCenterEvents();
	}
	
	void playerAuthenticated() 
	{
		Debug.Log( "playerAuthenticated" );
		DispatchAfterAuth();
	}
	
	/// <summary>
	/// A failed sign-in puts highscoreMode back to READY.
	/// </summary>
	void playerFailedToAuthenticate( string error ) 
	{
		Debug.Log( "playerFailedToAuthenticate" + error);
		highscoreMode = HIGHSCOREMODE_READY;
	}
	
	
	void playerLoggedOut()
	{ }
	
	
	void loadPlayerDataFailed( string error )
	{ }
	
	
	void loadCategoryTitlesFailed( string error )
	{ }

	void retrieveScoresFailed( string error )
	{ }
	
	void retrieveScoresForPlayerIdFailed( string error )
	{ }
	
	void reportScoreFinished()
	{ 
		submitState = STATE_READY;
	}
	
	void reportScoreFailed( string error )
	{ 
		submitState = STATE_READY;
	}
	
	void retrieveAchievementMetadataFailed( string error )
	{ }
	
	void resetAchievementsFinished()
	{ }
	
	void resetAchievementsFailed( string error )
	{ }
	
	void loadAchievementsFailed(string error)
	{}
	
	/// <summary>
	/// This callback and reportAchievementFailed end the wait in TryToSubmitOne; only DONE leads
	/// CleanupSubmit to delete the key.
	/// </summary>
	void reportAchievementFinished() {
		reportAchievementState = REPORTINGACHIEVEMENT_DONE;
	}

	void reportAchievementFailed( string error ) {
		reportAchievementState = REPORTINGACHIEVEMENT_FAIL;
	} 
}
