/*
 * Hides this object's renderer as soon as it loads.
 */
using UnityEngine;

public class Darkness : MonoBehaviour {

	void Awake () {
		renderer.enabled=false;
	}
	
}
