/*
 * A single-player shockwave mission with two variants, chosen by the mission's target field. With
 * zero police, helicopter kills are tallied over the whole run in StageMaster's shockwaveKillcount
 * and checked in each FixedUpdate. With a nonzero police count, one shockwave must destroy at
 * least the required helicopters and police together, and onShockwaveDeployed reports each
 * shockwave's counts. Both paths, as well as death and arrival at the destination, set the shared
 * isGameEnded flag.
 */
using UnityEngine;

public class ModeShock : MonoBehaviour, MissionInterface
{
     private bool isGameEnded;
     private int police;
     private int heli;
     private int goal = 100;

    void Start()
    {
        // The requirement holds the helicopter count and target holds the police count.
        heli = (int)CourseMission.list[CourseMission.currentMission].requirement;
        police = CourseMission.list[CourseMission.currentMission].target;

        if (police == 0)
        {
            PauseMenuButton.goalDescr = "DESTROY " + heli + " HELICOPTER WITH SHOCKWAVE!";
        }
        else
        {
            PauseMenuButton.goalDescr = "DESTROY " + heli + " HELICOPTER AND " + police +" POLICE WITH A SINGLE SHOCKWAVE!";
        }

        StartCoroutine(TutorialManager.instance.showErrorMessageForSec(PauseMenuButton.goalDescr, 4f));

        StageMaster.current.countUpTimer.enabled = true;
        StageMaster.current.playerCarSingle.gameObject.SetActive(true);

    }


    void FixedUpdate()
    {
        if (isGameEnded) return;

        // Only the helicopter-only variant drives the meter here. The combined variant jumps the
        // meter straight to 1 when it succeeds.
        if (police == 0)
        {
            MissionMeter.setPercentDone((float)StageMaster.current.shockwaveKillcount / (float)heli, "HELI W/SHOCKWAVE");
        }

        // Because this path needs police == 0, kills spread over several shockwaves never finish
        // the combined variant.
        if (StageMaster.current.shockwaveKillcount >= heli && police == 0)
        {
            isGameEnded = true;
            StageMaster.missionResult = true;
            RaceInfo.flg_raceFinished = true;
            StageMaster.current.FinishTag.onEnter("FINISHED!!!");
            CourseMission.onMissionComplete();
            StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f, NaviInfo.UISCREEN_RACEFINISHED));
        }
    }


    public void onShockwaveDeployed(int countPolice, int countHeli)
    {

        Debug.Log("police " + countPolice + " Heli" + countHeli);

        // Example: with heli 1 and police 3, a shockwave reporting 3 police and 1 helicopter wins,
        // while 2 police and 1 helicopter does not. With police 0, any non-negative countPolice
        // passes, so a single shockwave can also win the helicopter-only variant.
        if (countPolice >= police && countHeli >= heli && !isGameEnded)
        {
            MissionMeter.setPercentDone( 1f, "HELI W/SHOCKWAVE");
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
