/*
 * Makes a text object cast a shadow. On Start, an instance that is not a clone instantiates a copy
 * of its own transform to serve as the shadow. It gives the original and the copy contrasting
 * colors, offsets the copy diagonally and in depth, and parents it under the original. SetText
 * changes only this object's TextMesh, and does nothing if there is none.
 */
using UnityEngine;

public class DropShadow : MonoBehaviour {
    TextMesh tm;
    Transform tmShadow;
    bool clone;
    public float shadowDepth = 1.0f;
    public float zDepth = 10.0f;

    public bool invert = false;
	
	void SetFadeAlpha(float a) {
		var c = renderer.material.color;
		c.a = a;
		renderer.material.color = c;
	}
	
	void SetFadeEnabled(bool b) {
		// When disabling, alpha is set to zero before the renderer is switched off.
		if(!b)
			SetFadeAlpha(0);
		
		renderer.enabled = b;
	}
	
	void SetClone() {
		clone = true;
	}

    void Start() {
        tm = GetComponent<TextMesh>();
        if (!clone) {
            // The copy carries this component too. SetClone must reach it before its own Start
            // runs, or the copy would spawn a shadow of its own and repeat.
            tmShadow = Instantiate(transform) as Transform;
            tmShadow.SendMessage("SetClone", SendMessageOptions.DontRequireReceiver);
            if (invert) {
                transform.renderer.material.color = new Color(0, 0, 0, 0.8f);
                tmShadow.renderer.material.color = new Color(1, 1, 1, 0.7f);
            } else {
                transform.renderer.material.color = new Color(1, 1, 1, 0.95f);
                tmShadow.renderer.material.color = new Color(0, 0, 0, 0.7f);
            }
            // Example: with shadowDepth 1 and zDepth 10, an original at (0,0,0) puts the shadow at
            // (1,-1,10).
            Vector3 v = transform.position;
            v.x += shadowDepth;
            v.y -= shadowDepth;
            v.z += zDepth;
            tmShadow.transform.position = v;
            // Parenting makes the shadow move with the original.
            tmShadow.parent = transform;
        }
    }
	
	public void SetText(string s) {
		if(tm)
			tm.text = s;
	}
}
