/*
 * Calls Hide(false) or Hide(true) on this object's PackedSprite, and does nothing when none is
 * attached.
 */
using UnityEngine;

public class TrackButtonName : MonoBehaviour {
	void ShowTrackName() {
		var i = GetComponent<PackedSprite>();
		if(i)
			i.Hide(false);
	}
	
	void HideTrackName() {
		var i = GetComponent<PackedSprite>();
		if(i)
			i.Hide(true);
	}
}
