using UnityEngine;

public class ScaleBackPhysics : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if (iPhoneSettings.generation == iPhoneGeneration.iPhone ||
			iPhoneSettings.generation == iPhoneGeneration.iPhone3G ||
			iPhoneSettings.generation == iPhoneGeneration.iPodTouch1Gen) {
		}
	}
		
	// Update is called once per frame
	void Update () {
	
	}
}
