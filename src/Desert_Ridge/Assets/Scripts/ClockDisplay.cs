using UnityEngine;

public class ClockDisplay : MonoBehaviour {
	
	private const int SLOT_HUNDREDTHS=7;			// digit slots in ps
	private const int SLOT_TENTHS=6;
	private const int SLOT_DOT=5;
	private const int SLOT_01s=4;
	private const int SLOT_10s=3;
	private const int SLOT_COLON=2;
	private const int SLOT_01m=1;
	private const int SLOT_10m=0;
	
	/// <summary>
	/// Needs eight entries in the order of the SLOT constants.
	/// </summary>
	public PackedSprite[] ps;						// digit sprites: (0)10m (1)1m (2)Colon (3)10s (4)1s (5)Dot (6)0.1s (7)0.01s
	
	private int timerWholeSeconds;					// remaining integer seconds
	private int timerMinutes;						// remaining integer minutes
	
	private int hundredths;							// 0.01 time remaining
	private int tenths;								// 0.1 time remaining	
	
	private int seconds1;							// 1s digit
	private int seconds10;							// 10s digit
	
	private int mins1;								// 1 min digit
	private int mins10;								// 10 min digit
	
	private float timer;					// time to show

	
	void UpdateTime() {

		ps[SLOT_DOT].PlayAnim("Dot");			// show dot between seconds and hundredths
		ps[SLOT_COLON].PlayAnim("Colon");		// show colon between minutes and seconds
		
		// Example: 125.5 gives minutes 2, seconds 0 and 5, tenths 5, hundredths 0, shown as
		// 02:05.50.
		timerWholeSeconds=(int)timer;										// integer part only

		timerMinutes=timerWholeSeconds/60;									// compute local variables
		hundredths=((int)(timer*100))%10;									// hundredths digit (0-9)
		tenths=((int)(timer*10))%10;										// tenths of a seconds (.0-.9)
		seconds1=timerWholeSeconds%10;										// ones digit of seconds (0-9)
		seconds10=(timerWholeSeconds%60)/10;								// tens digit of seconds (0-5)
		mins1=timerMinutes%10;												// ones digit of minutes (0-9)
		// Only two minute digits exist, so minutes wrap: 100 minutes shows as 00.
		mins10=(timerMinutes/10)%10;										// tens digit of minutes (0-9)

		ps[SLOT_HUNDREDTHS].PlayAnim(hundredths);					// show computed digits
		ps[SLOT_TENTHS].PlayAnim(tenths);
		
		ps[SLOT_01s].PlayAnim(seconds1);
		ps[SLOT_10s].PlayAnim(seconds10);
		
		ps[SLOT_01m].PlayAnim(mins1);
		ps[SLOT_10m].PlayAnim(mins10);
	}
	
	/// <summary>
	/// Refreshes every digit sprite at once, so a single call fully redraws the clock.
	/// </summary>
	public void SetTime(float t) {
		timer=t;
		UpdateTime();
	}
	
	public void ShowTime() {
		SpriteManager sm=GetComponent<SpriteManager>();
		sm.renderer.enabled=true;									// unhide digits
	}
	
	public void  HideTime() {
		SpriteManager sm=GetComponent<SpriteManager>();
		sm.renderer.enabled=false;									// hide digits
	}

}
