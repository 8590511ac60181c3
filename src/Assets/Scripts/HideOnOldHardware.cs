/*
 * Hides this object's renderer at start on a first-generation iPod touch, the original iPhone and
 * the iPhone 3G.
 */
using UnityEngine;

public class HideOnOldHardware : MonoBehaviour {
	
	void Start () {
		if((iPhoneSettings.generation == iPhoneGeneration.iPodTouch1Gen) ||
			(iPhoneSettings.generation == iPhoneGeneration.iPhone) ||
			(iPhoneSettings.generation == iPhoneGeneration.iPhone3G)) {
			renderer.enabled = false;
		}
	}
}
