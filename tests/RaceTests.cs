/*
 * Drives the race UI through scripted frames and checks what it leaves on screen and in
 * PlayerPrefs: the clock's timing and saved scores, finishing a stage, pausing, help, exits and
 * achievements. Each test builds inactive objects with the Scene helpers, sets PlayerPrefs, then
 * calls Load, so values set before Load are what the components see when they start. Time passes
 * only through Run and Host.Frame, and Run steps 1/32 s frames, so the elapsed times in the
 * asserts are exact.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : Scene {
	Transform ui;
	GameUiController gui;
	AchievementMgr am;
	AchievementNotification toast;

	// the race's @Ui: its controller, the achievements with their toast 10 high at y 100, and the clock
	GameClock Ui() {
		ui = Obj("@Ui").transform;
		gui = ui.gameObject.AddComponent<GameUiController>();
		am = Add<AchievementMgr>("@AchievementMgr", ui);
		toast = Add<AchievementNotification>("Toast", ui, 0, 100);
		Sprite<PackedSprite>(toast.gameObject).height = 10;
		am.notification = toast;
		gui.am = am;
		GameClock clock = Add<GameClock>("GameClock", ui);
		// Eight digit sprites, each able to play the digits, Dot and Colon, which Clock reads back
		// as text such as 01:01.50.
		clock.ps = Enumerable.Range(0, 8).Select(i => Sprite<PackedSprite>(Obj("Digit" + i, clock.transform), Digits)).ToArray();
		return clock;
	}

	[Fact]
	public void ClockRunsFromTheStartTriggerAndSavesTheTime() {
		GameClock clock = Ui();
		StartTrigger start = Add<StartTrigger>("Start");
		Collider car = Player();
		// ti selects the track, and the saved keys below end in 3 to match.
		PlayerPrefs.SetInt("ti", 3);
		Load();
		// Half a second before the start trigger, which must not count toward the time.
		Run(0.5f);
		start.SendMessage("OnTriggerEnter", car);
		// 61.5 s is exactly 1968 frames of 1/32 s, shown as minutes:seconds.hundredths.
		Run(61.5f);
		Assert.Equal("01:01.50", Clock(clock.ps));
		clock.SendMessage("StageComplete");
		Assert.Equal("01:01.50", PlayerPrefs.GetString("DispScore3"));
		// Scores are stored in hundredths of a second, so 61.5 s gives 6150, and with no earlier
		// best it also becomes LocalBest3.
		Assert.Equal(6150, PlayerPrefs.GetInt("ValueScore3"));
		Assert.Equal(6150, PlayerPrefs.GetInt("LocalBest3"));
	}

	[Fact]
	public void ClockRules() {
		// 123456 hundredths is 1234.56 s, that is 20 minutes 34.56 seconds.
		Assert.Equal("20:34.56", GameClock.GetDisplayForTime(123456));
		GameClock clock = Ui();
		Collider stranger = Add<Collider>("Bush");
		StartTrigger start = Add<StartTrigger>("Start");
		// With no ti set, the keys in this test end in 1.
		PlayerPrefs.SetInt("LocalBest1", 100);
		Load();
		// A collider off the player's layer 8 does not start the clock, so the StageComplete below
		// saves nothing.
		start.SendMessage("OnTriggerEnter", stranger);
		Run(1);
		clock.SendMessage("StageComplete");
		Assert.False(PlayerPrefs.HasKey("ValueScore1"));
		ui.BroadcastMessage("StartClock");
		Run(2);
		// A second StartClock does not restart the count: the saved score is the 2 s since the
		// first one.
		ui.BroadcastMessage("StartClock");
		clock.SendMessage("StageComplete");
		Run(1);
		// A later StageComplete leaves the saved 200 in place rather than 300, and 200 is slower
		// than the stored best of 100, which stays.
		clock.SendMessage("StageComplete");
		Assert.Equal(200, PlayerPrefs.GetInt("ValueScore1"));
		Assert.Equal(100, PlayerPrefs.GetInt("LocalBest1"));
	}

	[Fact]
	public void FinishCompletesTheStageUnlocksTheNextTrackAndReturnsToTheMenu() {
		Ui();
		PackedSprite done = Sprite<PackedSprite>(Obj("StageComplete", ui));
		InGameButtons buttons = Add<InGameButtons>("Buttons", ui, 1, 0);
		GasController truck = Truck();
		FinishTrigger finish = Add<FinishTrigger>("Finish");
		Collider car = Player();
		PlayerPrefs.SetInt("PlayMode", 1);
		PlayerPrefs.SetInt("ti", 2);
		PlayerPrefs.SetInt("nti", 3);
		Load();
		Run(0.5f);
		Assert.True(done.hidden);
		ui.BroadcastMessage("StartClock");
		// Losing one wheel before the finish earns Main.LimpingDogTruck, checked below.
		truck.transform.Find("wheelLF").SendMessage("OnJointBreak", 300f);
		finish.SendMessage("OnTriggerEnter", car);
		Run(0.25f);
		Assert.False(done.hidden);
		Assert.Equal(5, buttons.transform.position.x);
		Assert.True(PlayerPrefs.HasKey("DispScore2"));
		Assert.Equal(0, PlayerPrefs.GetInt("tl3", 1));
		Assert.Equal(1, PlayerPrefs.GetInt("Main.LimpingDogTruck"));
		// The race key counts from ti + 1: ti 2 gives DesertRidgeRace3, as ti 9 gives
		// DesertRidgeRace10 in a later test.
		Assert.Equal(1, PlayerPrefs.GetInt("DesertRidgeRace3"));
		Assert.True(am.isShowingNotification());
		// The menu is not yet loaded 3.25 s after the finish, but is by 4.75 s.
		Run(3);
		Assert.Null(Host.loadedLevel);
		Run(1.5f);
		Assert.Equal("MainMenu", Host.loadedLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("cont"));
	}

	[Fact]
	public void WheelsLeftAtTheFinishGiveTheirAchievement() {
		Ui();
		GasController truck = Truck();
		Load();
		Run(0.1f);
		// Two lost wheels earn Main.PlowTruck and neither of the other truck achievements.
		foreach (string wheel in new[] { "wheelLF", "wheelRF" }) truck.transform.Find(wheel).SendMessage("OnJointBreak", 300f);
		ui.BroadcastMessage("StageComplete");
		Run(0.25f);
		Assert.Equal(1, PlayerPrefs.GetInt("Main.PlowTruck"));
		Assert.False(PlayerPrefs.HasKey("Main.ZombieTruck") || PlayerPrefs.HasKey("Main.LimpingDogTruck"));
	}

	[Fact]
	public void PauseStopsTimeAndContinueRestoresIt() {
		Ui();
		PauseMenu menu = Add<PauseMenu>("Pause", ui);
		menu.gameObject.AddComponent<Renderer>();
		InGameButtons buttons = Add<InGameButtons>("Buttons", ui, 1, 0);
		PlayerPrefs.SetInt("ti", 0);
		Load();
		Host.Frame(0.02f);
		Assert.Equal(2000, menu.transform.localPosition.x);
		// Menu pauses: the menu moves on screen, time stops, the buttons shift to x 5 and the
		// pause count rises; Escape undoes each of these.
		Key(KeyCode.Menu);
		Assert.Equal(0, menu.transform.localPosition.x);
		Assert.True(menu.renderer.enabled);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(5, buttons.transform.position.x);
		Assert.Equal(1, PlayerPrefs.GetInt("pauses"));
		Key(KeyCode.Escape);
		Assert.Equal(2000, menu.transform.localPosition.x);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, buttons.transform.position.x);
		// Retry counts a reset and reloads the level for ti 0, DesertRidge1.
		gui.SendMessage("Retry");
		Assert.Equal(1, PlayerPrefs.GetInt("resets"));
		Assert.Equal("DesertRidge1", Host.loadedLevel);
	}

	[Fact]
	public void PauseCountHelpAndExitRules() {
		Ui();
		FadeAndHide help = Add<FadeAndHide>("Help", ui);
		help.gameObject.AddComponent<Renderer>();
		// From a stored count of 50, the next pause earns Main.Pause and sets the count back to 0.
		PlayerPrefs.SetInt("pauses", 50);
		Load();
		Host.Frame(0.02f);
		Assert.False(help.renderer.enabled);
		gui.SendMessage("ShowHelp");
		Assert.True(help.renderer.enabled);
		gui.SendMessage("Pause");
		Assert.Equal(1, PlayerPrefs.GetInt("Main.Pause"));
		Assert.Equal(0, PlayerPrefs.GetInt("pauses"));
		gui.SendMessage("ExitToMain");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("cont"));
		Assert.Equal("MainMenu", Host.loadedLevel);
	}

	[Fact]
	public void AchievementIsSavedOnceAndToasted() {
		Ui();
		Load();
		Host.Frame(0.02f);
		// The toast starts 20 above its placed y of 100, slides down to it within 0.75 s and is
		// back up 2.5 s later.
		Assert.Equal(120, toast.transform.position.y);
		am.Achieve("Main.Pause");
		Assert.Equal(1, PlayerPrefs.GetInt("Main.Pause"));
		Assert.True(am.isShowingNotification());
		Run(0.75f);
		Assert.Equal(100, toast.transform.position.y);
		Run(2.5f);
		Assert.Equal(120, toast.transform.position.y);
		Assert.False(am.isShowingNotification());
		// An achievement already saved shows no toast again.
		am.Achieve("Main.Pause");
		Assert.False(am.isShowingNotification());
	}

	[Fact]
	public void AchievementRulesForRacesCompletionsResetsAndTheAbyss() {
		Ui();
		// 11 resets earn Main.ResetSwitchAddict only; the 26 in the reload below earn
		// Main.ResetSwitchManiac.
		PlayerPrefs.SetInt("resets", 11);
		PlayerPrefs.SetInt("abyss", 1);
		Load();
		Host.Frame(0.02f);
		Assert.Equal(1, PlayerPrefs.GetInt("Main.ResetSwitchAddict"));
		Assert.False(PlayerPrefs.HasKey("Main.ResetSwitchManiac"));
		Assert.Equal(1, PlayerPrefs.GetInt("Main.Abysmal"));
		Assert.False(PlayerPrefs.HasKey("abyss"));
		PlayerPrefs.SetInt("ti", 9);
		// Without PlayMode 1 a completed track saves no race key.
		am.TrackComplete();
		Assert.False(PlayerPrefs.HasKey("DesertRidgeRace10"));
		PlayerPrefs.SetInt("PlayMode", 1);
		am.TrackComplete();
		Assert.Equal(1, PlayerPrefs.GetInt("DesertRidgeRace10"));
		Assert.Equal(1, PlayerPrefs.GetInt("DesertRidge1x"));
		// dr.cc counts completions: 8 becomes 9 without DesertRidge10x, and the next completion
		// reaches 10 and earns it; with ti 10 the count is then left at 10.
		PlayerPrefs.SetInt("dr.cc", 8);
		am.TrackComplete();
		Assert.False(PlayerPrefs.HasKey("DesertRidge10x"));
		am.TrackComplete();
		Assert.Equal(1, PlayerPrefs.GetInt("DesertRidge10x"));
		PlayerPrefs.SetInt("ti", 10);
		am.TrackComplete();
		Assert.Equal(10, PlayerPrefs.GetInt("dr.cc"));

		// Loading the level and building a fresh UI reruns the checks the manager makes when it
		// starts.
		Application.LoadLevel("DesertRidge1");
		Host.Frame(0.02f);
		Ui();
		PlayerPrefs.SetInt("resets", 26);
		Load();
		Host.Frame(0.02f);
		Assert.Equal(1, PlayerPrefs.GetInt("Main.ResetSwitchManiac"));
	}
}
