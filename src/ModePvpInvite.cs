/*
 * Runs the local player's side of a networked PvP race. Start sets the PvP rules, places an item,
 * starts the count-up timer and enables the Photon object. FixedUpdate polls the room state unless
 * multiplayer testing is on. Death or arrival ends the race, and the shared isGameEnded flag lets
 * only the first of them act. Either ending broadcasts this player's rank over RPC, reads back the
 * local ranking and schedules the multiplayer finish screen.
 */
using UnityEngine;

public class ModePvpInvite : MonoBehaviour , MissionInterface{

    private int courseLength;
    private bool isGameEnded;
    private int wreckGoal = 100; 

    void Start()
    {
        HeatDisplay.current.isIncreaseOnLead = true;
        StageMaster.current.setGameRules(GameRuleType.PvPMultiplayerActual);
        StageMaster.current.damageMultiplier = 1f;

        StageMaster.current.ItemManager.placeSingleItemInRange();

        StageMaster.current.countUpTimer.enabled = true;

        StageMaster.current.photonMain.SetActive(true);

    }

    void FixedUpdate()
    {
        if (!StageMaster.current.isTestingMultiplayer)
        {
            StageMaster.current.checkRoomState();
        }
    }

    public void onPlayerDied()
    {
        // Stops a later arrival, or a repeated death, from sending the rank RPCs a second time.
        if (isGameEnded) return;
        isGameEnded = true;


        StageMaster.missionResult = false;
        RaceInfo.flg_raceFinished = true;

        Debug.Log("broadcast my killer " + PlayerCar.instance.damageRecord.Killer);
        // Other players are told who wrecked this player, using the killer stored in the car's
        // damage record at the moment of death.
        PhotonMain.instance.photonView.RPC("broadcastWreck", PhotonTargets.Others, PlayerCar.instance.damageRecord.Killer);
        PhotonMain.instance.photonView.RPC("inputeRankBottom", PhotonTargets.All, PhotonNetwork.player.name);
        int myrank = PhotonMain.instance.getMyRankingAndPrize();
        // A death waits 10 seconds before the score board, twice the 5 seconds used on arrival.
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

        // Ranks 0 to 4 map to first through fifth place. Any other value shows no finish tag, but
        // the score board still loads.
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

        StartCoroutine(StageMaster.current.loadScoreBoardInSec(5f,NaviInfo.UISCREEN_MULTIPLAYER_FINISH));

    }
    public void onTimeup()
    {

    }

}
