/*
 * Runs a slow-motion meter. While active it sets timeScale to 0.1 and drains timeCount by
 * deltaTime × 10. Because deltaTime is already scaled by 0.1, that is about one unit per real
 * second, so a full meter lasts about one second. When inactive, the meter refills at 0.25 per
 * second, taking four seconds from empty. The HUD bar mirrors timeCount every frame.
 */
using UnityEngine;

public class StopTimer : MonoBehaviour {

	public UISprite timerBar;
	bool isStoperOn = false;
	float timeCount = 1f;
	
	void Start () 
	{
	    
	}
	
	void Update () 
	{
		if(isStoperOn)
		{
			Time.timeScale = 0.1f;
			timeCount -= Time.deltaTime * ( 10f );
			if(timeCount < 0)
			{
				Time.timeScale = 1f;
				timeCount = 0;
				isStoperOn = false;
			}
		}
		else
		{
			if( timeCount < 1f )
			{
				Time.timeScale = 1f;
				timeCount += Time.deltaTime * 0.25f;
			}
		}

		updateHud();
	}

	public void onStopButton()
	{
		print( "time stop" );
		isStoperOn = !isStoperOn;
	}

	void resetNitrogen()
	{
		timeCount = 1f;
	}

	public bool isTimeStoped()
	{
		return isStoperOn;
	}

	void updateHud()
	{
		timerBar.fillAmount = timeCount / 1f;
	}
	
	public float stopTimeAvailable()
	{
		return timeCount;
	}
}
