/*
 * Each frame turns touches into gas and brake for the GasController: a touch in the right 40% of
 * the screen sets gas by its height, the left 40% brakes fully, and the middle does nothing.
 */
using UnityEngine;

public class GasBrake : MonoBehaviour {
	public GasController gc;
	
	void Start() {
		Input.multiTouchEnabled = true;

	}
	
	void Update() {
		float brakeAmount = 0;
		gc.SetGas(0);
		if(Input.touchCount > 0) {
			for(int i = 0; i < Input.touchCount; i++) {
				Touch tc = Input.GetTouch(i);
				if(tc.phase == TouchPhase.Began || tc.phase == TouchPhase.Moved || tc.phase == TouchPhase.Stationary) {
					if(tc.position.x > Screen.width*0.6f) {
						gc.SetGas(1-(tc.position.y*1/Screen.height));
					} else if(tc.position.x < Screen.width*0.4f) {
						brakeAmount = 1;
					}
				}
			}
		}
		gc.SetBrake(brakeAmount);
	}
}
