/*
 * Any collider entering this trigger sends HideBg through the main camera's hierarchy.
 */
using UnityEngine;

public class HideBgTrigger : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		Camera.mainCamera.BroadcastMessage("HideBg", SendMessageOptions.DontRequireReceiver);
	}
}
