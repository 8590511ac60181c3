using UnityEngine;

public class AlignLeftRight : MonoBehaviour {
	
	public Camera c;		// optional target camera - otherwise uses Main

	void Awake () {
		// align obj to left or right (depending on sign of x) in camera at z of sprite
		if (c==null) {
			c=Camera.main;
		}
		float d=c.orthographicSize;
		Vector3 v=transform.localPosition;
		float s=v.x<0?-1:1;							// sign of x coord
		v.x=s * d * Screen.width/Screen.height;		// align on the x-axis in camera
		transform.localPosition=v;
	}
	
}
