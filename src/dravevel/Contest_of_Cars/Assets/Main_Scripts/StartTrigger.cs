/*
 * The first time a collider on layer 8 enters, broadcasts StartClock under the @Ui root. Later
 * entries are ignored.
 */
using UnityEngine;

public class StartTrigger : MonoBehaviour {
	bool bStarted;
	Transform uiRoot;
	
	// Use this for initialization
	void Start () {
		bStarted = false;
		uiRoot = transform.Find("/@Ui");
	}
		
	void OnTriggerEnter(Collider other) {
		if(!bStarted && other.gameObject.layer == 8) {
			// The flag is set even when uiRoot was not found, so the clock cannot be started by a
			// later entry.
			bStarted = true;
			if(uiRoot != null)
				uiRoot.BroadcastMessage("StartClock", SendMessageOptions.DontRequireReceiver);
		}
	}
}
