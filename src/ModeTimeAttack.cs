/*
 * A single-player mission that is won by reaching the destination before a countdown ends. Start
 * sets the countdown from the current mission's requirement and enables it. Arrival completes the
 * mission, while death or the countdown running out fails it. isGameEnded lets only the first of
 * these three act.
 */
using UnityEngine;

public class ModeTimeAttack : MonoBehaviour , MissionInterface{

    private int courseLength;
    private bool isGameEnded;


    void Start()
    {
        courseLength = (int)CourseMission.list[CourseMission.currentMission].courseLength;


        StartCoroutine(TutorialManager.instance.showErrorMessageForSec("Get to the goal within time limit.", 4f));

        StageMaster.current.countDownTimer.enabled = true;
        // Example: a requirement of 90.7 is cast to 90 before it is passed to resetTime.
        StageMaster.current.countDownTimer.resetTime((int)CourseMission.list[CourseMission.currentMission].requirement);
        StageMaster.current.playerCarSingle.gameObject.SetActive(true);
    }

    public void onPlayerDied()
    {
        if (!isGameEnded)
        {
            isGameEnded = true;
            StageMaster.missionResult = false;
            RaceInfo.flg_raceFinished = true;
            PlayerCar.instance.setWrecked();
            StageMaster.current.WreckTag.onEnter("WRECKED!!!");
            StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f, NaviInfo.UISCREEN_RACEFINISHED));
        }
    }
    public void onDestinationReached()
    {
        if (!isGameEnded)
        {
            isGameEnded = true;
            StageMaster.missionResult = true;
            RaceInfo.flg_raceFinished = true;
            // The finish text is shown on WreckTag, not on FinishTag.
            StageMaster.current.WreckTag.onEnter("FINISH!!!");
            CourseMission.onMissionComplete();
            StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f, NaviInfo.UISCREEN_RACEFINISHED));
        }
    }
    public void onTimeup()
    {
        if (!isGameEnded)
        {
            isGameEnded = true;
            StageMaster.missionResult = false;
            RaceInfo.flg_raceFinished = true;
            StageMaster.current.WreckTag.onEnter("TIME UP!");
            StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f, NaviInfo.UISCREEN_RACEFINISHED));
        }
    }

}
