/*
 * While the last ApplyGas value is positive, pushes the rigidbody along its right axis with force
 * 400 each physics step.
 */
using UnityEngine;

public class RocketGas : MonoBehaviour {
	float gas = 0.0f;
	
	void ApplyGas(float f) {
		gas = f;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		if(gas > 0) {
			rigidbody.AddForce(transform.right * 400);
		}
	}
	
	void Update() {
	}
}
