using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DriveTrain : MonoBehaviour {
	private const float MAXSPEED = 95;					// 95 per 1/50 seconds
	private const float BREAKFORCEINIT = 300;			// need to match .unity scenes holding the wheel joints
	private const float WIPEOUTFORCE = 10;				// any impact above this triggers a potential wheel break (though wheels are invincible for a while)
	private const float WIPEOUTFORCESQ = 100;			// sq of impact
	private const float BREAKFORCEAFTERWIPEOUTMIN = 15.5f;	// min wheel break point AFTER the invincible timer

	private const float BREAKFORCEAFTERWIPEOUTMAX = 100f;
	private const float WHEELMASS = 1.5f;
	
	private const int PLAYSOUND_IMPACT=1;				// playNextSound act constants
	private const int PLAYSOUND_NONE=0;
	
	private ConfigurableJoint cj;						// the wheel attachment joint - if null, this wheel is not a driving wheel
	private ConfigurableJoint cj2;
	private Vector3 topSpeed=Vector3.zero;				// top angular speed from the joint setup
	private Vector3 targetSpeed;
	private float targetGas;
	private float nowGas;								// soft gas/brake
	private bool wipeout;								// the car has flipped, any hard impact will remove a wheel after the immunity timer
	private float throwDirt;							// how much do you want to show?
	private Vector3 throwDirtPos;						// where to spew pebbles?
	private bool detached;								// wheel has broken off

	public Axel theAxel;								// Axel will hide if wheels are detached
	private LinkedList<GameObject> mTouching;			// wheel is in contact with the ground
	private LinkedList<GameObject> mTouchingOther;		// wheel is in contact with ramps, props
	private int playNextSound;
	private float playSoundVol;
	private bool bBrake;
	private float brake;

	
	public bool GetIsFrontWheel() {
		return (name=="wheelLF" || name=="wheelRF");
	}
	
	public bool GetDetached() {
		return detached;
	}
	
	public float GetThrowDirt() {
		return throwDirt;
	}
	
	public Vector3 GetThrowDirtPos() {
		return throwDirtPos;
	}
	
	void OnJointBreak(float breakForce) {
		CarSounds.PlayCrash();
		gameObject.layer=9;									// move to the detached wheel layer
		detached=true;
		if (theAxel) {
			theAxel.BreakAxel();							// hide line render lines
		}
	}
	
	private void LockInXY() {
		// keep the wheel in the xy plane
		cj2=gameObject.AddComponent<ConfigurableJoint>();
		cj2.configuredInWorldSpace=true;
		cj2.angularXMotion=ConfigurableJointMotion.Free;			// conjunction with normal drive
		cj2.angularYMotion=ConfigurableJointMotion.Free;
		cj2.angularZMotion=ConfigurableJointMotion.Free;
		cj2.xMotion=ConfigurableJointMotion.Free;
		cj2.yMotion=ConfigurableJointMotion.Free;
		cj2.zMotion=ConfigurableJointMotion.Locked;				// released on wipeout
	}
	
	void Awake () {
        rigidbody.collisionDetectionMode=CollisionDetectionMode.ContinuousDynamic;	// prevent physx tunneling through walls
		throwDirtPos=Vector3.zero;
		throwDirt=0;
		mTouching=new LinkedList<GameObject>();
		mTouchingOther=new LinkedList<GameObject>();
	}
	
	void Start () {
		playNextSound=PLAYSOUND_NONE;
		bBrake=false;
		brake=0;
		wipeout=false;
		cj=GetComponent<ConfigurableJoint>();
		topSpeed=cj.targetAngularVelocity;
		targetGas=0;
		nowGas=0;
		cj.targetAngularVelocity=Vector3.zero;
		cj.breakForce=BREAKFORCEINIT;		// force needed to break the wheels so they detach from body
		rigidbody.mass=WHEELMASS;			// wheel mass
		rigidbody.drag=0;
		rigidbody.angularDrag=0;
		LockInXY();
	}
	
	IEnumerator BreakWheels() {
		// delay 1-3s
		yield return new WaitForSeconds(Random.Range(1f,3f));
		// set breakforce mid level
		if (cj!=null) {
			cj.breakForce=Random.Range(BREAKFORCEAFTERWIPEOUTMIN,BREAKFORCEAFTERWIPEOUTMAX);
		} 
	}
	
	void TriggerWipeout() {
		if (!wipeout) {
			wipeout=true;									// car hits something hard, wipeout = true
			cj2.zMotion=ConfigurableJointMotion.Free;		// release zlock during wipeout
			StartCoroutine(BreakWheels());					// allow wheels to break after a random delay
		}
	}
	
	void FixedUpdate() {
		if (bBrake) {
			rigidbody.SetMaxAngularVelocity(0);			// stop wheel spin while braking
		} else {
			rigidbody.SetMaxAngularVelocity(1e4f);		// otherwise let the wheel spin freely
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if (cj==null) return;							// this is not a driving wheel, so any regular wheel collisions do not matter
		
		if (collision.collider.gameObject.layer==0) {		// ground, ignore bushes or props
			mTouching.AddFirst(collision.collider.gameObject);
		    if (playNextSound==PLAYSOUND_NONE &&		// skip excess calc if we are not ready to play wheel sound yet
				CarSounds.CanPlayImpact() &&
				collision.impactForceSum.sqrMagnitude>4) {						// hard impact!
				float highVol=0.35f + 0.65f*Mathf.Clamp01(collision.impactForceSum.sqrMagnitude*0.02f);	// 0.35 - 1.0
				playNextSound=PLAYSOUND_IMPACT;
				playSoundVol=highVol;				
			}
			if (collision.impactForceSum.sqrMagnitude>WIPEOUTFORCESQ) {
				// do wipeout
				TriggerWipeout();
			}
		} else if (collision.collider.gameObject.layer==12) {
			// running over a prop, so don't spray dirt
			mTouchingOther.AddFirst(collision.collider.gameObject);
		}
	}
	
	void OnCollisionExit(Collision collision) {
		if (collision.collider.gameObject.layer==0) {
			mTouching.Remove(collision.collider.gameObject);
			throwDirt=0;
		} else if (collision.collider.gameObject.layer==12) {
			mTouchingOther.Remove(collision.collider.gameObject);
		}
	}
	
	void OnCollisionStay(Collision collision) {
		if (mTouching.Count>0) {							// wheel is in contact with the ground
			throwDirt=rigidbody.angularVelocity.magnitude*0.011f;	// how much dirt to kick up
			throwDirtPos=collision.contacts[0].point;		// where to put it
		}
	}
	
	void Drive(bool b) {
		if (cj==null) return;
		if (b) {
			JointDrive j=cj.angularXDrive;
			j.mode=JointDriveMode.Velocity;
			cj.angularXDrive=j;			
		} else {
			JointDrive j=cj.angularXDrive;
			j.mode=JointDriveMode.None;
			cj.angularXDrive=j;
		}
	}
	
	void ApplyGas(float f) {			// normal direction = -1 so if you want forward motion apply negative
		targetGas=f;
	}
	
	void ApplyBrake(float f) {
		brake=f;
	}
	
	void Update(){
		if (cj==null) return;												// skip master body collisions
		if (playNextSound!=PLAYSOUND_NONE) {
			CarSounds.PlayImpact(playSoundVol);
			playNextSound=PLAYSOUND_NONE;
		}
		float target=targetGas;
		int t=mTouching.Count;
		Vector3 v;
		if (brake>0) {			
			Drive(true);
			bBrake=true;							// limits wheel spin in FixedUpdate
			nowGas=0;								// forget any gas while braking
			v=(MAXSPEED*topSpeed*-0.2f);
			cj.targetAngularVelocity=v;
		} else {
			bBrake=false;
			Drive(true);
			if (t>0) {															// on ground
				nowGas=nowGas+(target-nowGas)*Mathf.Clamp01(1*Time.deltaTime);	// add first-order acclerate/deaccel on ground
			} else {															// off ground
				nowGas=nowGas+(target-nowGas)*Mathf.Clamp01(4*Time.deltaTime);	// faster response in the air for trick-landing recoveries
			}
			v=(nowGas*MAXSPEED*topSpeed);
			cj.targetAngularVelocity=v;											// value to apply here			
		}
		
		if (t>0) {															// on ground
			CarSounds.SetDriveSpeed(-0.95f*rigidbody.angularVelocity.z);	// engine sound factor (z-axis rotation)
		} else {
			CarSounds.SetDriveSpeed(+1.2f*v.x);
		}
	
	}
}
