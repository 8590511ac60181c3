/*
 * Checks world and effect components by building them inactive, setting PlayerPrefs, activating
 * them with Load and stepping frames: music chosen by level, gathering animals and gold by touch,
 * darkness in the abyss, help and announcement fades, and screen fitting with several small
 * effects. Touches are given in screen pixels against MainCamera, where one unit is one pixel and
 * world (0, 0) is screen (240, 160). Gathered objects are destroyed, which the asserts see because
 * a destroyed Unity object tests false.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Scene {
	Announcement announce;

	// the race's @Ui with its announcement text and the achievements
	void Ui() {
		Transform ui = Obj("@Ui").transform;
		announce = Add<Announcement>("@Announce", ui);
		announce.dsText = Add<DropShadow>("Text", announce.transform);
		// The text needs a TextMesh and a Renderer, which the announcement and its shadow copy set
		// and hide.
		announce.dsText.gameObject.AddComponent<TextMesh>();
		announce.dsText.gameObject.AddComponent<Renderer>();
		AchievementMgr am = Add<AchievementMgr>("@AchievementMgr", ui);
		am.notification = Add<AchievementNotification>("Toast", ui);
		Sprite<PackedSprite>(am.notification.gameObject);
	}

	[Fact]
	public void MusicLevelZeroDivesThenBangsThenStops() {
		MusicPlayer music = Add<MusicPlayer>("Music");
		// Nine clips of 2 s each, so a switch from one clip to the next falls between 2 and 2.1 s.
		music.musicLevels = Enumerable.Range(0, 9).Select(i => Clip("level" + i, 2)).ToArray();
		Load();
		Host.Frame(0.02f);
		// Level 0 plays level7 first, then level8, and after that the player stops with level8
		// still set.
		MusicPlayer.SetMusicLevel(0);
		Assert.Equal("level7", music.audio.clip.name);
		Assert.True(music.audio.isPlaying);
		Run(2.1f);
		Assert.Equal("level8", music.audio.clip.name);
		Assert.True(Host.Running(music));
		Run(2);
		Assert.False(Host.Running(music));
		Assert.Equal("level8", music.audio.clip.name);
	}

	[Fact]
	public void MiddleMusicLevelsAlternateAndTheMenuPlaylistLoops() {
		MusicPlayer music = Add<MusicPlayer>("Music");
		music.musicLevels = Enumerable.Range(0, 9).Select(i => Clip("level" + i, 2)).ToArray();
		MusicPlayerMenu menu = Add<MusicPlayerMenu>("MenuMusic");
		menu.musicLevels = new[] { Clip("a", 2), Clip("b", 2) };
		Load();
		Host.Frame(0.02f);
		// Level 0.5 alternates level4 and level3, while the menu player loops its two clips as a,
		// b, a.
		MusicPlayer.SetMusicLevel(0.5f);
		string played = music.audio.clip.name + menu.audio.clip.name;
		Run(2.1f);
		played += music.audio.clip.name + menu.audio.clip.name;
		Run(2);
		played += music.audio.clip.name + menu.audio.clip.name;
		Assert.Equal("level4alevel3blevel4a", played);
	}

	[Fact]
	public void TouchNearAVisibleBearGathersIt() {
		MainCamera();
		Ui();
		GatherBear bear = Add<GatherBear>("Bear", null, 10, 5);
		bear.gatherId = "b1";
		PlayerPrefs.SetInt("sp.dwb", 3);
		Load();
		Host.Frame(0.02f);
		// The bear at world (10, 5) is at screen (250, 165), 5 pixels each way from this touch,
		// yet it is not gathered before it has been seen.
		Touch(255, 170, TouchPhase.Began);
		Assert.True(bear);
		bear.SendMessage("OnBecameVisible");
		Touch(255, 170, TouchPhase.Began);
		Assert.False(bear);
		Assert.Equal(1, PlayerPrefs.GetInt("gatherb1"));
		// The bear count goes from 3 to 4, which earns SnowyPeak.DancesWithBears.
		Assert.Equal(4, PlayerPrefs.GetInt("sp.dwb"));
		Assert.Equal(1, PlayerPrefs.GetInt("SnowyPeak.DancesWithBears"));
		Assert.Equal("You spotted a bear!", announce.dsText.GetComponent<TextMesh>().text);
	}

	[Fact]
	public void GatheringNeedsReachAndTheLeftOfTheScreenAndHappensOnce() {
		MainCamera();
		Ui();
		GatherBighorn sheep = Add<GatherBighorn>("Sheep");
		// Gold at world x 150 sits at screen x 390, and found is marked gathered before Load.
		GatherGold gold = Add<GatherGold>("Gold", null, 150, 0), found = Add<GatherGold>("Found");
		gold.gatherId = "g1";
		found.gatherId = "g2";
		PlayerPrefs.SetInt("gatherg2", 1);
		PlayerPrefs.SetInt("sp.bhw", 5);
		PlayerPrefs.SetInt("sp.km", 10);
		Load();
		// found is already gone right after Load, before any frame.
		Assert.False(found);
		Host.Frame(0.02f);
		sheep.SendMessage("OnBecameVisible");
		gold.SendMessage("OnBecameVisible");
		// A touch right on the gold at screen x 390 does not gather it.
		Touch(390, 160, TouchPhase.Began);
		Assert.True(gold);
		// The sheep at screen (240, 160) is out of reach from 30 pixels away and gathered from 20.
		Touch(270, 160, TouchPhase.Began);
		Assert.True(sheep);
		Touch(260, 160, TouchPhase.Began);
		Assert.False(sheep);
		Assert.Equal(1, PlayerPrefs.GetInt("SnowyPeak.TheBighornWhisperer"));
		// Moved to world x 130, the gold is at screen x 370, and a touch 5 pixels off now gathers
		// it.
		gold.transform.localPosition = new Vector3(130, 0, 0);
		Touch(375, 160, TouchPhase.Began);
		Assert.False(gold);
		Assert.Equal(1, PlayerPrefs.GetInt("SnowyPeak.KlondikeMillionaire"));
	}

	[Fact]
	public void DarknessFollowsTheCarsDepthIntoTheAbyss() {
		Darkness dark = Add<Darkness>("Darkness", Obj("@Ui").transform);
		dark.gameObject.AddComponent<Renderer>();
		DarknessTrigger abyss = Add<DarknessTrigger>("Abyss");
		abyss.gameObject.AddComponent<Collider>().size = new Vector3(10, 10, 10);
		Collider car = Player(2);
		Load();
		Host.Frame(0.02f);
		Assert.False(dark.renderer.enabled);
		// At y 2 the darkness is 0.6 opaque; at y -1 it becomes fully opaque and the abyss flag is
		// saved; at y 6 it is hidden again.
		abyss.SendMessage("OnTriggerEnter", car);
		Assert.True(dark.renderer.enabled);
		Assert.Equal(0.6f, dark.renderer.material.color.a, 4);
		Assert.False(PlayerPrefs.HasKey("abyss"));
		car.transform.localPosition = new Vector3(0, -1, 0);
		Run(0.1f);
		Assert.Equal(1f, dark.renderer.material.color.a);
		Assert.Equal(1, PlayerPrefs.GetInt("abyss"));
		car.transform.localPosition = new Vector3(0, 6, 0);
		Run(0.1f);
		Assert.False(dark.renderer.enabled);
	}

	[Fact]
	public void InGameHelpFadesAfterItsDelayOrATouchAndAnnouncementsHide() {
		Ui();
		FadeAndHide help = Add<FadeAndHide>("Help");
		help.gameObject.AddComponent<Renderer>();
		help.hideRoot = Obj("HelpTexts").transform;
		FadeReceiver text = Add<FadeReceiver>("Text", help.hideRoot);
		text.gameObject.AddComponent<Renderer>();
		PlayerPrefs.SetInt("showInGameHelp", 1);
		Load();
		Host.Frame(0.02f);
		// The showInGameHelp flag shows the help and its text fully opaque and is deleted once
		// read.
		Assert.True(help.renderer.enabled && text.renderer.enabled);
		Assert.Equal(1f, text.renderer.material.color.a);
		Assert.False(PlayerPrefs.HasKey("showInGameHelp"));
		// The text stays opaque through 4.9 s, is part-way faded by 6.4 s and hidden by 7.9 s.
		Run(4.9f);
		Assert.Equal(1f, text.renderer.material.color.a);
		Run(1.5f);
		Assert.InRange(text.renderer.material.color.a, 0.2f, 0.8f);
		Run(1.5f);
		Assert.False(help.renderer.enabled || text.renderer.enabled);
		PlayerPrefs.SetInt("showInGameHelp", 1);
		help.SendMessage("ShowTheHelp");
		Run(0.2f);
		// A touch 0.2 s after showing the help again starts the fade early: it is hidden after
		// about 2.9 s, before the 4.9 s it otherwise stays opaque.
		Touch(10, 10, TouchPhase.Began);
		Run(2.7f);
		Assert.False(help.renderer.enabled);

		announce.Announce("Hello");
		// Announce gives the text a shadow copy as its first child, at (1, -1, 10), black under
		// white text.
		Transform shadow = announce.dsText.transform.GetChild(0);
		Assert.Equal("Hello", shadow.GetComponent<TextMesh>().text);
		Assert.Equal(new Vector3(1, -1, 10), shadow.position);
		Assert.Equal(0f, shadow.renderer.material.color.r);
		Assert.Equal(1f, announce.dsText.renderer.material.color.r);
		Assert.True(announce.dsText.renderer.enabled);
		Run(4.9f);
		Assert.True(announce.dsText.renderer.enabled);
		// Text and shadow both hide between 4.9 and 5.1 s after the announcement.
		Run(0.2f);
		Assert.False(announce.dsText.renderer.enabled || shadow.renderer.enabled);
	}

	[Fact]
	public void ScreenFittingAndSmallEffectsDoWhatTheirCodeSays() {
		Host.screenWidth = 1024;
		Host.screenHeight = 768;
		Host.generation = iPhoneGeneration.iPhone3G;
		Camera cam = Add<Camera>("Camera");
		cam.gameObject.AddComponent<UiCamera>();
		Transform left = Add<AlignLeftRight>("Left", cam.transform, -1, 0).transform;
		ParallaxBkgd hills = Add<ParallaxBkgd>("Hills", cam.transform, 3, 0);
		hills.bkgdDistance = 2;
		hills.worldDistance = 10;
		Renderer sky = Add<HideBackground>("Sky", cam.transform).gameObject.AddComponent<Renderer>();
		HideBgTrigger bgTrigger = Add<HideBgTrigger>("Cave");
		Renderer detail = Add<HideOnOldHardware>("Detail").gameObject.AddComponent<Renderer>();
		PulseScale pulse = Add<PulseScale>("Pulse");
		CubeRotator cube = Add<CubeRotator>("Cube");
		SubmitScores submit = Add<SubmitScores>("Submit", null, 0, 10), hideOnSubmit = Add<SubmitScores>("Art", null, 0, 10);
		hideOnSubmit.hideWhenSubmit = true;
		CharacterShadow shadow = Add<CharacterShadow>("Shadow");
		CharacterShadowHelper helper = Add<CharacterShadowHelper>("ShadowCamera", shadow.transform);
		Add<GCSmooth>("GC");
		int collections = GC.CollectionCount(2);
		Load();
		// The camera's size is half the screen height, 768 / 2, and the left-aligned child goes to
		// -1024 / 2.
		Assert.Equal(384, cam.orthographicSize);
		Assert.Equal(-512, left.localPosition.x);
		Run(2);
		// At least one generation 2 collection happens during the two seconds.
		Assert.True(GC.CollectionCount(2) > collections);
		// HideOnOldHardware turns the renderer off on an iPhone3G.
		Assert.False(detail.enabled);
		Assert.Equal(1 + 0.05f * Mathf.Sin(10 * Time.realtimeSinceStartup), pulse.transform.localScale.x, 4);
		// After 2 s the cube has turned 30 degrees, and once togglePauseRotation is called another
		// second leaves it there.
		Assert.Equal(Math.Cos(30 * Math.PI / 180), cube.transform.right.x, 3);
		cube.togglePauseRotation();
		Run(1);
		Assert.Equal(Math.Cos(30 * Math.PI / 180), cube.transform.right.x, 3);
		cam.transform.position = new Vector3(5, 0, 0);
		Host.Frame(0.02f);
		// A camera move of 5 shifts the hills from x 3 to 4 with these distances.
		Assert.Equal(4, hills.transform.localPosition.x);
		Assert.True(sky.enabled);
		// The cave trigger hides the sky when the camera's collider enters it.
		bgTrigger.SendMessage("OnTriggerEnter", cam.collider);
		Assert.False(sky.enabled);
		// Submit starts 2000 above its y of 10 and drops to 10 on ShowSubmit; with hideWhenSubmit
		// set, the reverse happens.
		Assert.Equal(new[] { 2010f, 10f }, new[] { submit, hideOnSubmit }.Select(s => s.transform.localPosition.y));
		submit.SendMessage("ShowSubmit");
		hideOnSubmit.SendMessage("ShowSubmit");
		Assert.Equal(new[] { 10f, 2010f }, new[] { submit, hideOnSubmit }.Select(s => s.transform.localPosition.y));
		// One pre-cull and post-render pair counts one shadow pass.
		helper.SendMessage("OnPreCull");
		helper.SendMessage("OnPostRender");
		Assert.Equal(1, shadow.shadowPasses);
	}
}
