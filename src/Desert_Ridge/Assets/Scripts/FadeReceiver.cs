using UnityEngine;

public class FadeReceiver : MonoBehaviour {
	
	void SetFadeAlpha(float a) {
		Color c=renderer.material.color;
		c.a=a;
		renderer.material.color=c;
	}
	
	void SetFadeEnabled(bool b) {
		if (!b) {									// set alpha=0 when disabling, but other color values are not changed - (to allow color alerts)
			SetFadeAlpha(0);
		}
		renderer.enabled=b;
	}
	
	
}
