using UnityEngine;
using System.Collections;

public class DarknessTrigger : MonoBehaviour {
	
	private bool bRunning;
	private Darkness darkObject;
	private GameObject go;
	private Transform uiDarkness;
	
	void Start () {
		Transform t=transform.Find("/@Ui/Darkness");
		if (t) {
			darkObject=t.GetComponent<Darkness>();
	    }
		// With the overlay missing, the disabled flag also makes OnTriggerEnter ignore the player.
		if (darkObject==null) {										// optional to skip for levels with no darkness effect
			enabled=false;
		}
	}
	
	void OnTriggerEnter(Collider other) {						// make us dark
		if (other.gameObject.layer==8 &&						// is player
			enabled &&											// level has a darkness overlay
			!bRunning) {										// not already running
			go=other.gameObject;
			bRunning=true;										// prevent re-entry
			StartCoroutine(FadeToBlack());						// fade effect
		}
	}
	
	IEnumerator FadeToBlack() {
		while (bRunning) {
			// find how deep the car is into the box trigger
			float d=go.transform.position.y;					// distance of car into abyss
			// Depth fraction: 0 at the top of the box, 1 halfway down. Example with max.y 10 and
			// min.y 0: car at 7.5 gives 0.5.
			float t=Mathf.Clamp01((d-collider.bounds.max.y)/(0.5f*(collider.bounds.min.y-collider.bounds.max.y))); // percent of car's depth into abyss
			if (t>0) {
				if (!darkObject.renderer.enabled) {				// show darkness overlay
					darkObject.renderer.enabled=true;
				}
				Color c=darkObject.renderer.material.GetColor("_Color");
				c.a=t;
				darkObject.renderer.material.SetColor("_Color",c);
				// Alpha above 0.7 means the car is past 35% of the box height.
				if (t>0.7f) {
					PlayerPrefs.SetInt("abyss",1);					// remember the car fell into the abyss
				}
			} else {
				if (darkObject.renderer.enabled) {					// hide darkness overlay
					darkObject.renderer.enabled=false;
				}
			}
			// Polls every 0.05 s while bRunning stays set.
			yield return new WaitForSeconds(0.05f);
		}
	}
	
}
