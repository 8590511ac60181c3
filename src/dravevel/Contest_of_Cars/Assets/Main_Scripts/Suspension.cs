/*
 * Sets up this wheel's spring joint and inserts a weighted Proxy body between this body and its
 * drive-train child. The child's joint then connects to the proxy, which is held to this body by a
 * fixed joint.
 */
using UnityEngine;

public class Suspension : MonoBehaviour {
	const int SPRING = 1100;
	ConfigurableJoint cj;
	
	void Awake() {
		cj = GetComponent<ConfigurableJoint>();
		cj.targetPosition = new Vector3(0, 0.06f, 0);
		JointDrive jd = cj.yDrive;
		// The spring is divided by the solver iterations, so 6 iterations give about 1833.
		jd.positionSpring = (11000f / Physics.solverIterationCount);
		cj.yDrive = jd;
		rigidbody.mass = 7.7f;
	
		// Find the Mesh below this Wheel
		var i = 0;
		Transform t = null;
		for (; i<transform.childCount; i++) {
			t = transform.GetChild(i);
			if (t.GetComponent<DriveTrain>() != null) {
				break;
			}
		}
		GameObject go = new GameObject();
		go.transform.name = "Proxy";
		// The proxy is built under the same parent first, so the copied local position, rotation
		// and scale place it exactly on this object before it is moved beneath it.
		go.transform.parent = transform.parent;
		go.transform.localPosition = transform.localPosition;
		go.transform.localRotation = transform.localRotation;
		go.transform.localScale = transform.localScale;
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.mass = 16;
		FixedJoint fj = go.AddComponent<FixedJoint>();
		fj.connectedBody = transform.rigidbody;
		ConfigurableJoint wheelJoint = t.GetComponent<ConfigurableJoint>();
		wheelJoint.connectedBody = go.rigidbody;
	
		go.transform.parent = transform;
		t.parent = go.transform;
	}
}
