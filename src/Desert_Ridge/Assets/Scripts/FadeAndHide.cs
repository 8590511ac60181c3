using UnityEngine;
using System.Collections;

public class FadeAndHide : MonoBehaviour {
	
	private bool touched;										// has the player input, with debounce
	private bool blockTouch;									// has the player input, with 0.05s debounce
	
	public float delay=4f;
	public float fadeout=2f;
	public bool anyKey=true;
	public Transform hideRoot;									// will broadcastmessage fade to all children of hideRoot
	
	private float initialAlpha=1.0f;
	
	void Start() {
		initialAlpha=renderer.material.color.a;
		ShowTheHelp();
	}
	
	IEnumerator FadeOut() {
		touched=false;
		blockTouch=true;
		yield return new WaitForSeconds(0.05f);
		blockTouch=false;
		float waitTime=delay;
		while (waitTime>0) {
			waitTime-=0.05f;
			yield return new WaitForSeconds(0.05f);
			if (touched) {
				waitTime=0;
			}
		}
		float fadeTime=fadeout;
		while (fadeTime>0) {
			fadeTime-=0.05f;													// 50ms fade steps
			Color c=renderer.material.color;
			c.a=(fadeTime/fadeout)*initialAlpha;
			renderer.material.color=c;
			if (hideRoot) {
				hideRoot.BroadcastMessage("SetFadeAlpha",c.a,SendMessageOptions.DontRequireReceiver);
			}
			yield return new WaitForSeconds(0.05f);
		}
		if (hideRoot) {
			hideRoot.BroadcastMessage("SetFadeEnabled",false,SendMessageOptions.DontRequireReceiver);
		}		
		enabled=false;
		renderer.enabled=false;												// remove renderer as proper disable mode
	}
	
	
	void ShowTheHelp() {
		if (PlayerPrefs.HasKey("showInGameHelp")) {
			if (hideRoot) {
				hideRoot.BroadcastMessage("SetFadeEnabled",true,SendMessageOptions.DontRequireReceiver);
			}
			enabled=true;												// script is reenabled
			renderer.enabled=true;										// reshow this object gui
			Color c=Color.grey;
			c.a=initialAlpha;											// fadeaway message backgound is grey
			renderer.material.color=c;
			if (hideRoot) {
				hideRoot.BroadcastMessage("SetFadeAlpha",c.a,SendMessageOptions.DontRequireReceiver);
			}
			StopCoroutine("FadeOut");
			StartCoroutine("FadeOut");
			PlayerPrefs.DeleteKey("showInGameHelp");
		} else {
			renderer.material.color=Color.clear;						// clear color while renderer=false
			enabled=false;												// script is disabled
			renderer.enabled=false;										// hide this object gui
			if (hideRoot) {
				hideRoot.BroadcastMessage("SetFadeEnabled",false,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	
	void Update() {
		if (!touched) {
			if (!blockTouch) {
				if (Input.touchCount>0) {
					touched=true;
				}
			}
		}
	}
	
}
