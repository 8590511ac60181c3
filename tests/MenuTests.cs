/*
 * Exercises the main menu's screens, race selection, scores and saved progress through the engine
 * loop. Menu fills each public Transform field of MainMenuController with a state root carrying a
 * TextMesh and NextRaceText, and each TextMesh field with its own object. Shown names the root at
 * x 0, which is the screen on view. Tests send the menu its button messages by name and read
 * TextMesh texts, sprite animations, PlayerPrefs and Host.loadedLevel. Scores are hundredths of a
 * second, so 12345 reads 02:03.45.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : Scene {
	MainMenuController mmc;

	// the menu scene: a state root for each Transform field, each telling its OnStateSet through a NextRaceText
	MainMenuController Menu() {
		mmc = Add<MainMenuController>("Menu");
		foreach (FieldInfo f in typeof(MainMenuController).GetFields()) {
			if (f.FieldType == typeof(Transform)) {
				GameObject root = Obj(f.Name);
				root.AddComponent<TextMesh>();
				root.AddComponent<NextRaceText>();
				f.SetValue(mmc, root.transform);
			} else if (f.FieldType == typeof(TextMesh)) {
				f.SetValue(mmc, Add<TextMesh>(f.Name));
			}
		}
		mmc.tmFinalScoreRace = Enumerable.Range(0, 10).Select(i => Add<TextMesh>("Race" + i)).ToArray();
		return mmc;
	}

	/// <summary>
	/// Single throws unless exactly one root sits at x 0, so each check also proves the other
	/// screens were moved away.
	/// </summary>
	string Shown() {
		return typeof(MainMenuController).GetFields().Where(f => f.FieldType == typeof(Transform))
			.Single(f => ((Transform)f.GetValue(mmc)).position.x == 0).Name;
	}

	[Fact]
	public void LoaderStaysWhenTheUrlDoesNotAnswerOk() {
		// Port 0 makes the system pick a free port, which is released for HttpListener to take;
		// the server answers one request with the body "not ok".
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		server.GetContextAsync().ContinueWith(t => {
			byte[] body = System.Text.Encoding.UTF8.GetBytes("not ok");
			t.Result.Response.OutputStream.Write(body, 0, body.Length);
			t.Result.Response.Close();
		});
		LoaderVerify loader = Add<LoaderVerify>("Loader");
		loader.url = "http://127.0.0.1:" + port + "/st.txt";
		Load();
		// Console output is captured so the loader's print can be checked. It is restored in
		// finally, and the server closed, even if a frame throws.
		System.IO.TextWriter console = Console.Out;
		System.IO.StringWriter printed = new System.IO.StringWriter();
		Console.SetOut(printed);
		try {
			Host.Frame(0.02f);
			// Frames run until the loader's coroutine ends, at most 500 of them with 10 ms pauses,
			// which gives the request about five seconds.
			for (int i = 0; i < 500 && Host.Running(loader); i++) {
				System.Threading.Thread.Sleep(10);
				Host.Frame(0.02f);
			}
		} finally {
			Console.SetOut(console);
			server.Close();
		}
		Assert.False(Host.Running(loader));
		Assert.Contains("not ok", printed.ToString());
		Assert.Null(Host.loadedLevel);
	}

	[Fact]
	public void NotGenuineApplicationIsAskedToQuit() {
		Menu();
		Load();
		Host.Frame(0.02f);
		// iPhoneUtils reports the application as not genuine, so the menu asks to quit in its
		// first frame.
		Assert.True(Host.quitAsked);
	}

	[Fact]
	public void ButtonMessagesShowTheirScreens() {
		Menu();
		Load();
		Run(0.1f);
		Assert.Equal("tStateMain", Shown());
		Assert.Equal(1000, mmc.tStateOptions.position.x);
		// Each step clears the target screen's text first, so text starting with RACE proves that
		// screen received its OnStateSet.
		foreach (string[] step in new[] {
			new[] { "Options", "tStateOptions" }, new[] { "MainFromOptions", "tStateMain" }, new[] { "HowToPlay", "tStateHowToPlay" },
			new[] { "Play", "tStateLocSelect" }, new[] { "EventLoc2", "tStateEventSelect2" }, new[] { "BackToEventSelect", "tStateEventSelect2" },
			new[] { "EventLoc1", "tStateEventSelect" }, new[] { "ExitGame", "tStateMain" } }) {
			TextMesh said = ((Transform)typeof(MainMenuController).GetField(step[1]).GetValue(mmc)).GetComponent<TextMesh>();
			said.text = "";
			mmc.SendMessage(step[0]);
			Assert.Equal(step[1], Shown());
			Assert.StartsWith("RACE", said.text);
		}
		mmc.SendMessage("Play");
		// Escape from the location select returns to the main screen.
		Key(KeyCode.Escape);
		Assert.Equal("tStateMain", Shown());
	}

	[Fact]
	public void RaceSelectionShowsGetReadyOrRefusesALockedTrack() {
		Menu();
		PlayerPrefs.SetInt("ValueScore0", 12345);
		PlayerPrefs.SetInt("LocalBest0", 12000);
		Load();
		Host.Frame(0.02f);
		// Race 2 of the first location is refused and the menu stays on the main screen, while
		// race 1 opens Get Ready.
		mmc.SendMessage("LoadLoc1Race2");
		Assert.Equal("tStateMain", Shown());
		mmc.SendMessage("LoadLoc1Race1");
		Assert.Equal("tStateGetReady", Shown());
		// 12000 and 12345 hundredths read 02:00.00 and 02:03.45; StartNextEvent then moves to race
		// 2, which has no best time and no score.
		Assert.Equal(new[] { "DESERT RIDGE", "RACE 1", "02:00.00", "SCORE  02:03.45" },
			new[] { mmc.tmGetReadyLocationName, mmc.tmGetReadyRaceName, mmc.tmGetReadyLocalBestTime, mmc.tmGetReadyCurrentScore }.Select(tm => tm.text));
		mmc.SendMessage("StartNextEvent");
		Assert.Equal(new[] { "RACE 2", "NO SCORE YET!", "PRESS START!" },
			new[] { mmc.tmGetReadyRaceName, mmc.tmGetReadyLocalBestTime, mmc.tmGetReadyCurrentScore }.Select(tm => tm.text));
		Key(KeyCode.Escape);
		Assert.Equal("tStateEventSelect", Shown());
		PlayerPrefs.SetInt("EventLoc", 1);
		for (int i = 10; i < 20; i++) PlayerPrefs.SetInt("ValueScore" + i, 100);
		mmc.SendMessage("StartNextEvent");
		Assert.Equal("SNOWY PEAK RACE 1", mmc.tmGetReadyLocationName.text + " " + mmc.tmGetReadyRaceName.text);
	}

	[Fact]
	public void EventSelectButtonsShowScoresNamesAndLocks() {
		Menu();
		PlayerPrefs.SetInt("cont", 1);
		PlayerPrefs.SetInt("PlayMode", 1);
		// 7020 hundredths read 01:10.20 on the scored race's button and on the eight-digit clock.
		// The unscored race shows RACE 2, and the lock shows for track 1 but not track 2.
		PlayerPrefs.SetInt("ValueScore0", 7020);
		Transform select = mmc.tStateEventSelect;
		RaceButtonText scored = Add<RaceButtonText>("Race1", select);
		RaceButtonText unscored = Add<RaceButtonText>("Race2", select);
		unscored.trackId = 1;
		foreach (RaceButtonText b in new[] { scored, unscored }) {
			Sprite<PackedSprite>(b.gameObject);
			Add<Renderer>("Text", b.transform).gameObject.AddComponent<TextMesh>().gameObject.AddComponent<DropShadow>();
		}
		Transform button = Obj("Button1", select).transform;
		ClockDisplay cd = Add<ClockDisplay>("Score", button);
		cd.gameObject.AddComponent<SpriteManager>();
		cd.gameObject.AddComponent<TrackButtonScore>();
		// Eight digit sprites make up the clock that Clock reads back.
		cd.ps = Enumerable.Range(0, 8).Select(i => Sprite<PackedSprite>(Obj("Digit" + i, cd.transform), Digits)).ToArray();
		PackedSprite name = Sprite<PackedSprite>(Obj("Name", button));
		name.gameObject.AddComponent<TrackButtonName>();
		PackedSprite lock2 = Sprite<PackedSprite>(Obj("Lock2", select));
		lock2.gameObject.AddComponent<TrackButtonLock>().trackID = 1;
		PackedSprite lock3 = Sprite<PackedSprite>(Obj("Lock3", select));
		lock3.gameObject.AddComponent<TrackButtonLock>().trackID = 2;
		Load();
		Host.Frame(0.02f);
		Assert.Equal("tStateEventSelect", Shown());
		Assert.Equal("RACE 2", select.GetComponent<TextMesh>().text);
		Assert.Equal("01:10.20", scored.GetComponentInChildren<TextMesh>().text);
		Assert.Equal(0.75f, scored.GetComponent<PackedSprite>().color.r);
		Assert.Equal("RACE 2", unscored.GetComponentInChildren<TextMesh>().text);
		Assert.Equal("01:10.20", Clock(cd.ps));
		Assert.True(cd.renderer.enabled);
		Assert.True(name.hidden);
		Assert.False(lock2.hidden);
		Assert.True(lock3.hidden);
		// With the score removed, ExitGame hides the clock and shows the name and the track 2
		// lock.
		PlayerPrefs.DeleteKey("ValueScore0");
		mmc.SendMessage("ExitGame");
		Assert.False(cd.renderer.enabled);
		Assert.False(name.hidden);
		Assert.False(lock3.hidden);
	}

	[Fact]
	public void SelectedEventLoadsItsTrackAfterTheLoadingScreen() {
		Menu();
		PlayerPrefs.SetInt("tl11", 0);
		Load();
		Host.Frame(0.02f);
		mmc.SendMessage("LoadLoc2Race2");
		mmc.SendMessage("LoadSelectedEvent");
		Assert.Equal("tStateLoading", Shown());
		Assert.Equal("SNOWY PEAK RACE 2", mmc.tmLoadingLocationName.text + " " + mmc.tmLoadingRaceName.text);
		// The loading screen holds for between 1.4 and 1.6 seconds, then SnowyPeak9 loads with ti
		// 11 and nti 12. The load empties the scene at the end of that frame, so mmc compares as
		// destroyed.
		Run(1.4f);
		Assert.Null(Host.loadedLevel);
		Run(0.2f);
		Assert.Equal("SnowyPeak9", Host.loadedLevel);
		Assert.Equal(11, PlayerPrefs.GetInt("ti"));
		Assert.Equal(12, PlayerPrefs.GetInt("nti"));
		Assert.False(mmc);
	}

	[Fact]
	public void TenScoresOfALocationEndInFinalScores() {
		Menu();
		ScoreDlgController dlg = mmc.tStateLoc2Scores.gameObject.AddComponent<ScoreDlgController>();
		dlg.mmc = mmc;
		dlg.msgText = Sprite<PackedSprite>(Obj("Msg"), "Congrats", "Scores");
		dlg.moreEndButton = Sprite<PackedSprite>(Obj("More"), "More", "End");
		PlayerPrefs.SetInt("cont", 1);
		PlayerPrefs.SetInt("EventLoc", 1);
		// Scores 1010 to 1019 sum to 10145 hundredths, the 01:41.45 final score; race 10 shows
		// DispScore19.
		for (int i = 10; i < 20; i++) {
			PlayerPrefs.SetInt("ValueScore" + i, 1000 + i);
			PlayerPrefs.SetString("DispScore" + i, "00:10." + i);
		}
		Load();
		Host.Frame(0.02f);
		Assert.Equal("tStateLoc2Scores", Shown());
		Assert.Equal("SNOWY PEAK", mmc.tmFinalScoreLocation.text);
		Assert.Equal("FINAL SCORE - 01:41.45", mmc.tmFinalScore.text);
		Assert.Equal("10 - 00:10.19", mmc.tmFinalScoreRace[9].text);
		Assert.Equal("Congrats More", Anim(dlg.msgText) + " " + Anim(dlg.moreEndButton));
		// The first More turns Congrats and More into Scores and End; the second opens the final
		// score screen.
		dlg.SendMessage("More");
		Assert.Equal("Scores End", Anim(dlg.msgText) + " " + Anim(dlg.moreEndButton));
		dlg.SendMessage("More");
		Assert.Equal("tStateFinalScore", Shown());
	}

	[Fact]
	public void SeasonRulesForScoresLocksAndResets() {
		Menu();
		PlayerPrefs.SetInt("cont", 1);
		PlayerPrefs.SetInt("CongratsShown", 1);
		for (int i = 0; i < 9; i++) PlayerPrefs.SetInt("ValueScore" + i, 100);
		Load();
		Host.Frame(0.02f);
		// cont 1 with nine scores opens the event select, and cont is cleared once read.
		Assert.Equal("tStateEventSelect", Shown());
		Assert.Equal(0, PlayerPrefs.GetInt("cont"));

		PlayerPrefs.SetInt("nti", 4);
		// Without PlayMode 1, UnlockNextTrack leaves tl4 unset; with it, tl4 becomes 0 and
		// nextStart becomes 4.
		MainMenuController.UnlockNextTrack();
		Assert.Equal(1, PlayerPrefs.GetInt("tl4", 1));
		PlayerPrefs.SetInt("PlayMode", 1);
		MainMenuController.UnlockNextTrack();
		Assert.Equal(0, PlayerPrefs.GetInt("tl4", 1));
		Assert.Equal(4, PlayerPrefs.GetInt("nextStart"));

		// Play clears the scores and CongratsShown and sets tl4 to 1. Race 5 then opens Get Ready,
		// but after ExitGame the same request leaves the menu on the main screen.
		mmc.SendMessage("Play");
		Assert.False(PlayerPrefs.HasKey("ValueScore0") || PlayerPrefs.HasKey("CongratsShown"));
		Assert.Equal(1, PlayerPrefs.GetInt("tl4"));
		mmc.SendMessage("LoadLoc1Race5");
		Assert.Equal("tStateGetReady", Shown());
		mmc.SendMessage("ExitGame");
		mmc.SendMessage("LoadLoc1Race5");
		Assert.Equal("tStateMain", Shown());

		PlayerPrefs.SetInt("ti", 9);
		// Each RestartTrack counts one reset; with ti 9 it loads DesertRidge10 and stores nti as
		// -10.
		MainMenuController.RestartTrack();
		MainMenuController.RestartTrack();
		Assert.Equal(2, PlayerPrefs.GetInt("resets"));
		Assert.Equal("DesertRidge10", Host.loadedLevel);
		Assert.Equal(-10, PlayerPrefs.GetInt("nti"));
	}

	[Fact]
	public void HelpDialogWalksThroughTheTipsAndGreetsBackLater() {
		Menu();
		Func<HelpDialogController> help = () => {
			TextMesh more = Add<TextMesh>("More");
			more.gameObject.AddComponent<Renderer>();
			more.gameObject.AddComponent<DropShadow>();
			HelpDialogController h = Add<HelpDialogController>("Help");
			h.mmc = mmc;
			h.moreEndButton = more;
			h.dlgText = Sprite<PackedSprite>(Obj("Text"), new[] { "Hello", "Back", "Bye" }.Concat(Enumerable.Range(1, 12).Select(i => "Tip" + i)).ToArray());
			h.helpGirl = Sprite<PackedSprite>(Obj("Girl"), "Still", "Happy", "Secret", "Concern", "Shock");
			return h;
		};
		HelpDialogController dlg = help();
		Load();
		Host.Frame(0.02f);
		Assert.Equal("Hello MORE...", Anim(dlg.dlgText) + " " + dlg.moreEndButton.text);
		// Twelve More messages show Tip1 to Tip12, each with a pose of the helper; one more shows
		// Bye with END., and after HowToPlay a further More returns to the main screen.
		string[] seen = Enumerable.Range(0, 12).Select(i => { dlg.SendMessage("More"); return Anim(dlg.dlgText) + " " + Anim(dlg.helpGirl); }).ToArray();
		Assert.Equal("Tip1 Happy", seen[0]);
		Assert.Equal("Tip7 Shock", seen[6]);
		Assert.Equal("Tip12 Concern", seen[11]);
		dlg.SendMessage("More");
		Assert.Equal("Bye END.", Anim(dlg.dlgText) + " " + dlg.moreEndButton.text);
		mmc.SendMessage("HowToPlay");
		dlg.SendMessage("More");
		Assert.Equal("tStateMain", Shown());

		// Loading a level and running its frame empties the scene but keeps PlayerPrefs, so the
		// rebuilt menu's help greets with Back instead of Hello.
		Application.LoadLevel("MainMenu");
		Host.Frame(0.02f);
		Menu();
		dlg = help();
		Load();
		Host.Frame(0.02f);
		Assert.Equal("Back", Anim(dlg.dlgText));
	}
}
