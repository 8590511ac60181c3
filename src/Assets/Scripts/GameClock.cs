/*
 * Runs a stopwatch for a stage and shows it on eight digit sprites as mm:ss.th. Update adds frame
 * time only while the clock is started, and the UpdateTimer coroutine, begun in Start, splits the
 * running total into digits each time it changes. StartClock and StageComplete move the state from
 * stopped-at-start to started to stopped. On completion the digits become a display string and a
 * hundredths-of-seconds value, saved under keys suffixed with the current track id and passed to
 * ReportScore. GetDisplayForTime turns such a stored value back into the same string.
 */
using System.Collections;
using UnityEngine;

public class GameClock : MonoBehaviour {
	private const int SLOT_HUNDREDTHS=7, SLOT_TENTHS=6, SLOT_DOT=5, SLOT_01s=4, SLOT_10s=3, SLOT_COLON=2, SLOT_01m=1, SLOT_10m=0;
	public PackedSprite[] ps;
	
	int timerWholeSeconds, timerMinutes, hundredths, tenths, seconds1, seconds10, mins1, mins10;
	
	private const int TIMERSTATE_STOPPEDATSTART=0, TIMERSTATE_STARTED=1, TIMERSTATE_STOPPEDSTAGECOMPLETE=2;
	int timerState;
	/// <summary>
	/// lastUpdateTime starts below any timer value, so the first started frame always redraws.
	/// </summary>
	float timer, lastUpdateTime=-0.1f;
	int setCounter=0;
	
	private IEnumerator UpdateTimer() {
		while(true) {
			// For the first ten frames the dot and colon frames are applied again, one pass per
			// frame, after Start methods have run.
			if(setCounter < 10) {
				yield return null; // yield for one frame, allow Start()s to initialize all sprites
				ps[SLOT_DOT].PlayAnim("Dot");
				ps[SLOT_COLON].PlayAnim("Colon");
				setCounter++;
			} else {
				yield return null;
			}
			
			if(lastUpdateTime != timer && timerState == TIMERSTATE_STARTED) {
				lastUpdateTime = timer;
				// Example: timer 75.37 gives 75 whole seconds and 1 minute, so the digits read
				// 01:15.37.
				timerWholeSeconds = (int)timer;
				timerMinutes = timerWholeSeconds/60; // 60sec in 1min
				hundredths = (int)(timer*100)%10; // Y.yYxx
				tenths = (int)(timer*10)%10; // Y.yxx
				seconds1 = timerWholeSeconds%10; // xy
				seconds10 = timerWholeSeconds%60/10;
				mins1 = timerMinutes%10;
				mins10 = timerMinutes/10%10;
				ps[SLOT_HUNDREDTHS].PlayAnim(hundredths);
				ps[SLOT_TENTHS].PlayAnim(tenths);
				ps[SLOT_01s].PlayAnim(seconds1);
				ps[SLOT_10s].PlayAnim(seconds10);
				ps[SLOT_01m].PlayAnim(mins1);
				ps[SLOT_10m].PlayAnim(mins10);
			}
		}
	}
	
	/// <summary>
	/// i is hundredths of seconds as stored by StageComplete; 7537 gives "01:15.37", and minutes
	/// above 99 wrap to two digits.
	/// </summary>
	public static string GetDisplayForTime(int i) {
		int timerWholeSeconds = i/100;
		int timerMinutes = timerWholeSeconds/60; // 60sec in 1min
		int hundredths = i%10; // 5432xx, hundredths and above
		i /= 10; // 5432x, tenths and above
		int tenths = i%10; // 5432x, tenths and above
		int seconds1 = timerWholeSeconds%10; // xy
		int seconds10 = timerWholeSeconds%60/10;
		int mins1 = timerMinutes%10;
		int mins10 = timerMinutes/10%10;
		return ""+mins10+mins1+":"+seconds10+seconds1+"."+tenths+""+hundredths;
	}
	
#region online score code, implemented as stubs
	
	// called when ReportScore finishes
	private void reportScoreFinished() {
		submitState = STATE_READY;
	}
	
	private void reportScoreFailed(string error) {
		submitState = STATE_READY;
	}
	
	void OnEnable() {
	}
	
	void OnDisable() {
	}
	
	public IEnumerator ReportScore(int trackId, int score) { // score is a Y.YYxx value
		yield return null;
	}
	
	private int submitState=STATE_READY;
	private const int STATE_READY=0, STATE_SUBMITTINGSCORE=1;
	public bool isSubmitting() {
		return (submitState == STATE_SUBMITTINGSCORE);
	}
	#endregion
	
	private void StageComplete() {
		// Only the first call after starting records a score, because later calls find the state
		// already stopped.
		if(timerState == TIMERSTATE_STARTED) {
			timerState = TIMERSTATE_STOPPEDSTAGECOMPLETE;
			int i = PlayerPrefs.GetInt("ti", 1);
			string s = ""+mins10+mins1+":"+seconds10+seconds1+"."+tenths+""+hundredths;
			// For 01:15.37 this is 7 + 30 + 500 + 1000 + 6000 + 0 = 7537.
			int v = hundredths + tenths*10 + seconds1*100 + seconds10*1000 + mins1*60*100 + mins10*60*1000;
			PlayerPrefs.SetString("DispScore"+i, s);
			PlayerPrefs.SetInt("ValueScore"+i, v); // store score as hundredths of seconds
			StartCoroutine(ReportScore(i, v));
			
			// A missing best reads as int.MaxValue, so the first finish is always stored; lower
			// times win.
			int best = PlayerPrefs.GetInt("LocalBest"+i, int.MaxValue);
			if(v < best) {
				PlayerPrefs.SetInt("LocalBest"+i, v);
			}
		}
	}
	
	private float GetTime() {
		return timer;
	}
	
	void Start() {
		StartCoroutine(UpdateTimer());
	}
	
	private void StartClock() {
		if(timerState == TIMERSTATE_STOPPEDATSTART) {
			timerState = TIMERSTATE_STARTED;
		}
	}
	
	void Update() {
		if(timerState == TIMERSTATE_STARTED) {
			timer += Time.deltaTime;
		}
	}
}
