/*
 * Holds a MainMenuController reference. OnStateSet has no body, and DoSubmit only yields once.
 */
using UnityEngine;
using System.Collections;

public class SubmitScoresController: MonoBehaviour {

	public MainMenuController mmc;

	void OnStateSet () {
	}
	
	IEnumerator DoSubmit() {
		yield return null;
	}
}
