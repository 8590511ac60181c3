/*
 * Every 0.1 seconds, moves one particle emitter to each DriveTrain under the parent whose dirt
 * amount is above 0.01, and emits a burst scaled by that amount.
 */
using UnityEngine;
using System.Collections;

public class ThrowDirt : MonoBehaviour {
	DriveTrain [] wheels;
	Vector3 lv;

	// Use this for initialization
	void Start () {
		// The base velocity is kept so that later scaling does not compound.
		lv = particleEmitter.localVelocity;
		wheels = transform.parent.GetComponentsInChildren<DriveTrain>();
		// Automatic emission is off, so particles come only from the Emit calls below.
		particleEmitter.emit = false;
		StartCoroutine(EmitDirt());
	}
	
	IEnumerator EmitDirt() {
		while(true) {
			foreach(var wheel in wheels) {
				float scale = Mathf.Clamp01(wheel.GetThrowDirt());
				if(scale > 0.01f) {
					// Example: scale 0.4 gives emission from 2 to 4, alpha 0.7, and 0.4 times the
					// base velocity.
					particleEmitter.minEmission = 5.0f * scale;
					particleEmitter.maxEmission = 10f * scale;
					Color c = renderer.material.GetColor("_TintColor");
					c.a = Mathf.Clamp01(0.5f + 0.5f * scale);
					renderer.material.SetColor("_TintColor", c);
					particleEmitter.localVelocity = lv * scale;
					transform.position = wheel.GetThrowDirtPos();
					particleEmitter.Emit();
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
}
