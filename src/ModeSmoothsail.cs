/*
 * A single-player mission that is won by reaching the destination without being slowed down.
 * onSlowdown fails the mission immediately, onDestinationReached completes it, and death also
 * fails it. Each ending sets isGameEnded first, so whichever comes first decides the result and
 * later calls do nothing.
 */
using UnityEngine;

public class ModeSmoothsail : MonoBehaviour, MissionInterface
{

    private bool isGameEnded;
    private int goal = 100;

    void Start()
    {
        goal = (int)CourseMission.list[CourseMission.currentMission].requirement;

        PauseMenuButton.goalDescr = "FINISH THE RACE WITHOUT BEING SLOWED DOWN EVEN ONCE!";
        StartCoroutine(TutorialManager.instance.showErrorMessageForSec(PauseMenuButton.goalDescr, 4f));

        StageMaster.current.countUpTimer.enabled = true;
        StageMaster.current.playerCarSingle.gameObject.SetActive(true);
    }
    /// <summary>
    /// A single slowdown is enough to fail; there is no count or threshold.
    /// </summary>
    public void onSlowdown()
    {
        if (!isGameEnded)
        {
            isGameEnded = true;
            StageMaster.missionResult = false;
            RaceInfo.flg_raceFinished = true;
            // The car is also set wrecked here, so a slowdown stops play in the same way a death
            // does.
            PlayerCar.instance.setWrecked();
            StageMaster.current.WreckTag.onEnter("FAILED!!!");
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
            StageMaster.missionResult = true;
            RaceInfo.flg_raceFinished = true;
            StageMaster.current.FinishTag.onEnter("FINISHED!!!");
            CourseMission.onMissionComplete();
            StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f, NaviInfo.UISCREEN_RACEFINISHED));

        }
    }

    public void onTimeup()
    {

    }

}
