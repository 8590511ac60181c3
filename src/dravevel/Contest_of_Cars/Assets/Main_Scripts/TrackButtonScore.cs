using UnityEngine;

public class TrackButtonScore : MonoBehaviour {
	public int trackID;
	void ShowTrackScore(int i) {
		if(i != trackID)
			return;
		
		int score = PlayerPrefs.GetInt("ValueScore"+trackID, 0);
		var cd = GetComponent<ClockDisplay>();
		if(!cd)
			return;
		
		cd.SetTime((score + 0.5f) * (1/100.0f));		// half a hundredth, so truncated digits keep the score
		cd.ShowTime();
		
		// Hide trackname brutally
		transform.parent.BroadcastMessage("HideTrackName", SendMessageOptions.DontRequireReceiver);
	}
	
	void HideTrackScore(int i) {
		if(i != trackID)
			return;
		
		var cd = GetComponent<ClockDisplay>();
		if(!cd)
			return;
		
		cd.HideTime();
		
		// Show trackname brutally
		transform.parent.BroadcastMessage("ShowTrackName", SendMessageOptions.DontRequireReceiver);
	}
}
