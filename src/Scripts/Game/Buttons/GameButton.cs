/*
 * Turns a sprite with a collider into a press button on the game-button input layer. TouchBegan
 * claims a touch only when a ray from the render camera hits this collider. TouchMoved then
 * switches between down and up as the finger enters or leaves the button. TouchEnded sends
 * targetMessage to targetObject only if the finger is released over it. Pressing sets a 1.25
 * target scale that Update eases toward, and the sprite plays its Down or Normal animation when it
 * has one.
 */
using UnityEngine;

public class GameButton : TouchHandlerUiShowHide
{
	public const int BUTTON_NORMAL = 1;
	public const int BUTTON_DOWN = 2;

	PackedSprite packedSprite;
	
	public MonoBehaviour targetObject;
	public string targetMessage;
	
	Camera renderCamera;
	public Camera useCamera;
	
	int buttonState = BUTTON_NORMAL;

	Vector3 startScale;
	float currentScale = 1.0f;
	float targetScale = 1.0f;

	public void Update() {
		if(currentScale != targetScale) {
			// Closes 60% of the remaining gap each frame: from 1.0 toward 1.25 it goes 1.15, 1.21,
			// 1.234, then snaps once within 0.001.
			currentScale += 0.6f * (targetScale - currentScale);
			if(Mathf.Abs(currentScale - targetScale) < 0.001f)
				currentScale = targetScale;
			Vector3 newScale = startScale * currentScale;
			// Depth keeps its start value, so only width and height grow when pressed.
			newScale.z = startScale.z;
			transform.localScale = newScale;
		}
	}
	
    public void Prepare() {        
		SetLayerId(GameInput.LAYER_GAMEBUTTONS);
		
		buttonState = BUTTON_NORMAL;
		
		packedSprite = gameObject.GetComponent<PackedSprite>();
    }

    public void Awake() {
		startScale = transform.localScale;
        Prepare();
        if (!gameObject.rigidbody) {
            Rigidbody rb = gameObject.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.useGravity = false;
            rb.mass = 1;
        }
	}

    public override void Start() {
        // Touched casts its ray from renderCamera, so this order decides hit testing: the packed
        // sprite's camera first, then useCamera, then the main camera.
        if (packedSprite) {
            renderCamera = packedSprite.renderCamera;
        } else if (useCamera) {
            renderCamera = useCamera;
        } else {
            renderCamera = Camera.main;
        }
        Prepare();
		base.Start();
    }
	
	public void SetButtonDown() {
		if(buttonState != BUTTON_DOWN) {
			targetScale = 1.25f;

			buttonState = BUTTON_DOWN;
			if(packedSprite) {
		    	if(packedSprite.GetAnim("Down") != null)
					packedSprite.PlayAnim("Down");
				else
					packedSprite.RevertToStatic();
			}
		}
	}
	
	public void SetButtonUp() {
		if(buttonState != BUTTON_NORMAL) {
			targetScale = 1.0f;
			buttonState = BUTTON_NORMAL;
			if(packedSprite) {
				if(packedSprite.GetAnim("Normal") != null)
					packedSprite.PlayAnim("Normal");
				else
					packedSprite.RevertToStatic();
			}
		}
	}
	
	public bool Touched(Vector3 v) {
	  Ray r = renderCamera.ScreenPointToRay(v);
	  RaycastHit hit;
      return this.gameObject.collider.Raycast(r, out hit, 1000f);
	}
	
	public override int TouchBegan(Vector3 v) {
		if(Touched(v)) {
			TouchMoved(v);
			return RESULT_HANDLED;
		}
		return RESULT_IGNORED;
	}
	
	public override void TouchMoved(Vector3 v) {
		if(Touched(v))
			SetButtonDown();
		else
			SetButtonUp();
	}
		
	public override void TouchEnded(Vector3 v) {
		SetButtonUp();
		if(Touched(v) && targetObject != null) {
			targetObject.SendMessage(targetMessage, SendMessageOptions.DontRequireReceiver);
		}
	}
}
