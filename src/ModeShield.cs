/*
 * A single-player mission that is won by ramming a required number of police cars while the shield
 * holds. Start reads the goal from the current CourseMission and shows it. Each FixedUpdate
 * compares StageMaster's shieldKillcount to the goal, updates the mission meter and finishes once
 * the goal is reached. The count is kept outside this class. Death or reaching the destination
 * ends the run as a loss, and isGameEnded lets only the first ending act.
 */
using UnityEngine;

public class ModeShield : MonoBehaviour, MissionInterface
{


    private bool isGameEnded;
    private int goal = 100;

    void Start()
    {
        goal = (int)CourseMission.list[CourseMission.currentMission].requirement;

        PauseMenuButton.goalDescr = "RAM THROUGH " + goal + " POLICE CARS WITH A UNBROKEN SHIELD";
        StartCoroutine(TutorialManager.instance.showErrorMessageForSec(PauseMenuButton.goalDescr, 4f));

        StageMaster.current.countUpTimer.enabled = true;
        StageMaster.current.playerCarSingle.gameObject.SetActive(true);
    }

    void FixedUpdate()
    {
        // Once any ending has fired, both the meter and the completion check stop.
        if (isGameEnded) return;
        
        MissionMeter.setPercentDone((float)StageMaster.current.shieldKillcount / (float)goal,"RAM W/SHIELD");

        // Example: with a goal of 3, the mission finishes on the first tick that shieldKillcount
        // reads 3 or more, even if the count jumped there from 1.
        if (StageMaster.current.shieldKillcount >= goal)
        {
            isGameEnded = true;
            StageMaster.missionResult = true;
            RaceInfo.flg_raceFinished = true;
            StageMaster.current.FinishTag.onEnter("FINISHED!!!");
            CourseMission.onMissionComplete();
            StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f, NaviInfo.UISCREEN_RACEFINISHED));
        }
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
            StageMaster.missionResult = false;
            RaceInfo.flg_raceFinished = true;
            StageMaster.current.WreckTag.onEnter("FAILED!!!");
            StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f, NaviInfo.UISCREEN_RACEFINISHED));

        }
    }

    public void onTimeup()
    {

    }

}
