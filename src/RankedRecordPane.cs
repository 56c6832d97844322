/*
 * On start, shows the ranked win-loss record and player points, loading both from save data first
 * when points read zero.
 */
using UnityEngine;

public class RankedRecordPane : MonoBehaviour
{
    public UILabel labelWinLoss;
    public UILabel labelPP;

    void Start()
    {
        displayRecord();
    }

    private void displayRecord()
    {
        // Zero is taken to mean not yet loaded, so a player who really has zero points reloads
        // every time.
        if (RaceInfo.playerPoint == 0)
        {
            SaveDataManager.loadPlayerPoint();
            SaveDataManager.loadWinLossRatio();
        }

        labelWinLoss.text = RaceInfo.rankedWin + "  -  " + RaceInfo.rankedLoss;
        labelPP.text = RaceInfo.playerPoint+"";
    }

}
