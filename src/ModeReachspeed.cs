/*
 * A single-player mission that is won by reaching a target speed. Start reads the required miles
 * per hour from the current CourseMission and converts it to the units compared against getSpeed.
 * FixedUpdate feeds the speed ratio to the mission meter and finishes once the target is met.
 * Death, or reaching the destination first, ends the run as a loss, and isGameEnded lets only the
 * first ending act.
 */
using UnityEngine;

public class ModeReachspeed : MonoBehaviour , MissionInterface{

    private float targetSpeed; 
    private bool isGameEnded;
    private int goal = 100;

    void Start()
    {
        goal = (int)CourseMission.list[CourseMission.currentMission].requirement;
        // Example: a requirement of 60 gives 60 * 1.60934 / 3.6 ≈ 26.82.
        targetSpeed = goal * 1.60934f / 3.60f;       //magic number: 1.60934 km in a mile and 3.6 km/h in 1 m/s

        PauseMenuButton.goalDescr = "REACH " + goal + "MPH TO COMPLETE THE MISSION";
        StartCoroutine(TutorialManager.instance.showErrorMessageForSec(PauseMenuButton.goalDescr,4f));

        StageMaster.current.countUpTimer.enabled = true;
        StageMaster.current.playerCarSingle.gameObject.SetActive(true);
    }

    void FixedUpdate()
    {
        if (isGameEnded) return;
        // The ratio is not clamped here, so it can pass 1 on the tick the target is exceeded.
        MissionMeter.setPercentDone(PlayerCar.instance.getSpeed() / targetSpeed , "REACH SPEED");


        if (PlayerCar.instance.getSpeed() >= targetSpeed)
        {
            isGameEnded = true;
            StageMaster.missionResult = true;
            RaceInfo.flg_raceFinished = true;
            StageMaster.current.FinishTag.onEnter("FINISHED!!!");
            CourseMission.onMissionComplete();

            StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f,NaviInfo.UISCREEN_RACEFINISHED));            
        }
    }

    public void onPlayerDied()
    {
        if (isGameEnded) return;
        isGameEnded = true;

        StageMaster.missionResult = false;
        RaceInfo.flg_raceFinished = true;
        PlayerCar.instance.setWrecked();
        StageMaster.current.WreckTag.onEnter("WRECKED!!!");
        StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f,NaviInfo.UISCREEN_RACEFINISHED));
    }
    /// <summary>
    /// In this mode, arriving before reaching the speed counts as a failure.
    /// </summary>
    public void onDestinationReached()
    {
        if (isGameEnded) return;
        isGameEnded = true;
        StageMaster.missionResult = false;
        RaceInfo.flg_raceFinished = true;
        StageMaster.current.WreckTag.onEnter("FAILED!!!");
        StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f, NaviInfo.UISCREEN_RACEFINISHED));
    }

    public void onTimeup()
    {

    }

}
