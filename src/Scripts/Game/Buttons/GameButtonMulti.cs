/*
 * Steps an integer option stored in GameOptions through the values in stateValues each time a
 * touch is released over the button. The sprite shows the animation whose index is the stored
 * value's position in that array. Press and release only redraw that animation. The redraw also
 * runs on the first LateUpdate after Start or OnStateSet, and on re-enable after a disable.
 */
using UnityEngine;

public class GameButtonMulti : TouchHandlerUiShowHide
{
	public PackedSprite packedSprite;
	public string propertyName;
	
	public MonoBehaviour optionalMessageHandler;
	
	public int [] stateValues;
	
	bool bEnteredOnDisable;
	bool firstframe;
	
	public void Awake() {
		SetLayerId(GameInput.LAYER_GAMEBUTTONS);
	}
	
	public void OnStateSet() {
		firstframe = true;
	}
	
	public override void OnEnable() {
		base.OnEnable();
		if(bEnteredOnDisable) {
			SetButtonUp();
			bEnteredOnDisable = false;
		}
	}
	
	public override void OnDisable() {
		bEnteredOnDisable = true;
		base.OnDisable();
	}
	
	public override void Start() {
		base.Start();
		firstframe = true;
	}
	
	public void LateUpdate() {
		if(firstframe) {
			firstframe = false;
			SetButtonUp();
		}
	}
	
	public void SetButtonDown() {
		int i = GetIndex(GameOptions.GetIntProperty(propertyName));
		packedSprite.PlayAnim(i);
	}
	
	public void SetButtonUp() {
		int i = GetIndex(GameOptions.GetIntProperty(propertyName));
		packedSprite.PlayAnim(i);
	}
	
	public bool Touched(Vector3 v) {
	  Ray r = packedSprite.renderCamera.ScreenPointToRay(v);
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
	
	int GetIndex(int v) {
		for(int i=0;i<stateValues.Length;i++) {
			if(stateValues[i] == v)
				return i;
		}
		// A stored value that is not in stateValues falls back to the first state.
		return 0;
	}
	
	public override void TouchEnded(Vector3 v) {
		SetButtonUp();
		
		if(Touched(v)) {
			int i = GetIndex(GameOptions.GetIntProperty(propertyName)) + 1;
			// Wraps past the end: with stateValues {0, 1, 2} and a stored 2, index 3 becomes 0, so
			// 0 is stored.
			if(i >= stateValues.Length)
				i = 0;
			GameOptions.SetIntProperty(propertyName, stateValues[i]);
			
			if(optionalMessageHandler)
				optionalMessageHandler.SendMessage("HandleOptionChanged", propertyName, SendMessageOptions.DontRequireReceiver);
			
			SetButtonUp();
		}
	}
}
