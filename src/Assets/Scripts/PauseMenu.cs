/*
 * Hides the pause menu at Start; showing and hiding turn its renderer on or off and move it
 * between local x 0 and 2000.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	
	void Start() {
		HidePauseMenu();
	}
	
	void ShowPauseMenu() {
		Vector3 v = transform.localPosition;
		v.x = 0;
		transform.localPosition = v;
		renderer.enabled = true;
	}
	
	void HidePauseMenu() {
		renderer.enabled = false;
		Vector3 v = transform.localPosition;
		v.x = 2000;
		transform.localPosition = v;
	}
}
