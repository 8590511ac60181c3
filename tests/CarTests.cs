/*
 * Drives the truck scene through the engine loop and checks how its scripts answer touches, tilt,
 * collisions and time. Each test builds objects with the Scene helpers and calls Load to activate
 * them. It then advances time with Host.Frame or Run, sets input through Host fields, and sends
 * collision and joint messages by name. TruckWithSounds adds CarSounds with half-second clips, and
 * those lengths set the one-shot timing checked at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CarTests : Scene {
	GasController truck;
	CarSounds sounds;

	DriveTrain Wheel(string name) {
		return truck.transform.Find(name).GetComponent<DriveTrain>();
	}

	// the truck with its sounds: an engine clip, two impact clips and a crash clip of half a second
	void TruckWithSounds() {
		truck = Truck();
		sounds = truck.gameObject.AddComponent<CarSounds>();
		sounds.engineSounds = new[] { Clip("engine") };
		sounds.suspensionSounds = new[] { Clip("bump0", 0.5f), Clip("bump1", 0.5f) };
		sounds.crashSounds = new[] { Clip("crash", 0.5f) };
	}

	/// <summary>
	/// One-shot sounds are AudioSources under the truck's 1sAudio child, so counting them shows how
	/// many are still alive.
	/// </summary>
	AudioSource[] OneShots() {
		return truck.transform.Find("1sAudio").GetComponentsInChildren<AudioSource>();
	}

	[Fact]
	public void RightSideTouchGivesGasAndLeftSideBrakes() {
		truck = Truck();
		GasBrake pedals = Add<GasBrake>("Pedals");
		pedals.gc = truck;
		ConfigurableJoint joint = Wheel("wheelLR").GetComponent<ConfigurableJoint>();
		Load();
		// This first frame runs Start on every script before any touch arrives.
		Host.Frame(0.02f);
		// Holding a right-side touch at y 80 for 32 calls gives 0.75 gas, and the rear wheel's
		// target speed climbs toward 0.75 × 95 without reaching it.
		for (int i = 0; i < 32; i++) Touch(400, 80, TouchPhase.Stationary);
		Assert.Equal(0.75f, truck.gas);
		Assert.InRange(joint.targetAngularVelocity.x, 0.7f * 95, 0.75f * 95);
		Touch(400, 240, TouchPhase.Moved);
		Assert.Equal(0.25f, truck.gas);
		// A touch on the left half brakes: gas falls to 0 and the wheel is driven backwards at
		// -19.
		Touch(50, 160, TouchPhase.Began);
		Touch(50, 160, TouchPhase.Stationary);
		Assert.Equal(0f, truck.gas);
		Assert.Equal(-19f, joint.targetAngularVelocity.x, 3);
	}

	[Fact]
	public void TiltRocketSuspensionAndTrackerMoveWithTheTruck() {
		truck = Truck();
		RocketGas rocket = Add<RocketGas>("Rocket", truck.transform);
		rocket.gameObject.AddComponent<Rigidbody>();
		Suspension suspension = Add<Suspension>("Suspension", truck.transform, 1, 0);
		suspension.gameObject.AddComponent<ConfigurableJoint>();
		suspension.gameObject.AddComponent<Rigidbody>();
		DriveTrain wheel = Add<DriveTrain>("wheel", suspension.transform);
		wheel.gameObject.AddComponent<Rigidbody>();
		wheel.gameObject.AddComponent<ConfigurableJoint>();
		Tracker tracker = Add<Tracker>("Shadow", null, 0, -1);
		tracker.trackObject = truck.transform;
		Load();
		Transform proxy = suspension.transform.Find("Proxy");
		// Load puts a Proxy body of mass 16 between the suspension and its wheel, fixed to the
		// suspension and carrying the wheel's joint and parent.
		Assert.Equal(16, proxy.rigidbody.mass);
		Assert.Same(suspension.rigidbody, proxy.GetComponent<FixedJoint>().connectedBody);
		Assert.Same(proxy.rigidbody, wheel.GetComponent<ConfigurableJoint>().connectedBody);
		Assert.Same(proxy, wheel.transform.parent);
		Host.Frame(0.02f);
		// A tilt of 0.04 leaves the truck unturned, while -0.5 over a 0.5-second frame gives a yaw
		// of 800 × 0.45^2.75 × 0.5, about 44.5.
		Host.acceleration = new Vector3(0, 0.04f, 0);
		Run(0.25f);
		Assert.Equal(0f, truck.rigidbody.angularVelocity.y);
		Host.acceleration = new Vector3(0, -0.5f, 0);
		Host.Frame(0.02f);
		Host.Frame(0.5f);
		Assert.Equal(800 * Mathf.Pow(0.45f, 2.75f) * 0.5f, truck.rigidbody.angularVelocity.y, 3);
		truck.SetGas(1);
		Host.Frame(0.5f);
		Assert.Equal(200f, rocket.rigidbody.velocity.x, 3);
		truck.transform.position = new Vector3(10, 5, 0);
		Host.Frame(0.02f);
		// The tracker was made 1 below the origin and stays 1 below the truck: (10, 5, 0) puts it
		// at (10, 4, 0).
		Assert.Equal(new Vector3(10, 4, 0), tracker.transform.position);
	}

	[Fact]
	public void HardImpactWipesOutAndABrokenWheelIsDetached() {
		TruckWithSounds();
		Axel axel = Add<Axel>("Axel", truck.transform);
		axel.wheels = new[] { truck.transform.Find("wheelLF"), truck.transform.Find("wheelRF") };
		Collider ground = Add<Collider>("Ground");
		Load();
		Run(1.1f);
		DriveTrain wheel = Wheel("wheelLF");
		ConfigurableJoint joint = wheel.GetComponent<ConfigurableJoint>(), lockZ = (ConfigurableJoint)Field(wheel, "cj2");
		// An impact at speed 9 locks z motion with break force 300. One at 11 frees z for a
		// wipe-out, and the break force holds 300 for 0.9 seconds, then falls to between 15.5 and
		// 100.
		wheel.SendMessage("OnCollisionEnter", Hit(ground, 9));
		Run(3.1f);
		Assert.Equal(ConfigurableJointMotion.Locked, lockZ.zMotion);
		Assert.Equal(300, joint.breakForce);
		wheel.SendMessage("OnCollisionEnter", Hit(ground, 11));
		Assert.Equal(ConfigurableJointMotion.Free, lockZ.zMotion);
		Run(0.9f);
		Assert.Equal(300, joint.breakForce);
		Run(2.2f);
		Assert.InRange(joint.breakForce, 15.5f, 100);
		// Breaking the weakened joint detaches the wheel, puts it on layer 9, hides the axle and
		// plays crash as the only one-shot.
		wheel.SendMessage("OnJointBreak", 50f);
		Assert.True(wheel.GetDetached());
		Assert.Equal(9, wheel.gameObject.layer);
		Assert.False(axel.renderer.enabled);
		Assert.Equal("crash", OneShots().Single().clip.name);
		Assert.True(OneShots().Single().isPlaying);
	}

	[Fact]
	public void GroundContactThrowsDirtAtTheWheel() {
		truck = Truck();
		ThrowDirt dirt = Add<ThrowDirt>("Dirt", truck.transform);
		dirt.gameObject.AddComponent<ParticleEmitter>().localVelocity = new Vector3(0, 2, 0);
		dirt.gameObject.AddComponent<Renderer>();
		Collider ground = Add<Collider>("Ground"), prop = Add<Collider>("Prop");
		prop.gameObject.layer = 12;
		Load();
		Host.Frame(0.02f);
		DriveTrain wheel = Wheel("wheelRR");
		// A Stay with no Enter on the ground throws no dirt; the wheel then touches the layer-12
		// prop and the ground before spinning.
		wheel.SendMessage("OnCollisionStay", Hit(ground, 0, 3, -1));
		Assert.Equal(0, wheel.GetThrowDirt());
		wheel.SendMessage("OnCollisionEnter", Hit(prop, 0));
		wheel.SendMessage("OnCollisionEnter", Hit(ground, 0));
		wheel.rigidbody.angularVelocity = new Vector3(0, 0, 10);
		wheel.SendMessage("OnCollisionStay", Hit(ground, 0, 3, -1));
		// At spin 10 the dirt value is 0.11. The emitter's upward speed of 0.22 is twice that, and
		// the tint alpha of 0.555 is 0.5 plus half of it.
		Assert.Equal(0.11f, wheel.GetThrowDirt(), 4);
		Run(1);
		int few = dirt.particleEmitter.particleCount;
		Assert.InRange(few, 1, 11);
		Assert.Equal(new Vector3(3, -1, 0), dirt.transform.position);
		Assert.Equal(0.555f, dirt.renderer.material.GetColor("_TintColor").a, 3);
		Assert.Equal(0.22f, dirt.particleEmitter.localVelocity.y, 3);
		wheel.rigidbody.angularVelocity = new Vector3(0, 0, 100);
		wheel.SendMessage("OnCollisionStay", Hit(ground, 0, 3, -1));
		Run(1);
		// Ten times the spin throws 50 to 110 new particles in a second, against 1 to 11 before.
		Assert.InRange(dirt.particleEmitter.particleCount - few, 50, 110);
		wheel.SendMessage("OnCollisionExit", Hit(ground, 0));
		Assert.Equal(0, wheel.GetThrowDirt());
	}

	[Fact]
	public void EngineFollowsTheDriveSpeedAndTheCameraZoomsOut() {
		TruckWithSounds();
		CarCam cam = Add<CarCam>("Camera");
		cam.target = truck.transform;
		cam.transform.localPosition = new Vector3(0, 0, -10);
		Load();
		Host.Frame(0.02f);
		// At rest the engine plays at pitch 0.1 and volume 0.75, and the camera placed at z -10
		// sits at -6. After 3 seconds of full gas the pitch passes 1, the volume is 1 and the
		// camera is back at -10.
		AudioSource engine = sounds.audio;
		Assert.Equal("engine", engine.clip.name);
		Assert.True(engine.isPlaying);
		Assert.Equal(0.1f, engine.pitch);
		Assert.Equal(0.75f, engine.volume);
		Assert.Equal(-6f, cam.transform.position.z, 3);
		truck.SetGas(1);
		Run(3);
		Assert.InRange(sounds.GetDriveSpeed(), 90, 114);
		Assert.True(engine.pitch > 1);
		Assert.Equal(1f, engine.volume);
		Assert.Equal(-10f, cam.transform.position.z, 3);
	}

	[Fact]
	public void ImpactAndCrashSoundsPlayAtMostOnceASecond() {
		TruckWithSounds();
		RestartSoundHack hack = Add<RestartSoundHack>("Music");
		hack.gameObject.AddComponent<AudioSource>().clip = Clip("music");
		Collider ground = Add<Collider>("Ground");
		Load();
		Run(1.1f);
		DriveTrain wheel = Wheel("wheelRF");
		// A speed-5 impact plays bump1 at volume 0.675. Within the next second, another impact or
		// a PlayImpact adds nothing, and only the first of two PlayCrash calls plays.
		wheel.SendMessage("OnCollisionEnter", Hit(ground, 5));
		Host.Frame(0.02f);
		AudioSource bump = OneShots().Single();
		Assert.Equal("bump1", bump.clip.name);
		Assert.Equal(0.675f, bump.volume, 3);
		wheel.SendMessage("OnCollisionEnter", Hit(ground, 5));
		Host.Frame(0.02f);
		CarSounds.PlayImpact(1);
		Assert.Single(OneShots());
		CarSounds.PlayCrash();
		CarSounds.PlayCrash();
		Assert.Equal(2, OneShots().Length);
		// The half-second clips are gone after 0.6 seconds; more than a second after the first
		// ones, an impact (bump0 now) and a crash both play.
		Run(0.6f);
		Assert.Empty(OneShots());
		Run(0.5f);
		CarSounds.PlayImpact(1);
		CarSounds.PlayCrash();
		Assert.Equal("bump0 crash", string.Join(" ", OneShots().Select(s => s.clip.name)));
		// Pausing stops the music, and the next frame starts it again.
		hack.SendMessage("OnApplicationPause");
		Assert.False(hack.audio.isPlaying);
		Host.Frame(0.02f);
		Assert.True(hack.audio.isPlaying);
	}
}
