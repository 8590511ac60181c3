/*
 * Turns off this object's renderer when a HideBg message arrives.
 */
using UnityEngine;

public class HideBackground : MonoBehaviour {
	void HideBg() {
		renderer.enabled = false;
	}
}
