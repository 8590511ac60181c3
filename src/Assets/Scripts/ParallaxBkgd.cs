/*
 * Slides the background by parent travel divided by worldDistance, times bkgdDistance: a parent
 * move of 10, with values 100 and 5, shifts it 0.5.
 */
using UnityEngine;

public class ParallaxBkgd : MonoBehaviour {

	private float      originalX;
	private Vector3    originalOffset;
	
	public  float bkgdDistance;
	public  float worldDistance;
	
	
	void Start() {
		originalOffset = transform.localPosition;
		originalX      = transform.parent.position.x;
	}
	
	void Update() {
		float dx = (transform.parent.position.x - originalX) / worldDistance;
		Vector3 v = originalOffset;
		v.x += dx * bkgdDistance;
		transform.localPosition = v;
	}
}
