/*
 * Plays in-game music through a singleton. SetMusicLevel maps n to a level index, and a coroutine
 * plays clips until it reaches the done marker. Levels 3 to 5 alternate between the level and the
 * next index. The dive clip is always followed by the bang clip, and after that playback stops.
 * Indexes up to 8 are played, so musicLevels needs entries for each of them.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour {
	const int MUSICLEVEL_DONE = -1;
	const int MUSICLEVEL_DIVE = 7;
	const int MUSICLEVEL_BANG = 8;
	const float LATENCY = 0.000f;

	int nowPlaying;
	int nextLevel;

	static MusicPlayer singleton = null;
	
	public void Awake() {
		singleton = this;
	}

	public AudioClip [] musicLevels;
	
	// Use this for initialization
	public void Start () {
		nowPlaying = MUSICLEVEL_DONE;
	}
	
	public static void SetMusicLevel(float n) {
		if(singleton != null) {
			// Examples: n=1 gives floor(0)=0, n=0.5 gives floor(3.55)=3, and n=0 gives
			// floor(7.1)=7, which is the dive.
			singleton.SetLevel(Mathf.FloorToInt(7.1f * (1.0f - n)));	
		}
	}

	bool playing = false;
	
	public void SetLevel(int i) {
		parity = 0;
		nextLevel = i;
		// While a clip is playing, only nextLevel changes, and the running loop picks it up after
		// the current clip ends.
		if(!playing) {
			StartCoroutine(PlayMusic(i));
		}
	}
	
	int parity;

	public IEnumerator PlayMusic(int i) {
		playing = true;
		nextLevel = i;
		while (nextLevel != MUSICLEVEL_DONE) {
			if(nextLevel < 3 || nextLevel >= 6) { 
				nowPlaying = nextLevel;
			} else {
				// Parity was reset to 0 in SetLevel, so level 3 plays index 4 first, then 3, then
				// 4 again.
				parity = ((parity == 0)?1:0);
				nowPlaying = (nextLevel + parity);
			}
			audio.clip = musicLevels[nowPlaying];
			audio.Play();
			yield return new WaitForSeconds(Mathf.Clamp(audio.clip.length, 0, 1000));
			// This runs after the wait, so it overrides any SetLevel call made during the dive or
			// bang clip.
			if(nowPlaying == MUSICLEVEL_DIVE) {
				nextLevel = MUSICLEVEL_BANG;
			} else if(nowPlaying == MUSICLEVEL_BANG) {
				nextLevel = MUSICLEVEL_DONE;
			}
		}
		playing = false;
	}
}
