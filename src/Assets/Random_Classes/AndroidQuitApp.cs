/*
 * Quits the application once the genuine-app check is available and fails; once it passes, later
 * calls skip the check.
 */
using UnityEngine;

public class AndroidQuitApp : MonoBehaviour {
	private static bool verified = false;
	public static void OnUpdate() {
		if(!verified && iPhoneUtils.isApplicationGenuineAvailable) {
			if(iPhoneUtils.isApplicationGenuine) {
				verified = true;
			} else {
				Application.Quit();
			}
		}
	}
}
