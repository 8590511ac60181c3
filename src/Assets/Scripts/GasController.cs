using UnityEngine;

public class GasController : MonoBehaviour {
	
	private const string applyGas = "ApplyGas";
	private const string applyBrake = "ApplyBrake";
	private const float DEADZONE = 0.05f;
	private const float TILTSENSITIVITY = 1.0f;
	
	public float gas;
	
	private Vector3 local;
	
	DriveTrain[] wheels;
	bool tilt = true;
	
	float leftRight;
	
	static float forwardFromRearTires= 0;
	
	void Start() {
		wheels = GetComponentsInChildren<DriveTrain>();
		tilt = true;
		gas = 0;
		forwardFromRearTires = 0;
	}
	
	public void SetGas(float f) {
		gas = f;
		BroadcastMessage(applyGas, f, SendMessageOptions.DontRequireReceiver);
	}
	
	public void SetBrake(float f) {
		BroadcastMessage(applyBrake, f, SendMessageOptions.DontRequireReceiver);
	}
	
	void Update() {
		if(!tilt) return;
		// leftRight is between -1.0f(left) to 1.0f(right) after being applied past DEADZONE
		Vector3 acc = Input.acceleration;
		
		if(OrientationManager.currentDeviceOrientation == DeviceOrientation.LandscapeLeft) {
			leftRight = -acc.y;
		} else {
			leftRight = acc.y;
		}
		
		if((leftRight < -DEADZONE) || (leftRight > DEADZONE)) {
			leftRight += leftRight > 0 ? -DEADZONE : DEADZONE;
			float dir = leftRight > 0 ? 1 : -1;
			leftRight = Mathf.Pow(leftRight*dir, 2.75f); // Makes small angles have less effect; 0.2 on the tilt maps to like 0.06 there
			leftRight *= dir;
		} else {
			leftRight = 0;
		}
		
		// checks for a rear/not-forward-facing wheel that is throwing dirt
		forwardFromRearTires = 0;
		for(int i = 0; i < wheels.Length; i++) {
			DriveTrain d = wheels[i];
			if(!d.GetDetached() && d.GetThrowDirt() > 0.0f && !d.GetIsFrontWheel()) {
				forwardFromRearTires=1;
			}
		}
	}
	
	void FixedUpdate() {
		if(!tilt) return;
		if(rigidbody) {
			// forwardFromRearTires =0 or 1
			// and tilt left and right, from -1 to 1
			rigidbody.AddRelativeTorque(0, (forwardFromRearTires*50 + leftRight*800)*TILTSENSITIVITY, 0);
		}
	}
}
