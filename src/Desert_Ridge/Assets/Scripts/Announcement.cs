/*
 * Shows drop-shadowed text for five seconds by broadcasting fade messages to its hierarchy;
 * Announce shows it and restarts the countdown, and Update hides it once the countdown expires.
 */
using UnityEngine;

public class Announcement : MonoBehaviour {
	
	private const float SHOW_DURATION=5;
	
	public DropShadow dsText;				// drop-shadowed announcement text
	private float timeToShow;
	
	void Start () {
		dsText.BroadcastMessage("SetFadeEnabled",false,SendMessageOptions.DontRequireReceiver);	// start disabled
	}
	
	void Update () {
		// The countdown keeps going below zero, so the hide message is re-sent every frame after
		// it expires.
		timeToShow-=Time.deltaTime;
		if (timeToShow<=0) {
			dsText.BroadcastMessage("SetFadeEnabled",false,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void Announce(string s) {
		dsText.BroadcastMessage("SetFadeEnabled",true,SendMessageOptions.DontRequireReceiver);
		dsText.BroadcastMessage("SetFadeAlpha",1f,SendMessageOptions.DontRequireReceiver);
		dsText.BroadcastMessage("SetText",s,SendMessageOptions.DontRequireReceiver);
		timeToShow=SHOW_DURATION;
		enabled=true;				// reenable object canceled by fadeout
	}
	
}
