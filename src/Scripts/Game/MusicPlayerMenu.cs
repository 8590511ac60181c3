/*
 * Loops through every menu clip in order, starting at index 0 on Start and wrapping to the first
 * clip after the last.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayerMenu : MonoBehaviour {
	const int MUSICLEVEL_DONE = -1;
	const int MUSICLEVEL_DIVE = 7;
	const int MUSICLEVEL_BANG = 8;
	const float LATENCY = 0.000f;

	int nowPlaying;

	public AudioClip [] musicLevels;
	
	// Use this for initialization
	public void Start () {
		SetLevel(0);
	}

	bool playing = false;
	
	public void SetLevel(int i) {
		// The loop never ends, so playing stays true and only the first call starts playback. That
		// playback always begins at index 0.
		if(!playing) {
			StartCoroutine(PlayMusic(0));
		}
	}

	public IEnumerator PlayMusic(int i) {
		playing = true;
		nowPlaying = i;
		while (true) {
			audio.clip = musicLevels[nowPlaying];
			audio.Play();
			yield return new WaitForSeconds(Mathf.Clamp(audio.clip.length, 0, 1000));
			nowPlaying++;
			if(nowPlaying >= musicLevels.Length)
				nowPlaying = 0;
		}
	}
}
