/*
 * Runs a race clock that counts down from 55 seconds and shows it as mm:ss:cc. It only ticks while
 * the player car is ready to play and the race is neither paused, finished nor frozen. Each tick
 * also copies the elapsed time into RaceInfo.raceTime. At zero it either opens the revive panel in
 * timeout mode or tells the stage the run has timed out. Bonus seconds come in through
 * addBonusTime, which queues popups that the tween's finish callback, onBonusTimeAniFinish, shows
 * one after another.
 */
using UnityEngine;

public class CountdownTimer : MonoBehaviour {
    public RevivePanel revivePan;
	public UILabel mTimeLabel;
	public UILabel mTimeBonusLabel;

	float timeElapsed = 0;
	
	float TimeRemain = 55f;  //원래 55f

	public static CountdownTimer instance;

    /// <summary>
    /// Queue of caption and formatted bonus text; cursor_listBonus points at the entry being shown,
    /// and the list is cleared once every entry has played.
    /// </summary>
    BetterList<StringFloat> list_bonusPopup;
    int cursor_listBonus = 0;

    public bool isMultiplayer = false;

    //for bonus time list
    public float[] carDestroyBonus = new float[] { 0, 0.25f, 0.5f, 0.75f, 1.0f, 1.25f };

    void Start () {
		instance = this;

        list_bonusPopup = new BetterList<StringFloat>();
        int m = (int)TimeRemain / 60;
        int s = (int)TimeRemain % 60;
		// ds holds hundredths, so 55.37 gives m=0, s=55, ds=37 and the label reads "00:55:37".
		int ds = (int)((TimeRemain-(int)TimeRemain)*100);
        string sds = (ds < 10) ? "0" + (ds) : "" + (ds);
        string sm = (m < 10) ? "0" + m : "" + m;
		string ss = (s < 10) ? "0" + s : "" + s;
		mTimeLabel.text = sm + ":" + ss + ":" + sds;
	}
	
    bool freezeClock = false;

	// Update is called once per frame
	void Update () {
        if (PlayerCar.instance != null && PlayerCar.instance.isReadyToPlay)
        {
            if (!RaceInfo.pauseGame && !RaceInfo.flg_raceFinished && !freezeClock)
                updateTime();
        }
	
	}

    public void resetTime(int time) {
        TimeRemain = time;
    }

    /// <summary>
    /// After this, the next non-zero addBonusTime call only lifts the freeze and adds no time.
    /// </summary>
    public void freezeTimeTillNextCheckpoint(float time) {
        TimeRemain = time;
        freezeClock = true;
    }

	void updateTime(){
		
		timeElapsed += Time.deltaTime;
		TimeRemain -= Time.deltaTime;
        RaceInfo.raceTime = timeElapsed;

		if(TimeRemain<=0)
        {
            Debug.Log("game over");

            // Freezing here stops the countdown from running while the revive panel is open.
            if (revivePan.getReviveCount() <= 1 && CourseMission.list[CourseMission.currentMission].currentGameRule == CourseMission.GameRule.Survival) {
                freezeClock = true;
                StartCoroutine(revivePan.onEnter(RevivePanel.modeTimeout));
			}
			else {
				StageMaster.current.onInfinteRunTimeOut ();
			}

			// Clamped so the label formats as 00:00:00 rather than a negative time.
			TimeRemain = 0;
		}

		int m = (int)TimeRemain / 60;
		int s = (int)TimeRemain % 60;
		int ds = (int)((TimeRemain-(int)TimeRemain)*100);
		
		string sds =(ds<10) ? "0" +(ds) : "" +(ds);
		string sm = (m<10) ? "0"+m : ""+m;
		string ss = (s<10) ? "0"+s : ""+s;
		mTimeLabel.text = sm+":"+ss+":"+sds;
	}
	
    public void addBonusTime(string caption, float _time)  {

        if (_time == 0 || revivePan.isDisplaying) return;

        // A frozen clock uses up this bonus to unfreeze, so no time is added and no popup is
        // shown.
        if (freezeClock) {
            freezeClock = false;
            return;
        }
		
		TimeRemain += _time;
		
		int m = (int)_time / 60;
		int s = (int)_time % 60;
		int ds = (int)((_time-(int)_time)*100);
        string sds = (ds < 10) ? "0" + (ds) : "" + (ds);
		// Minutes are not zero-padded here, so 2.5 gives "+0:02:50".
		string sm = "" + m;
		string ss = (s<10) ? "0"+s : ""+s;

		string bonusText = "+" + sm + ":" + ss + ":" + sds;

        list_bonusPopup.Add(new StringFloat(caption, bonusText));

        // Only the first queued entry starts the tween; later entries wait for
        // onBonusTimeAniFinish.
        if (list_bonusPopup.size == 1)
        {
            cursor_listBonus = 0;
            mTimeBonusLabel.transform.GetChild(0).GetComponent<UILabel>().text = caption;
            mTimeBonusLabel.gameObject.SetActive(true);
            mTimeBonusLabel.text = "+" + sm + ":" + ss + ":" + sds;
            mTimeBonusLabel.GetComponent<UIPlayTween>().Play(true);            
        }
	}

    public void onBonusTimeAniFinish()
    {
        // Moving past the last entry hides the label and clears the queue, so the next bonus
        // starts again at size 1.
        if (++cursor_listBonus >= list_bonusPopup.size)
        {
            mTimeBonusLabel.transform.localPosition = new Vector3(0, 30000, 0);
            mTimeBonusLabel.alpha = 0;
            mTimeBonusLabel.gameObject.SetActive(false);
            list_bonusPopup.Clear();
        }
        else
        {
            mTimeBonusLabel.transform.GetChild(0).GetComponent<UILabel>().text = list_bonusPopup[cursor_listBonus].st;
            mTimeBonusLabel.text = list_bonusPopup[cursor_listBonus].fl;
            mTimeBonusLabel.GetComponent<UIPlayTween>().Play(true);
        }
    }

    public static string getFormatedTimeInString(float time) {
        // For example, 125.5 gives "02:05:50"; minutes above 99 print more than two digits.
        int m = (int)(time / 60);
        int s = (int)(time % 60);
        int ds = (int)((time - (int)time) * 100);

        string sds = (ds < 10) ? "0" + (ds) : "" + (ds);
        string sm = (m < 10) ? "0" + m : "" + m;
        string ss = (s < 10) ? "0" + s : "" + s;
        return sm + ":" + ss + ":" + sds;
    }

    /// <summary>
    /// Fractions are dropped, so 3725.9 gives "01:02:05".
    /// </summary>
    public static string getFormatedTimeInStringWithHour(float time) {
        int h = (int)(time / 3600);
        int m = (int)((time % 3600) / 60);
        int s = (int)((time % 3600) % 60);

        string sh = (h < 10) ? "0" + h : "" + h;
        string sm = (m < 10) ? "0" + m : "" + m;
        string ss = (s < 10) ? "0" + s : "" + s;
        return sh + ":" + sm + ":" + ss;
    }

    /// <summary>
    /// Both fields are strings: st is the caption and fl is the formatted bonus text.
    /// </summary>
    public class StringFloat {
        public string st;
        public string fl;

        public StringFloat(string _st, string _fl) {
            st = _st;
            fl = _fl;
        }
    }
}
