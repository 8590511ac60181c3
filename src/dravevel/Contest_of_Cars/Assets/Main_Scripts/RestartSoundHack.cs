/*
 * Calls Play on the AudioSource one frame after each OnApplicationPause call.
 */
using UnityEngine;
using System.Collections;

public class RestartSoundHack : MonoBehaviour {
	IEnumerator ResumePlay() {
		yield return null;
		audio.Play();
	}
	
	void OnApplicationPause() {
		StartCoroutine(ResumePlay());
	}
}
