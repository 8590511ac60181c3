/*
 * Labels a race button. On OnStateSet it waits until the end of the frame, then reads the stored
 * score for trackId. If a score exists, it greys the sprite and shows the formatted time.
 * Otherwise it shows the track name in white.
 */
using UnityEngine;
using System.Collections;

public class RaceButtonText : MonoBehaviour {
	public int trackId;
	
	DropShadow ds;
	PackedSprite ps;
	
	void Awake() {
		ds = GetComponentInChildren<DropShadow>();
		ps = GetComponent<PackedSprite>();
	}
	
	IEnumerator UpdateText() {
		yield return new WaitForEndOfFrame();
		// A default of -1 marks a track with no saved score.
		var score = PlayerPrefs.GetInt("ValueScore" + trackId, -1);
		string s;
		if(score > -1) {
			ps.SetColor(new Color(0.75f, 0.75f, 0.75f, 1.0f));
			s = GameClock.GetDisplayForTime(score);
		} else {
			ps.SetColor(Color.white);
			s = MainMenuController.GetTrackName(trackId);
		}
 	
		// Broadcasting reaches both the DropShadow and the shadow copy it parents, so both show
		// the same text.
		ds.transform.BroadcastMessage("SetText", s, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnStateSet() {
		StartCoroutine(UpdateText());
	}
}
