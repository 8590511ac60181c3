/*
 * The ById methods call UnlockTrack or LockTrack only when the given id equals trackID.
 * UnlockTrack calls Hide(true) and LockTrack calls Hide(false) on a PackedSprite, if one is
 * attached.
 */
using UnityEngine;

public class TrackButtonLock : MonoBehaviour {
	public int trackID;
	void UnlockTrack() {
		var i = GetComponent<PackedSprite>();
		if(i)
			i.Hide(true);
	}
	void LockTrack() {
		var i = GetComponent<PackedSprite>();
		if(i)
			i.Hide(false);
	}
	
	void UnlockTrackById(int i) {
		if(i == trackID)
			UnlockTrack();
	}
	
	void LockTrackById(int i) {
		if(i == trackID)
			LockTrack();
	}
}
