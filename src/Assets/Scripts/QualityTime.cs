/*
 * Receives Unity's pre-render callback for a camera on the same object.
 */
using UnityEngine;


public class QualityTime : MonoBehaviour
{
	void OnPreRender()
	{
	}
}
