/*
 * Mutes or unmutes its audio from the "music" option at Awake and whenever that option changes.
 */
using UnityEngine;

public class OptionMusic : MonoBehaviour {
	
	void UpdateProperty() {
		int soundOn = GameOptions.GetIntProperty("music");
		audio.volume = (soundOn != 0) ? 1.0f : 0.0f;
	}
	
	void HandleOptionChanged(string s) {
		if (s == "music") {
			UpdateProperty();
		}
	}
	
	void Awake() {
		UpdateProperty();
	}
}
