// Builds the scenes the tests need as a loaded scene is built: objects inactive, fields set, then activated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene {
	const float FRAME = 1 / 32f;					// exact in binary, so clocks add up to whole values
	List<GameObject> built = new List<GameObject>();

	// each test starts the program afresh: an empty scene, and the options not yet read
	protected Scene() {
		Host.Reset();
		// Static state outlives a test, so GameOptions is made to read its options again.
		typeof(GameOptions).GetField("inited", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		GameOptions.sounds = true;
	}

	protected GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0) {
		GameObject go = new GameObject(name);
		// Built inactive so that no Awake or Start runs before the test has set the fields.
		go.active = false;
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		built.Add(go);
		return go;
	}

	protected T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component {
		return Obj(name, parent, x, y).AddComponent<T>();
	}

	protected void Load() {
		Host.Activate(built);
		// Cleared so that a second Load activates only what was built after the first.
		built.Clear();
	}

	protected static void Run(float seconds) {
		// Frames are whole, so the time is rounded up. For example, Run(0.1f) runs 4 frames, which
		// is 0.125 s.
		for (float t = 0; t < seconds; t += FRAME) Host.Frame(FRAME);
	}

	// a frame with one finger on the screen
	protected static void Touch(float x, float y, TouchPhase phase) {
		Host.touches = new[] { new Touch { position = new Vector2(x, y), phase = phase } };
		Host.Frame(FRAME);
	}

	protected static void Key(KeyCode key) {
		Host.keys.Add(key);
		Host.Frame(FRAME);
	}

	protected static T Sprite<T>(GameObject go, params string[] anims) where T : AutoSpriteBase {
		// An existing sprite is reused, so a second call replaces its animations.
		T s = go.GetComponent<T>() ?? go.AddComponent<T>();
		s.animations = anims.Select(a => new UVAnimation(a)).ToArray();
		return s;
	}

	/// <summary>
	/// Animation i of a clock digit is the digit i, with "Dot" and "Colon" last.
	/// </summary>
	protected static string[] Digits = "0 1 2 3 4 5 6 7 8 9 Dot Colon".Split(' ');

	protected static string Anim(AutoSpriteBase s) {
		return s.playing == null ? null : s.playing.name;
	}

	protected static string Clock(PackedSprite[] ps) {
		// Unlike Anim, this assumes every sprite is playing.
		return string.Concat(ps.Select(s => s.playing.name.Replace("Colon", ":").Replace("Dot", ".")));
	}

	// an orthographic camera at the origin where one unit is one pixel; the screen's centre is (240, 160)
	protected Camera MainCamera() {
		Camera c = Add<Camera>("Camera", null);
		c.transform.localPosition = new Vector3(0, 0, -10);
		c.orthographicSize = Screen.height / 2;
		return c;
	}

	protected static AudioClip Clip(string name, float length = 1) {
		return new AudioClip { name = name, length = length };
	}

	protected static object Field(object o, string name) {
		// Only instance fields are read. A missing name throws, because GetField then returns
		// null.
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	// a truck with four driven wheels
	protected GasController Truck() {
		GasController gc = Add<GasController>("Truck1");
		gc.gameObject.AddComponent<Rigidbody>();
		foreach (string wheel in new[] { "wheelLF", "wheelRF", "wheelLR", "wheelRR" }) {
			// Each wheel hangs on a joint, so OnJointBreak can be sent to it.
			Add<Rigidbody>(wheel, gc.transform).gameObject.AddComponent<ConfigurableJoint>().targetAngularVelocity = Vector3.right;
			gc.transform.Find(wheel).gameObject.AddComponent<DriveTrain>();
		}
		return gc;
	}

	protected static Collision Hit(Collider c, float force, float x = 0, float y = 0) {
		return new Collision { collider = c, impactForceSum = new Vector3(0, force, 0), contacts = new[] { new ContactPoint { point = new Vector3(x, y, 0) } } };
	}

	// a collider on the player's layer, as trigger messages from physics carry it
	protected Collider Player(float y = 0) {
		Collider c = Add<Collider>("Player", null, 0, y);
		c.gameObject.layer = 8;
		return c;
	}
}
