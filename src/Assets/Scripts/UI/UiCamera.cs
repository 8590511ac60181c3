/*
 * Sizes an orthographic camera at startup so one world unit spans one pixel.
 */
using UnityEngine;

public class UiCamera : MonoBehaviour
{
	
	public void Awake()
	{
		camera.orthographicSize = Screen.height / 2;
	}
}
