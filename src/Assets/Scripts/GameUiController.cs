/*
 * Drives the in-game interface for a run: Start looks up the clock, the truck's GasController and
 * UI nodes by scene path, Update handles pausing and resuming by key, and stage completion starts
 * a fade alongside a sequence that awards achievements, waits on notifications and score
 * submission, then loads the main menu. Pausing sets Time.timeScale and AudioListener.volume to 0,
 * and RestoreSettings puts both back to 1. UI children hear of state changes through
 * BroadcastMessage from the @Ui root, with no receiver required.
 */
using System.Collections;
using UnityEngine;

public class GameUiController : MonoBehaviour {
	public AchievementMgr am;
	Transform uiStageComplete;
	Transform uiRoot;
	GameClock gameClock;
	GasController gc;
	private const int STATE_PLAYING=0, STATE_PAUSED=1;
	Darkness darkObject;
	private Transform uiDarkness;
	int stateGameUI = STATE_PLAYING;
	
	private IEnumerator SetupStageComplete() {
		yield return null;
		if(uiStageComplete) {
			// The banner is shown for two frames while scaled almost to nothing, then hidden and
			// returned to full size, so it has been drawn once without being visible.
			uiStageComplete.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
			PackedSprite ps = uiStageComplete.GetComponent<PackedSprite>();
			if(ps) ps.Hide(false);
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			if(ps) ps.Hide(true);
			yield return new WaitForEndOfFrame();
			uiStageComplete.localScale = new Vector3(1, 1, 1);
		}
	}
	
	void Start() {
		Transform t;
		t = transform.Find("/@Ui/Darkness");
		if(t) {
			// The Darkness object is cloned and the copy is the one FadeOut later works on.
			t = (Transform)Instantiate(t, t.transform.position, t.transform.rotation);
			darkObject = t.GetComponent<Darkness>();
		}
		t = transform.Find("/Truck1");
		if(t) {
			gc = t.GetComponent<GasController>();
		} else {
			// With no /Truck1 in the scene, the first GasController found is used instead.
			gc = FindObjectOfType(typeof(GasController)) as GasController;
		}
		t = transform.Find("/@Ui/GameClock");
		if(t) {
			gameClock = t.GetComponent<GameClock>();
		}
		uiStageComplete = transform.Find("/@Ui/StageComplete");
		uiRoot = transform.Find("/@Ui");
		AudioListener.volume = 1;
		
		#region some prior achievements
		// These counters come from PlayerPrefs; abyss is deleted once awarded so it only triggers
		// once per setting.
		int resets = PlayerPrefs.GetInt("resets", 0);
		if(resets > 10) am.Achieve("Main.ResetSwitchAddict");
		if(resets > 25) am.Achieve("Main.ResetSwitchManiac");
		int abyss = PlayerPrefs.GetInt("abyss", 0);
		if(abyss == 1) {
			am.Achieve("Main.Abysmal");
			PlayerPrefs.DeleteKey("abyss");
		}
		#endregion
		
		StartCoroutine(SetupStageComplete());
	}
	
	private void RestoreSettings() {
		// RestoreSettings undoes all changes that could cause the game scene to malfunction: if it did, RestoreSettings broke/is incomplete
		Time.timeScale = 1.0f;
		AudioListener.volume = 1.0f;
	}
	
	private void PauseSettings() {
		Time.timeScale = 0.0f;
		AudioListener.volume = 0.0f;
	}
	
	void Retry() {
		RestoreSettings();
		// Settings are restored first, then audio is muted again before the track restarts.
		AudioListener.volume = 0.0f;
		MainMenuController.RestartTrack();
	}
	
	void ExitToMain() {
		PlayerPrefs.SetInt("cont", 1); // continue
		RestoreSettings();
		AudioListener.volume = 0.0f;
		Debug.Log("GameUiController.ExitToMain");
		Application.LoadLevel("MainMenu");
	}
	
