using UnityEngine;

[RequireComponent (typeof (LineRenderer))]
public class Axel : MonoBehaviour {

	public Transform[] wheels;					// axel of wheels, connected by line renderer to show it
	private LineRenderer lr;
	private bool broken;
	
	void Start () {
		lr=GetComponent<LineRenderer>();		// required
		lr.SetVertexCount(2);					// axel is just a line segment
		lr.SetWidth(0.05f,0.05f);
		DriveTrain m=wheels[0].GetComponent<DriveTrain>();
		if (m) {
			m.theAxel=this;
		}
		m=wheels[1].GetComponent<DriveTrain>();
		if (m) {
			m.theAxel=this;
		}
		broken=false;
	}
	
	public void BreakAxel() {
		lr.renderer.enabled=false;
		broken=true;
	}
	
	void LateUpdate () {	
		if (!broken) {
			lr.SetPosition(0,wheels[0].position);
			lr.SetPosition(1,wheels[1].position);		
		}
   	}
}
