/*
 * Steps a help dialog through a greeting, twelve tips and a farewell, each More press advancing
 * one step and UpdateSprites redrawing the character and text for the current state. Finishing
 * sends the main menu controller back from options and saves that help was seen, so later
 * greetings use the Back text.
 */
using UnityEngine;

public class HelpDialogController : MonoBehaviour {
	private const int STATE_GREETING = 0, STATE_SHOWINGTIPS = 1, STATE_END = 2;
	private const int tipcount = 11;
	
	/// <summary>
	/// One emote per tip, indexed by showingtip from 0 to 11.
	/// </summary>
	string[] emotes = new string[] { "Happy", "Secret", "Concern", "Happy", "Secret", "Concern", "Shock", "Concern", "Shock", "Happy", "Shock", "Concern" };
	
	private bool bAlreadyHelped;
	private int stateHelp;
	private int showingtip;
	public TextMesh moreEndButton;
	public PackedSprite dlgText;
	public MainMenuController mmc;
	public PackedSprite helpGirl;
	
	void Start() {
		StartHelp();
	}
	
	private void UpdateSprites() {
		if(stateHelp == STATE_GREETING) {
			helpGirl.PlayAnim(0);
			moreEndButton.BroadcastMessage("SetText", "MORE...", SendMessageOptions.DontRequireReceiver);
			if(bAlreadyHelped) dlgText.PlayAnim("Back");
			else dlgText.PlayAnim("Hello");
		} else if(stateHelp == STATE_SHOWINGTIPS) {
			helpGirl.PlayAnim(emotes[showingtip]);
			dlgText.PlayAnim("Tip"+(showingtip+1));
		} else if(stateHelp == STATE_END) {
			helpGirl.PlayAnim(0);
			dlgText.PlayAnim("Bye");
			moreEndButton.BroadcastMessage("SetText", "END.", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void StartHelp() {
		bAlreadyHelped = (PlayerPrefs.GetInt("AlreadyHelped", 0) != 0);
		showingtip = 0;
		stateHelp = STATE_GREETING;
		UpdateSprites();
	}
	
	private void EndHelp() {
		mmc.SendMessage("MainFromOptions", SendMessageOptions.DontRequireReceiver);
		showingtip = 0;
		stateHelp = STATE_GREETING;
		bAlreadyHelped = true;
		PlayerPrefs.SetInt("AlreadyHelped", 1);
		UpdateSprites();
	}
	
	private void More() {
		if(stateHelp == STATE_GREETING) {
			stateHelp = STATE_SHOWINGTIPS;
			showingtip = 0;
			UpdateSprites();
		} else if(stateHelp == STATE_SHOWINGTIPS) {
			// showingtip runs from 0 to 11, giving Tip1 to Tip12; the press after Tip12 moves to
			// the farewell.
			if(showingtip < tipcount) {
				showingtip++;
			} else {
				stateHelp = STATE_END;
			}
			UpdateSprites();
		} else if(stateHelp == STATE_END) {
			EndHelp();
		}
	}
}
