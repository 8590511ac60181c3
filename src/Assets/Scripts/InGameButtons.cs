/*
 * Hides the buttons by moving them to x = 5 when the pause menu shows or the stage completes,
 * keeping the old x so hiding the pause menu puts them back; an application pause sets the in-game
 * help flag.
 */
using UnityEngine;

public class InGameButtons : MonoBehaviour {
	
	private float hiddenx;
	
	void ShowButtons() {
		Vector3 p = transform.position;
		p.x = hiddenx;
		transform.position = p;
	}
	
	void HideButtons() {
		Vector3 p = transform.position;
		hiddenx = p.x;
		p.x = 5; // far away on x
		transform.position = p;
	}
	
	void HidePauseMenu() {
		ShowButtons();
	}
	
	void StageComplete() {
		HideButtons();
	}
	
	void ShowPauseMenu() {
		HideButtons();
	}
	
	void OnApplicationPause() {
		PlayerPrefs.SetInt("showInGameHelp", 1);
	}
	
	void Start() {
	}
}
