/*
 * Keeps audio, vibration and online settings as static flags backed by PlayerPrefs. Init loads
 * them only once, and a missing key defaults to 1, which means on. SetIntProperty writes a value
 * to PlayerPrefs and to the matching flag. HsStage and WorldPersonal are stored but have no flag.
 * GetIntProperty reads PlayerPrefs directly rather than the cached flags.
 */
using UnityEngine;

public class GameOptions : MonoBehaviour {
	public static bool online;
	static bool inited;
	
	public static bool vibration = true;
	public static bool sounds = true;
	public static bool music = true;
	
	public static void Init() {
		if(!inited) {				
			// Any nonzero stored value counts as true.
			vibration = (PlayerPrefs.GetInt ("Vibration", 1) != 0);
			sounds = (PlayerPrefs.GetInt ("Sounds", 1) != 0);	
			music = (PlayerPrefs.GetInt ("Music", 1) != 0);
			online = (PlayerPrefs.GetInt("online", 1) != 0);
			inited = true;
		}
	}

	public static void SetIntProperty(string s, int i) {
		// Lowercase names map to capitalized pref keys, except "online". A name that matches no
		// branch is ignored.
		if(s == "sounds") {
			PlayerPrefs.SetInt ("Sounds", i);
			sounds = (i != 0);
		}
		else if(s == "vibration") {
			PlayerPrefs.SetInt ("Vibration", i);
			vibration = (i != 0);
		}
		else if(s == "music") {
			PlayerPrefs.SetInt ("Music", i);
			music = (i != 0);
		}
		else if(s == "online") {
			PlayerPrefs.SetInt("online", i);
			online = (i != 0);
		} else if(s == "HsStage") {
			PlayerPrefs.SetInt("HsStage", i);
		}
		else if (s == "WorldPersonal") {
			PlayerPrefs.SetInt("WorldPersonal", i);
		}
	}
	
	public static int GetIntProperty(string s) {
		if(s == "sounds") {
			return PlayerPrefs.GetInt ("Sounds", 1);
		}
		else if(s == "vibration") {
			return PlayerPrefs.GetInt ("Vibration", 1);
		}
		else if(s == "music") {
			return PlayerPrefs.GetInt ("Music", 1);
		}
		else if(s == "HsStage") {
			return PlayerPrefs.GetInt("HsStage", 0);
		}
		else if(s == "WorldPersonal") {
			return PlayerPrefs.GetInt("WorldPersonal", 0);
		}
		else if(s == "online") {
			return PlayerPrefs.GetInt("online", 1);
		}
		// An unknown name yields 0.
		return 0;
	}
}
