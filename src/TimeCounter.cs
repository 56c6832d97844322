/*
 * Adds frame time to a counter only while the race is unpaused and unfinished and the player car
 * is ready. It copies the total into RaceInfo.raceTime and shows it as minutes:seconds:hundredths.
 */
using UnityEngine;

public class TimeCounter : MonoBehaviour
{

    public UILabel mTimeLabel;

    private float timeElapsed = 0;

    void Update()
    {
        if (PlayerCar.instance == null)
        {
            return;
        }
        if (!RaceInfo.pauseGame && !RaceInfo.flg_raceFinished && PlayerCar.instance.isReadyToPlay)
        {
            updateTime();
        }
    }

    void updateTime()
    {
        timeElapsed += Time.deltaTime;
        RaceInfo.raceTime = timeElapsed;

        // Get minutes
        int minutes = (int)(timeElapsed / 60.0f);
        int seconds = (int)(timeElapsed % 60);

        // Get milliseconds
        int milliseconds = (int)((timeElapsed - (int)(timeElapsed)) * 100);

        // The third field is the fraction of a second times 100, so it holds hundredths. For
        // example, 75.37 s gives 1, 15 and 37, shown as 01:15:37. Values under 10 get a leading
        // zero.
        string millisecondsString = (milliseconds < 10) ? "0" + milliseconds : "" + milliseconds;
        string minuteString = (minutes < 10) ? "0" + minutes : minutes.ToString();
        string secondString = (seconds < 10) ? "0" + seconds : seconds.ToString();


        mTimeLabel.text = minuteString + ":" + secondString + ":" + millisecondsString;
    }
}
