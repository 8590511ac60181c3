using UnityEngine;

public class AchievementMgr : MonoBehaviour {
	
	public AchievementNotification notification;		// the toast notifier

	
	public void Achieve(string s) {
		int x=PlayerPrefs.GetInt(s,0);		// Get achievement key
		if (x==0) {							// If not achieved
			PlayerPrefs.SetInt(s,1);		// Save achieved
			notification.Notify(s);			// toast it
		}
	}
	
	public bool isShowingNotification() {
		return notification.isShowing();
	}
	
	public void TrackComplete() {
		int trackIndex=PlayerPrefs.GetInt("ti",-1);
		
		if (MainMenuController.GetPlayMode()) {
			// single race complete = desert ridge race and trackIndex is the level completed
			if (trackIndex>=0 && trackIndex<=9) {
				int tn=trackIndex+1; 
				Achieve("DesertRidgeRace"+tn);
			}
			if (trackIndex==9) {					// last track - qualifies for other achievements
				int ccount=PlayerPrefs.GetInt("dr.cc",0);
				ccount++;
				PlayerPrefs.SetInt("dr.cc",ccount);		// save complete count
				if (ccount==1) Achieve("DesertRidge1x");
				if (ccount==10) Achieve("DesertRidge10x");
				if (ccount==20) Achieve("DesertRidge20x");
				if (ccount==40) Achieve("DesertRidge40x");
			}
		}
	}
	
}
