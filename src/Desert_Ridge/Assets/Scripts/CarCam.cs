using UnityEngine;

public class CarCam : MonoBehaviour {
	
	private const float CAMFLOAT=1;
	public Transform target;											// where is the car?
	private Vector3 originalOffset;										// where is the car wrt the camera?
	private Vector3 pLast;
	private Vector3 vel;
	private CarSounds carSounds;
	
	private float speedZoomNow;											// how far does the camera want to be?
	
	void Start () {
		vel=Vector3.zero;
		originalOffset=transform.position-target.position;
		carSounds=target.gameObject.GetComponent<CarSounds>();
		speedZoomNow=GetZoomForSpeed(0);
	}
	
	private float GetZoomForSpeed(float fSpeed) {
		float f=(fSpeed-10)*0.02f;							// 0 = slowest, 1 = full camera out-and-away camera
		f=(f<0?0:f);
		f=(f>1?1:f);
		f=1-f;
		if (Screen.width>=1024) {							// larger screens get a lower zoom
			f=1-f*0.25f;
		} else {
			f=1-f*0.40f;
		}
		return f;
	}
	
	void Update () {
		vel+=0.99f*Time.deltaTime*(target.rigidbody.velocity-vel);			// low pass filter
		Vector3 p=vel;
		p.x*=-0.1f;
		p.z=0;				// ignore z vel
		p.y*=0.1f;
		// use car sounds method for getting drive speed
		float speedZoomFuture=GetZoomForSpeed(carSounds.GetDriveSpeed());
		float lerpD=(speedZoomFuture-speedZoomNow)*Mathf.Clamp01(15*Time.deltaTime);
		speedZoomNow+=lerpD;
		transform.position=originalOffset*speedZoomNow+target.position+p;	// move camera by zoom
	}
}
