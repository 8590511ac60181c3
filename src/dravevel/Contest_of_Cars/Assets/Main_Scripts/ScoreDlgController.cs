/*
 * Runs a two-step score dialog. OnStateSet resets it to the congratulations step. Each More call
 * advances it: first to the scores step with different animations, then by asking mmc to show the
 * final scores. Skip sends that request directly from either step.
 */
using UnityEngine;

public class ScoreDlgController : MonoBehaviour {
	const int STATE_CONGRATS = 0;
	const int STATE_LETSLOOKATSCORES = 1;
	
	public PackedSprite msgText;
	public PackedSprite scoreGirl;
	public PackedSprite moreEndButton;
	
	int dlgState;
	
	public MainMenuController mmc;
	
	// Use this for initialization
	void Start () {
	}
	
	void OnStateSet() {
		ScoreStart();
	}
	
	void ScoreStart() {
		dlgState = STATE_CONGRATS;
		UpdateSprites();
	}
	
	void UpdateSprites() {
		if(dlgState == STATE_CONGRATS) {
			msgText.PlayAnim("Congrats");
			moreEndButton.PlayAnim("More");
		}
		else if(dlgState == STATE_LETSLOOKATSCORES) {
			msgText.PlayAnim("Scores");
			moreEndButton.PlayAnim("End");
		}
	}
	
	void Skip() {
		mmc.SendMessage("ShowFinalScores", SendMessageOptions.DontRequireReceiver);
	}
	
	void More() {
		if(dlgState == STATE_CONGRATS) {
			dlgState = STATE_LETSLOOKATSCORES;
			UpdateSprites();
		}
		else if(dlgState == STATE_LETSLOOKATSCORES) {
			Skip();
		}
	
	}
}
