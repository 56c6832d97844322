/*
 * A tutorial mission that chooses which in-game tutorial to show from the mission's requirement,
 * then runs like a plain race. Arrival completes it, death fails it, and timeouts are ignored.
 * isGameEnded lets only the first ending act.
 */
using UnityEngine;

public class ModeTutorial : MonoBehaviour ,MissionInterface{

    private int tutorialId;
    private int courseLength;
    private bool isGameEnded;

    void Start() {
        // Values 0 to 3 each pick a TutorialManager screen. Any other value shows no screen, but
        // the race still starts.
        tutorialId = (int)CourseMission.list[CourseMission.currentMission].requirement;
        courseLength = (int)CourseMission.list[CourseMission.currentMission].courseLength;
        Debug.Log("tid" + tutorialId);

        if (tutorialId == 0)
        {
            // Tutorials 0 and 1 set carModelToLoad to 6 before the car object is activated at the
            // end of Start.
            StageMaster.current.playerCarSingle.GetComponent<PlayerCar>().carModelToLoad = 6;
            TutorialManager.instance.showIngame0();
        }
        else if(tutorialId == 1)
        {
            TutorialManager.instance.showIngame1();
            StageMaster.current.playerCarSingle.GetComponent<PlayerCar>().carModelToLoad = 6;
        }
        else if (tutorialId == 2)
        {
            TutorialManager.instance.showIngame2();
        }
        else if (tutorialId == 3)
        { 
            TutorialManager.instance.showIngame3();
        }


        StageMaster.current.countUpTimer.enabled = true;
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
            StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f,NaviInfo.UISCREEN_RACEFINISHED));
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
