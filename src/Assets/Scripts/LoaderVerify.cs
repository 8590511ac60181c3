/*
 * Downloads a text file at start and loads the main menu only when the body is exactly "ok",
 * otherwise printing what came back.
 */
using UnityEngine;
using System.Collections;

public class LoaderVerify : MonoBehaviour {
	public string url="http://games.example/public/ok/st.txt";
	// Use this for initialization
	IEnumerator Start () {
		print(url);
		WWW www = new WWW(url);
        yield return www;
		
		string text = www.text;
				
		if(text == "ok") {
			Application.LoadLevel("MainMenu");
		} else {
			print(text);
		}
	}
}
