/*
 * Counts a label up from 0 to RaceInfo.CPWON once the grandparent panel is fully opaque. It then
 * credits CPWON to CarInfo.cpAvailable and saves.
 */
using UnityEngine;

public class CPCountDown : MonoBehaviour {

	UILabel labelCP;
	float countMultiplier = 10f;
	bool isCountingDown = false;

	int localCPEarned;
	UIPanel panel;

	void Awake (){
		labelCP = transform.GetChild (0).GetComponent<UILabel> ();
		panel = transform.parent.parent.GetComponent<UIPanel> ();
	}

	void Start () {
		startCounting ();
	}
	
	void FixedUpdate () {

		if (!isCountingDown)
			return;

		if (panel.alpha < 1)
						return;

		if (RaceInfo.CPWON > 50000)
						countMultiplier = 30f;
		else
			countMultiplier = 10f;

		int speed = 411; // CP per second to count up;

		// With multiplier 10 and a 0.02 s step, each step adds (int)82.2 = 82. Above 50000 CP the
		// multiplier is 30.
		if (localCPEarned < RaceInfo.CPWON) {
			localCPEarned += (int)(speed * Time.deltaTime * countMultiplier);
			if(localCPEarned >= RaceInfo.CPWON)	{
				localCPEarned = RaceInfo.CPWON;
				endCountdown();
			}
		}

		labelCP.text = CpDisplay.getNumberWithCommas (localCPEarned);
	}

	public void startCounting(){
		localCPEarned = 0;
		isCountingDown = true;
	}

	public void endCountdown(){
		// The guard makes the credit and save happen only once per startCounting.
		if (isCountingDown) {
			isCountingDown = false;
			CarInfo.cpAvailable += RaceInfo.CPWON;
			SaveDataManager.saveCP ();
		}
	}
}
