/*
 * Runs the wreck-count mission. On start it reads the wreck goal and course length of the current
 * CourseMission, announces the goal and starts the count-up timer. When the player dies it marks
 * the mission as failed, wrecks the player car and loads the race-finished scoreboard after 5
 * seconds. Reaching the destination and running out of time do nothing.
 */
using UnityEngine;

public class Mode4km : MonoBehaviour, MissionInterface
{
    int courseLength;
    bool isGameEnded = false;
    int wreakGoal = 100;

    // Use this for initialization
    void Start()
    {
        wreakGoal = (int)CourseMission.list[CourseMission.currentMission].requirement;
        courseLength = (int)CourseMission.list[CourseMission.currentMission].courseLength;

		TutorialManager.instance.onErrorMessage("WRECK " + wreakGoal + " CARS TO COMPLETE THIS MISSION!");
        
		StageMaster.current.countUpTimer.enabled = true;
    }


    public void onPlayerDied()
    {
        isGameEnded = true;

        StageMaster.missionResult = false;
        RaceInfo.flg_raceFinished = true;
        PlayerCar.instance.setWrecked();
        StageMaster.current.WreckTag.onEnter("WRECKED!!!");
        StartCoroutine(StageMaster.current.loadScoreBoardInSec(5, NaviInfo.UISCREEN_RACEFINISHED));
    }
    public void onDestinationReached()
    {
    }
    public void onTimeup()
    {
        
    }
}
