using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class CarSounds : MonoBehaviour {
	
	private const float TIME_BETWEEN_IMPACTS=1;
	private const int IMPACTSOUNDCOUNT=2;
	   	
	public AudioClip[] suspensionSounds;
	public AudioClip engineStart;
	public AudioClip[] engineSounds;
	public AudioClip[] crashSounds;

	private AudioSource audioEngine;
	private AudioSource audioOther;
		
	static float lastTimeCalled=0;
	private static float lastTimeCalledCrash=0;
	
	private int nextImpactSound=0;
	
	private GameObject soundGO;							// root for temp game objects for one-shot-destroy sounds
	
	void Awake() {
		soundGO=new GameObject("1sAudio");				// tmp go used for sound
		soundGO.transform.position=transform.position;	// sound is attached to car temporarily for follow-me, but is destroyed later
		soundGO.transform.parent=transform;						
	}
	
	void Start() {
		lastTimeCalledCrash=Time.timeSinceLevelLoad;
		lastTimeCalled=Time.timeSinceLevelLoad;			// work-around - force first impact sound to not play if called off-screen (every map starts off screen)
		audioEngine=audio;
		audioOther=gameObject.AddComponent<AudioSource>();
		audioOther.loop=false;
		audioOther.playOnAwake=false;
		audioOther.rolloffMode=AudioRolloffMode.Linear;
		newDriveSpeed=0f;
		saveDriveSpeed=0f;
		StartCoroutine(PlayEngine());
	}
	
	IEnumerator PlayEngine() {
		audioEngine.clip=engineSounds[0];
		audioEngine.Play();
		while (true) {
			float vf=saveDriveSpeed/45f;
			audioEngine.pitch=0.1f+vf*vf*0.3f;
			if (!GameOptions.sounds) {
				audioEngine.volume=0;
			} else {
				audioEngine.volume=0.75f+0.25f*(vf<1f?vf:1f);
			}
			yield return null;
		}
	}
	
	static float newDriveSpeed;				// as we process collisions
	float saveDriveSpeed;					// slower average speed for high-level logic and to stabilize jitter
		
	public float GetDriveSpeed() {
		return saveDriveSpeed;
	}
	
	public static void SetDriveSpeed(float f) {
		if (newDriveSpeed<f) {
			newDriveSpeed=f;
		}
	}
	
	void LateUpdate() {
		if (newDriveSpeed>saveDriveSpeed) {
			saveDriveSpeed+=(newDriveSpeed-saveDriveSpeed)*0.9f*Time.deltaTime;			// go up faster
		} else {
			saveDriveSpeed+=(newDriveSpeed-saveDriveSpeed)*0.97f*Time.deltaTime;		// go down slower
		}
		newDriveSpeed=0f;
	}
	
	
	// event handlers
	
	IEnumerator ResumeEngineSound() {
		yield return null;						// wait a frame before resuming the engine sound
		if (audioEngine) {
			audioEngine.Play();
		}
	}
	
	void OnApplicationPause () {
		StartCoroutine(ResumeEngineSound());
	}
	
	void OnEnable () {
	    CarSounds.onImpact += new ImpactHandler (PlayImpactSound);
	    CarSounds.onCrash += new CrashSoundHandler (PlayCrashSound);
	}
	
	void OnDisable () {
	    CarSounds.onImpact -= new ImpactHandler (PlayImpactSound);
	    CarSounds.onCrash -= new CrashSoundHandler (PlayCrashSound);
	}
	
	// global query for sound managment
	public static bool CanPlayImpact() {
		if (Time.timeSinceLevelLoad-lastTimeCalled<TIME_BETWEEN_IMPACTS) return false;
		return true;
	}
	
	// global sound event methods
	
	public delegate void ImpactHandler (float mag);
	public static event ImpactHandler onImpact;
	
	public static void PlayImpact(float vol) {
		float t=Time.timeSinceLevelLoad;
		if (t - lastTimeCalled < TIME_BETWEEN_IMPACTS) {
			return;	
		}
		lastTimeCalled=t;

		if( onImpact != null ) {
           onImpact(vol);
        }
	}
	
	private void PlayImpactSound( float volume) {
		if (!GameOptions.sounds) return;
		nextImpactSound++;
		if (nextImpactSound>=IMPACTSOUNDCOUNT) nextImpactSound=0;
		PlayOneShotDestroy(suspensionSounds[nextImpactSound],volume);
	}
	
	public delegate void CrashSoundHandler();
	public static event CrashSoundHandler onCrash;
	
	public static void PlayCrash() {
		float t=Time.timeSinceLevelLoad;						// prevent spamming
		if (t - lastTimeCalledCrash < TIME_BETWEEN_IMPACTS) {
			return;	
		}
		lastTimeCalledCrash=t;

		if( onCrash != null ) {
           onCrash();
        }
	}
	
	private void PlayOneShotDestroy(AudioClip clip, float vol) {
		AudioSource source=soundGO.AddComponent<AudioSource>();
		source.clip=clip;
		source.volume=vol;
		source.Play();
		Destroy(source,clip.length);
	}
		
	private void PlayCrashSound() {
		if (!GameOptions.sounds) return;
		PlayOneShotDestroy(crashSounds[Random.Range(0,crashSounds.Length)],1f);
	}
	
}
