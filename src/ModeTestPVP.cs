/*
 * Sets up a networked PvP race for testing. Like the live PvP mode, it sets the PvP rules, places
 * an item, starts the count-up timer and enables the Photon object last. It also hides the police
 * marker and turns off AI generation on PhotonMain. In the Windows editor it turns off player
 * generation, activates the FollowState object and deactivates the object named _Main Camera. The
 * endings match the live mode: the first of death or arrival broadcasts this player's rank over
 * RPC and loads the multiplayer finish screen.
 */
using UnityEngine;

public class ModeTestPVP : MonoBehaviour , MissionInterface{

    private int courseLength;
    private bool isGameEnded;
    private int wreckGoal = 100;

    private bool isGenerateAI = true;

    void Start()
    {
        StageMaster.current.PoliceMark.SetActive(false);

        CourseMission cMission = CourseMission.list[CourseMission.currentMission];
        HeatDisplay.current.isIncreaseOnLead = true;
        StageMaster.current.setGameRules(GameRuleType.PvPMultiplayerActual);
        StageMaster.current.damageMultiplier = 1f;

        StageMaster.current.ItemManager.placeSingleItemInRange();

        StageMaster.current.countUpTimer.enabled = true;


        isGenerateAI = (cMission.requirement == 0);
        StageMaster.current.photonMain.GetComponent<PhotonMain>().generateAI = false;

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            StageMaster.current.photonMain.GetComponent<PhotonMain>().generatePlayer = false;
            FollowState.instance.gameObject.SetActive(true);
            // GameObject.Find returns only active objects, so this line throws if "_Main Camera"
            // is missing or already inactive.
            GameObject.Find("_Main Camera").SetActive(false);
        }


        // The object is activated only after generateAI and generatePlayer have been set on its
        // PhotonMain component.
        StageMaster.current.photonMain.SetActive(true);

    }


    public void onPlayerDied()
    {
        if (isGameEnded) return;
        isGameEnded = true;


        StageMaster.missionResult = false;
        RaceInfo.flg_raceFinished = true;

        Debug.Log("broadcast my killer " + PlayerCar.instance.damageRecord.Killer);
        // Other players are told who wrecked this player, using the killer stored in the car's
        // damage record.
        PhotonMain.instance.photonView.RPC("broadcastWreck", PhotonTargets.Others, PlayerCar.instance.damageRecord.Killer);
        PhotonMain.instance.photonView.RPC("inputeRankBottom", PhotonTargets.All, PhotonNetwork.player.name);
        int myrank = PhotonMain.instance.getMyRankingAndPrize();
        StartCoroutine(StageMaster.current.loadScoreBoardInSec(10f, NaviInfo.UISCREEN_MULTIPLAYER_FINISH));
        PlayerCar.instance.setWrecked();
        StageMaster.current.WreckTag.onEnter("WRECKED!!!");
    }
    public void onDestinationReached()
    {
        if (isGameEnded) return;
        isGameEnded = true;
        StageMaster.missionResult = true;
        RaceInfo.flg_raceFinished = true;


        PhotonMain.instance.photonView.RPC("inputeRankTop", PhotonTargets.All, PhotonNetwork.player.name);
        int myrank = PhotonMain.instance.getMyRankingAndPrize();

        // Ranks 0 to 4 map to first through fifth place. Any other value skips the finish tag.
        switch (myrank)
        {
            case 0:
                StageMaster.current.FinishTag.onEnter("1ST PLACE!");
                break;
            case 1:
                StageMaster.current.FinishTag.onEnter("2ND PLACE!");
                break;
            case 2:
                StageMaster.current.FinishTag.onEnter("3RD PLACE!");
                break;
            case 3:
                StageMaster.current.FinishTag.onEnter("4TH PLACE!");
                break;
            case 4:
                StageMaster.current.FinishTag.onEnter("5TH PLACE!");
                break;
        }


        StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f, NaviInfo.UISCREEN_MULTIPLAYER_FINISH));
    }
    public void onTimeup()
    {

    }

}
