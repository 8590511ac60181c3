/*
 * Runs an achievement toast that slides in from two sprite heights above its placed position,
 * holds, then slides back out. Notify starts the Motion coroutine, which steps through the four
 * show states, each lasting until t reaches 1. Update advances t while Motion runs. Start must run
 * first, since it records both Y positions.
 */
using UnityEngine;
using System.Collections;

public class AchievementNotification : MonoBehaviour {
	
	private const int SHOWSTATE_HIDDEN=0;					// showstate constants
	private const int SHOWSTATE_MOVINGTOSHOW=1;
	private const int SHOWSTATE_SHOWN=2;
	private const int SHOWSTATE_MOVINGTOHIDE=3;
	
	private int showstate;									// current visible state
	private float t;										// motion timer
	private bool ismoving;									// Coroutine is running
	
	/// <summary>
	/// Each entry is a state's duration in seconds, because Update adds deltaTime/moveSpeed to t
	/// and every state ends at t=1: the toast slides in for 0.5 s, holds for 2 s and slides out for
	/// 0.5 s.
	/// </summary>
	private float[] moveSpeed={0.1f,0.5f,2,0.5f};				// slide speed for state
	private float yHidden;									// off-screen Y coord
	private float yShown;									// toast Y coord
	
	public bool isShowing() {
		return (showstate!=SHOWSTATE_HIDDEN);
	}
	
	
	private void NextState() {
		switch(showstate) {
		case SHOWSTATE_HIDDEN:
			showstate=SHOWSTATE_MOVINGTOSHOW;
			break;
		case SHOWSTATE_MOVINGTOSHOW:
			showstate=SHOWSTATE_SHOWN;
			break;
		case SHOWSTATE_SHOWN:
			showstate=SHOWSTATE_MOVINGTOHIDE;
			break;
		case SHOWSTATE_MOVINGTOHIDE:
			showstate=SHOWSTATE_HIDDEN;
			break;
		}
		t=0;
	}
	
	
	private IEnumerator Motion() {
		if (!ismoving) {
			ismoving=true;
			showstate=SHOWSTATE_MOVINGTOSHOW;
			t=0;
			yield return null;
			while (showstate!=SHOWSTATE_HIDDEN) {
				while (t<1) {
					UpdatePosition();
					yield return null;
				}
				// Snap to the exact end position before NextState resets t to 0.
				t=1;
				UpdatePosition();
				NextState();
			}
			ismoving=false;
		}
	}
	
	
	private void UpdateY(float newY) {
		Vector3 v=transform.position;
		v.y=newY;
		transform.position=v;
	}
	
	
	private void UpdatePosition() {
		switch(showstate) {
		case SHOWSTATE_HIDDEN:
			UpdateY(yHidden);
			break;
		case SHOWSTATE_MOVINGTOSHOW:
			UpdateY(Mathf.Lerp(yHidden,yShown,t));
			break;
		case SHOWSTATE_SHOWN:
			UpdateY(yShown);
			break;
		case SHOWSTATE_MOVINGTOHIDE:
			UpdateY(Mathf.Lerp(yShown,yHidden,t));
			break;
		}
	}
	
	public void Notify(string achievement) {
		// A second Notify while the toast is moving is dropped, not queued.
		if (!ismoving) {
			StartCoroutine(Motion());			// toast achievement
		}
	}
	
	void Start () {
		yShown=transform.position.y;									// toast Y coord
		PackedSprite p=GetComponent<PackedSprite>();
		yHidden=yShown+p.height*2;											// slide offscreen
		ismoving=false;
		showstate=SHOWSTATE_HIDDEN;
		UpdatePosition();
	}
	
	void Update () {
		if (ismoving) {
			t+=Time.deltaTime * (1/moveSpeed[showstate]);		// motion time counter
		}
	}
}
