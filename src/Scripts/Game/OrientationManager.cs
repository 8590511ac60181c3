/*
 * Holds one static device orientation, which starts as LandscapeLeft.
 */
using UnityEngine;

public class OrientationManager : MonoBehaviour {
	public static DeviceOrientation currentDeviceOrientation = DeviceOrientation.LandscapeLeft;
}