	private IEnumerator StageCompleteSequence() {
		yield return null;
		if(uiStageComplete) {
			PackedSprite ps = uiStageComplete.GetComponent<PackedSprite>();
			if(ps) ps.Hide(false);
		}
		MainMenuController.UnlockNextTrack();
		yield return null;
		if(gc) {
			GameObject goTruck = gc.gameObject;
			// A dot product below -0.8 means the truck's forward axis is more than about 143
			// degrees from world up.
			if(Vector3.Dot(goTruck.transform.forward, Vector3.up) < -0.8f) am.Achieve("Main.UpsideDownCake");
			yield return null;
			
			#region counting wheels section
			DriveTrain[] wheels = goTruck.GetComponentsInChildren<DriveTrain>();
			int countWheels = 0;
			int countRearWheels = 0;
			int countFrontWheels = 0;
			// Only attached wheels count: two front gives ZombieTruck, two rear gives PlowTruck,
			// while one front and one rear, one wheel or four give nothing here.
			foreach(DriveTrain wheel in wheels) {
				if(!wheel.GetDetached()) {
					countWheels++;
					countFrontWheels += wheel.GetIsFrontWheel() ? 1 : 0;
					countRearWheels += wheel.GetIsFrontWheel() ? 0 : 1;
				}
			}
			yield return null;
			if(countWheels == 3) {
				am.Achieve("Main.LimpingDogTruck");
			} else if(countWheels == 2) {
				if(countFrontWheels == 2) am.Achieve("Main.ZombieTruck");
				else if(countRearWheels == 2) am.Achieve("Main.PlowTruck");
			} else if(countWheels == 0) {
				am.Achieve("Main.WheellessWonder");
			}
			yield return null;
			#endregion
			
		}
		am.TrackComplete();
		yield return null; // allow the trackComplete achievement to show
		
		// Waits out any notification, then pauses 1 second if one was shown or 3 seconds if not.
		bool achievementShown = false;
		while(am.isShowingNotification()) {
			achievementShown = true;
			yield return null;
		}
		yield return new WaitForSeconds(achievementShown ? 1 : 3);
		if(gameClock) {
			// wait until the clock isSubmitting() returns false, with a 10sec timeout
			float timeOutSubmitting = 10.0f;
			while(gameClock.isSubmitting() && timeOutSubmitting > 0.0f) {
				yield return new WaitForSeconds(0.2f);
				timeOutSubmitting -= 0.2f;
			}
		}
		
		ExitToMain();
	}
	
	
	
	private IEnumerator FadeOut() {
		yield return new WaitForSeconds(1.0f);
		float fadeValue = 0f;
		if(darkObject) {
			Vector3 pos = darkObject.transform.position;
			// Places the darkness 0.01 further along z than the banner.
			pos.z = uiStageComplete.position.z + 0.01f;
			darkObject.transform.position = pos;
			while(fadeValue < 1f) {
				if(!darkObject.renderer.enabled) darkObject.renderer.enabled = true;
				Color c = darkObject.renderer.material.GetColor("_Color");
				c.a = fadeValue;
				darkObject.renderer.material.SetColor("_Color", c);
				
				// Alpha rises by frame time, so full darkness comes about one second after the
				// initial one-second wait.
				fadeValue += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
		}
	}
	
	void StageComplete() {
		StartCoroutine(FadeOut());
		StartCoroutine(StageCompleteSequence());
	}
	
	void ShowHelp() {
		PlayerPrefs.SetInt("showInGameHelp", 1);
		if(uiRoot != null) uiRoot.BroadcastMessage("ShowTheHelp", SendMessageOptions.DontRequireReceiver);
	}
	
	void Pause() {
		stateGameUI = STATE_PAUSED;
		if(uiRoot != null) uiRoot.BroadcastMessage("ShowPauseMenu", SendMessageOptions.DontRequireReceiver);
		int x = PlayerPrefs.GetInt("pauses", 0);
		x++;
		// The 51st pause since the last reset awards the achievement and sets the counter back to
		// 0.
		if(x > 50) {
			am.Achieve("Main.Pause");
			x = 0;
		}
		PlayerPrefs.SetInt("pauses", x);
		PauseSettings();
	}
	
	void Update() {
		if(stateGameUI == STATE_PLAYING) {
			// The menu key pauses only while playing, and Escape resumes only while paused.
			if(Input.GetKeyDown(KeyCode.Menu)) {
				Pause();
			}
		} else if(stateGameUI == STATE_PAUSED) {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				Continue();
			}
		}
	}
	
	void Continue() {
		stateGameUI = STATE_PLAYING;
		if(uiRoot != null) uiRoot.BroadcastMessage("HidePauseMenu", SendMessageOptions.DontRequireReceiver);
		RestoreSettings();
	}
}
