/*
 * Shows or hides its game object by setting its active flag.
 */
using UnityEngine;

public class UiShowHide : MonoBehaviour
{
	public void UiShow()
	{
		gameObject.active = true;
	}
	
	public void UiHide()
	{
		gameObject.active = false;
	}
}
