/*
 * A single-player mission that is won when one rocket destroys a required number of cars. Start
 * reads that number from the current CourseMission and shows it. onRocketExplosion then receives
 * each explosion's kill count. Only a single explosion that meets the goal wins, because counts
 * from separate explosions are never added together. Death or reaching the destination ends the
 * run as a loss, and isGameEnded lets only the first ending act.
 */
using UnityEngine;

public class ModeRocket : MonoBehaviour, MissionInterface {

    private bool isGameEnded;
    private int goal = 100;

    void Start()
    {
        goal = (int)CourseMission.list[CourseMission.currentMission].requirement;

        PauseMenuButton.goalDescr = "DESTROY " + goal + " CARS WITH A SINGLE ROCKET!";
        StartCoroutine(TutorialManager.instance.showErrorMessageForSec(PauseMenuButton.goalDescr, 4f));

        StageMaster.current.countUpTimer.enabled = true;
        StageMaster.current.playerCarSingle.gameObject.SetActive(true);
    }

    public void onRocketExplosion(int count)
    {
        Debug.Log("rocket explosion " + count);
        // Example: with a goal of 5, a count of 3 shows 0.6 on the meter and does not finish.
        MissionMeter.setPercentDone((float)count / (float)goal, "DESTROY W/ROCKET");

        // The meter is updated before this check, so it still moves after the game ends, but
        // completion can only happen once.
        if (count >= goal && !isGameEnded)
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
