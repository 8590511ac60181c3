using UnityEngine;
using System.Collections;

public class FinishTrigger : MonoBehaviour {
	
	private bool bFinished;
	private Transform ui;

	void Start() {
		bFinished=false;
		ui=transform.Find("/@Ui");
	}
	
	void FinishedRace() {
		if (ui!=null) {
			ui.BroadcastMessage("StageComplete",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	IEnumerator CoFinishedRace() {				// an extra frame before reporting the finish
		bFinished=true;
		yield return null;
		FinishedRace();
	}
	
	void OnTriggerEnter(Collider other) {		// finished, if entered by player
		if (!bFinished) {
			if (other.gameObject.layer==8) {
				StartCoroutine(CoFinishedRace());
			}
		}
	}
}
