/*
 * A single-player race against AI cars. Start spawns as many AI players as the mission's
 * requirement, giving each a distinct stat entry chosen at random and an X offset from
 * availableXStartPos. Each FixedUpdate scans StageMaster's listAIPlayer, which includes the
 * player's own state. The race is won if the player's z position reaches the course length first,
 * and lost if an AI's does. It is also won once npcDeathcount reaches the number of spawned cars.
 * isGameEnded lets only the first ending act.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModeVersusAI : MonoBehaviour , MissionInterface{

    private int courseLength;
    private bool isGameEnded;
    private int totalCar;

    /// <summary>
    /// X offsets are taken in spawn order. Its four entries cap the number of cars, because a
    /// larger requirement indexes past the end of the array.
    /// </summary>
    public int[] availableXStartPos = { 3, -3, 6, -6 };

    void Start()
    {

        CourseMission cMission = CourseMission.list[CourseMission.currentMission];
        courseLength = (int)cMission.courseLength;
        totalCar = (int)cMission.requirement;

        PauseMenuButton.goalDescr = "GET TO THE GOAL BEFORE OPPONENT DOES.";

        StartCoroutine(TutorialManager.instance.showErrorMessageForSec(PauseMenuButton.goalDescr, 5f));

        StageMaster.current.countUpTimer.enabled = true;
        StageMaster.current.IsAiAbleToPickupItem = false;
        StageMaster.current.playerCarSingle.gameObject.SetActive(true);


        // Holds the indices of stat entries not yet assigned, so no two spawned cars share stats.
        // The requirement must not exceed listAIPlayer's length, or a draw from the emptied list
        // throws.
        List<int> unusedNPCList = new List<int>();

        for (int i = 0; i < cMission.listAIPlayer.Length; i++)
        {
            unusedNPCList.Add(i);
        }

        for (int i = 0; i < totalCar; i++)
        {
            GameObject npc = (GameObject)Instantiate(Resources.Load("AIPlayer"), new Vector3(availableXStartPos[i], 0, 0), Quaternion.identity);
            // Example: with three stat entries and two cars, the first draw picks from {0,1,2},
            // say 1, which leaves {0,2} for the second draw.
            int ind = Random.Range(0, unusedNPCList.Count);
            npc.GetComponent<AI_Player>().myStat = cMission.listAIPlayer[unusedNPCList[ind]];
            unusedNPCList.RemoveAt(ind);
        }


    }


    void FixedUpdate()
    { 
        // The scan keeps running after the game ends, and the isGameEnded guards make any repeat
        // calls do nothing.
        for (int i = 0; i < StageMaster.current.listAIPlayer.Count; i++)
        {
            AI_CarState ai = StageMaster.current.listAIPlayer[i];

            // Entries are checked in list order within a tick. If the player and an AI both cross
            // the line on the same tick, whichever appears earlier in listAIPlayer decides the
            // result.
            if (ai.pos.z >= RaceInfo.currentCourseLength)
            {
                //finished
                if (ai == PlayerCar.state)
                {
                    onDestinationReached();
                }
                else
                {
                    onAIDestinationReached();
                }
            }

        }

        // Eliminating every spawned car counts as a win. With a requirement of 0, this holds
        // whenever npcDeathcount is 0 or more.
        if (StageMaster.current.npcDeathcount >= totalCar)
        {
            onDestinationReached();
        }


    }
 
    public void onAIDestinationReached()
    {

        if(!isGameEnded)
        {
            isGameEnded = true;
            StageMaster.missionResult = false;
            RaceInfo.flg_raceFinished = true;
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

        if(!isGameEnded)
        {
            isGameEnded = true;
            StageMaster.missionResult = true;
            RaceInfo.flg_raceFinished = true;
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
