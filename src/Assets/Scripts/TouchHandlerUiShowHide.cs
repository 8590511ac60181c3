/*
 * Touch handler that shows or hides its game object, logging its name when shown.
 */
using UnityEngine;


public class TouchHandlerUiShowHide : TouchHandler
{
	
	public void UiShow()
	{
		Debug.Log("UiShow" + name);
		gameObject.active = true;
	}
	
	public void UiHide()
	{
		gameObject.active = false;
	}
}
