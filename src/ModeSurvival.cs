/*
 * A mission that runs on a countdown reset to 55. The run ends on whichever comes first, death or
 * the time running out, and both endings set missionResult to true. Reaching the destination does
 * nothing. isGameEnded lets only the first ending act.
 */
using UnityEngine;

public class ModeSurvival : MonoBehaviour, MissionInterface{

    private int courseLength;
    private bool isGameEnded;
    private int wreckGoal = 100;

    // Use this for initialization
    void Start()
    {
        StageMaster.current.countDownTimer.resetTime(55);
        StageMaster.current.countDownTimer.enabled = true;
        StageMaster.current.playerCarSingle.gameObject.SetActive(true);


        PauseMenuButton.goalDescr = "REACH GOAL BEFORE TIME RUN OUT.";
    }

    public void onPlayerDied()
    {
        if (isGameEnded) return;
        isGameEnded = true;

        StageMaster.missionResult = true;
        RaceInfo.flg_raceFinished = true;
        PlayerCar.instance.setWrecked();
        StageMaster.current.WreckTag.onEnter("WRECKED!!!");
        StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f, NaviInfo.UISCREEN_RACEFINISHED));
    }
    /// <summary>
    /// This is left empty, so reaching the destination neither ends nor scores the run.
    /// </summary>
    public void onDestinationReached()
    {

    }
    public void onTimeup()
    {
        if (isGameEnded) return;
        isGameEnded = true;

        StageMaster.missionResult = true;
        RaceInfo.flg_raceFinished = true;
        StageMaster.current.WreckTag.onEnter("TIME UP!");
        StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f, NaviInfo.UISCREEN_RACEFINISHED));
    }


}
