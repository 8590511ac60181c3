/*
 * Follows trackObject at the offset captured in Start. When useVel is set, it adds a per-axis
 * scaled velocity lead.
 */
using UnityEngine;

public class Tracker : MonoBehaviour {
	public bool useVel;
	public Vector3 frameVelMagVector = Vector3.zero;
	Vector3 originalOffset;
	public Transform trackObject;

	// Use this for initialization
	void Start () {
		originalOffset = transform.position - trackObject.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(useVel) {
			// useVel requires trackObject to have a rigidbody.
			Vector3 v = trackObject.rigidbody.velocity;
			v.Scale(frameVelMagVector);
			// Example: velocity (10,0,0), frameVelMagVector (1,0,0) and deltaTime 0.02 add 0.2 on
			// x.
			transform.position = trackObject.position + v * Time.deltaTime + originalOffset;
		} else {
			transform.position = trackObject.position + originalOffset;
		}
	}
}
