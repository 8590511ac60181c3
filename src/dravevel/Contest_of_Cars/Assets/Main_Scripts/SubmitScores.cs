using UnityEngine;

public class SubmitScores : MonoBehaviour {
	Vector3 originalLocalPosition;
	Vector3 hiddenPosition;
	public bool hideWhenSubmit;

	// Use this for initialization
	void Awake () {
	}
		
	// Use this for initialization
	void Start () {
		originalLocalPosition = transform.localPosition;
		// This move bad art off of the view.
		hiddenPosition = originalLocalPosition;
		hiddenPosition.y += 2000;
		HideSubmit();
	}
	
	void DoShow() {
		transform.localPosition = originalLocalPosition;
	}
	
	void DoHide() {
		transform.localPosition = hiddenPosition;
	}
	
	void ShowSubmit() {
		if (hideWhenSubmit) {
			DoHide();
		}
		else {
			DoShow();
		}
	}
	
	void HideSubmit() {
		if (hideWhenSubmit) {
			DoShow();
		}
		else {
			DoHide();
		}
	}
}
