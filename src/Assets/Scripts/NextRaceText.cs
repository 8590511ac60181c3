/*
 * Sets its TextMesh to the next event's race number, counting 1 to 10 over and over.
 */
using UnityEngine;

public class NextRaceText : MonoBehaviour {

	void OnStateSet() {
		TextMesh tm = GetComponent(typeof(TextMesh)) as TextMesh;
		if (tm) {
			int eventNumber = MainMenuController.GetNextEvent() % 10;
			tm.text = "RACE " + (eventNumber + 1);
		}
	}

}
