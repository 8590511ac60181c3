/*
 * Lets the player tap a gold pickup once. Awake reads a saved gathered flag from PlayerPrefs and
 * destroys the object, with a log line, if the flag is set or no AchievementMgr is found. The
 * visibility callbacks let Update run only while the pickup is rendered. A touch near its screen
 * position calls Gather, which saves the flag, announces the find and counts it toward an
 * achievement.
 */
using UnityEngine;

public class GatherGold : MonoBehaviour {
	public string gatherId;
	private string prefName;
	private bool gathered;
	static string strAnnouncement = "You found klondike gold!";
	
	// replacement code for WaitingForInput achievement
	private AchievementMgr am;
	Camera c;
	float distSqr;
	Announcement announce;
	int ignoreBeyondThisX;
	
	void Awake() {
		// Touches in the rightmost fifth of the screen are ignored; on a 960-pixel-wide screen the
		// cutoff is 768.
		this.ignoreBeyondThisX = (int)(Screen.width*8/10.0f);
		
		Transform t = transform.Find("/@Ui/@Announce");
		if(t) {
			announce = t.GetComponent<Announcement>();
		}
		
		if( (iPhoneSettings.generation == iPhoneGeneration.iPhone4) ||
			(iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen)) {
			// The tap radius is stored squared so Update can compare it with a squared distance
			// without a square root: 50 pixels here, 25 on other devices.
			distSqr = 50*50;
		} else { // other devices
			distSqr = 25*25;
		}
		c = Camera.mainCamera;
		enabled = false;
		
		prefName = "gather"+gatherId;
		gathered = (PlayerPrefs.GetInt(prefName, 0) != 0);
		
		t = transform.Find("/@Ui/@AchievementMgr");
		if(t) {
			am = t.GetComponent<AchievementMgr>();
		}
		if(!am || gathered) {
			Debug.Log("Gathered="+gathered+prefName);
			Destroy(gameObject);
		}
	}
	
	void OnBecameVisible() {
		enabled = true;
	}
	
	void OnBecameInvisible() {
		enabled = false;
	}
	
	void Gather() {
		gathered = true;
		PlayerPrefs.SetInt(prefName, 1);
		// pop up
		announce.Announce(strAnnouncement);
		int t = PlayerPrefs.GetInt("sp.km", 0);
		t ++;
		PlayerPrefs.SetInt("sp.km", t);
		// Fires only when the saved count reaches exactly 11, so later gathers do not repeat the
		// achievement.
		if(t == 11) {
			am.Achieve("SnowyPeak.KlondikeMillionaire");
		}
		Destroy(gameObject);
	}
	
	void Update() {
		if(gathered) return;
		
		int i = 0;
		int l = Input.touchCount;
		if(l > 0) { // when you touch the screen
			Vector3 view = c.WorldToScreenPoint(transform.position);
			view.z = 0;
			for( ; i < l; i++) {
				Vector3 tc = Input.GetTouch(i).position;
				if(tc.x < ignoreBeyondThisX) {
					tc.z = 0;
					tc.x -= view.x;
					tc.y -= view.y;
					if(tc.x*tc.x + tc.y*tc.y < distSqr) {
						Gather();
						break;
					}
				}
			}
		}
	}
}
