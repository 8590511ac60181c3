/*
 * Checks the touch buttons and saved options through the engine loop. Touches given in screen
 * pixels reach GameInput, which hands each one to a registered button under it. Buttons here are
 * 40-pixel colliders with a PackedSprite, and Anim reads the sprite's playing animation as the
 * button's state. Option results are read from PlayerPrefs and from the volume of the AudioSource
 * they drive.
 */
using UnityEngine;
using Xunit;

public class InputTests : Scene {
	Camera cam;

	// a button of 40 by 40 pixels whose centre is at (240 + x, 160 + y) on the screen
	GameButton Button(string name, float x, float y) {
		GameButton b = Add<GameButton>(name, null, x, y);
		b.gameObject.AddComponent<Collider>().size = new Vector3(40, 40, 1);
		Sprite<PackedSprite>(b.gameObject, "Normal", "Down").renderCamera = cam;
		return b;
	}

	void Input() {
		// The buttons' sprites draw through this camera, so it must exist before Button is called.
		cam = MainCamera();
		Add<GameInput>("Input");
	}

	[Fact]
	public void OptionButtonCyclesItsSavedValueAndTellsTheMusic() {
		Input();
		OptionMusic music = Add<OptionMusic>("Music");
		music.gameObject.AddComponent<AudioSource>();
		GameButtonMulti b = Add<GameButtonMulti>("MusicButton", null, 100, 50);
		b.gameObject.AddComponent<Collider>().size = new Vector3(40, 40, 1);
		b.packedSprite = Sprite<PackedSprite>(b.gameObject, "On", "Off");
		b.packedSprite.renderCamera = cam;
		b.propertyName = "music";
		b.stateValues = new[] { 1, 0 };
		b.optionalMessageHandler = music;
		Load();
		Host.Frame(0.02f);
		Assert.Equal("On", Anim(b.packedSprite));
		// (340, 210) is the centre of the button at (100, 50). A press and release there switches
		// the option from 1 to 0, saves it under Music and mutes the music source.
		Touch(340, 210, TouchPhase.Began);
		Touch(340, 210, TouchPhase.Ended);
		Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
		Assert.Equal(0f, music.audio.volume);
		Assert.Equal("Off", Anim(b.packedSprite));
		Touch(340, 210, TouchPhase.Began);
		// Releasing away from the button, at (300, 100), leaves the saved value unchanged.
		Touch(300, 100, TouchPhase.Ended);
		Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
		Touch(340, 210, TouchPhase.Began);
		Touch(340, 210, TouchPhase.Ended);
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.Equal(1f, music.audio.volume);
	}

	[Fact]
	public void SavedSoundsOptionIsReadAtStartAndSilencesTheEngine() {
		// The saved Sounds value of 0 is read when the menu starts, so the engine sound starts
		// silent; setting it to 1 brings the volume back to 0.75.
		PlayerPrefs.SetInt("Sounds", 0);
		Add<MainMenuController>("Menu");
		CarSounds car = Add<CarSounds>("Car");
		car.engineSounds = new[] { Clip("engine") };
		Load();
		Run(0.1f);
		Assert.False(GameOptions.sounds);
		Assert.Equal(0f, car.audio.volume);
		GameOptions.SetIntProperty("sounds", 1);
		Run(0.1f);
		Assert.Equal(0.75f, car.audio.volume);
	}

	[Fact]
	public void GameButtonPressesAndSendsItsMessageOnlyOnReleaseInside() {
		Input();
		SubmitScores target = Add<SubmitScores>("Submit");
		GameButton b = Button("Button", 100, 50);
		b.targetObject = target;
		b.targetMessage = "ShowSubmit";
		PackedSprite ps = b.GetComponent<PackedSprite>();
		Load();
		Host.Frame(0.02f);
		// The submit screen waits at y 2000 and moves to 0 only after a release inside the button.
		Assert.Equal(2000, target.transform.localPosition.y);
		Touch(340, 210, TouchPhase.Began);
		Assert.Equal("Down", Anim(ps));
		// After 0.2 seconds held, the button has grown to 1.25. Sliding off returns the sprite to
		// Normal, and releasing there sends nothing.
		Run(0.2f);
		Assert.Equal(1.25f, b.transform.localScale.x, 3);
		Touch(100, 100, TouchPhase.Moved);
		Assert.Equal("Normal", Anim(ps));
		Touch(100, 100, TouchPhase.Ended);
		Assert.Equal(2000, target.transform.localPosition.y);
		Touch(340, 210, TouchPhase.Began);
		// (345, 215) still lies inside the 40-pixel square around (340, 210), so this release
		// counts.
		Touch(345, 215, TouchPhase.Ended);
		Assert.Equal(0, target.transform.localPosition.y);
		Assert.Equal("Normal", Anim(ps));
	}

	[Fact]
	public void TouchGoesToTheLastRegisteredButtonHitAndHiddenButtonsLeaveInput() {
		Input();
		GameButton first = Button("First", 100, 50), second = Button("Second", 110, 50);
		Load();
		Host.Frame(0.02f);
		// (345, 210) lies in both buttons, which span x 320–360 and 330–370. The second,
		// registered last, takes the touch, and the first never plays an animation.
		Touch(345, 210, TouchPhase.Began);
		Assert.Equal("Down", Anim(second.GetComponent<PackedSprite>()));
		Assert.Null(Anim(first.GetComponent<PackedSprite>()));
		Touch(345, 210, TouchPhase.Ended);
		// Hiding the second button hands the touch to the first. Showing it again puts it back on
		// top, and destroying it leaves only the first.
		second.UiHide();
		Touch(345, 210, TouchPhase.Began);
		Assert.Equal("Down", Anim(first.GetComponent<PackedSprite>()));
		Assert.Equal("Normal", Anim(second.GetComponent<PackedSprite>()));
		Touch(345, 210, TouchPhase.Ended);
		second.UiShow();
		Touch(345, 210, TouchPhase.Began);
		Assert.Equal("Down", Anim(second.GetComponent<PackedSprite>()));
		Assert.Equal("Normal", Anim(first.GetComponent<PackedSprite>()));
		Touch(345, 210, TouchPhase.Ended);
		Object.Destroy(second.gameObject);
		Touch(345, 210, TouchPhase.Began);
		Assert.Equal("Down", Anim(first.GetComponent<PackedSprite>()));
	}
}
