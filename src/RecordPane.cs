/*
 * Shows the best distance and the ranked win-loss on start. Arriving from a finished race or a
 * wrecked car, it first stores RaceInfo.totalDistanceRan as the last record under MODE_NKM. It
 * then raises the best record if that distance beats it, and saves.
 */
using UnityEngine;

public class RecordPane : MonoBehaviour
{
	public UILabel lastRecord;
	public UILabel bestRecord;

	public UILabel labelWinLoss;
	public int localMode;

	void Start()
	{
		if(RaceInfo.RecordTimeBest == null)
		{
			SaveDataManager.loadRecordTimes();
		}

        // Both outcomes update the record the same way, and a larger distance counts as better.
        if (NaviInfo.nextScreen == NaviInfo.UISCREEN_RACEFINISHED)
		{
            RaceInfo.RecordTimeLast[RaceInfo.MODE_NKM] = RaceInfo.totalDistanceRan;
            if (RaceInfo.totalDistanceRan > RaceInfo.RecordTimeBest[RaceInfo.MODE_NKM])
            {
                RaceInfo.RecordTimeBest[RaceInfo.MODE_NKM] = RaceInfo.totalDistanceRan;
            }

            SaveDataManager.saveRecord();
        }
        else if(NaviInfo.nextScreen == NaviInfo.UISCREEN_CARWRECKED)
		{
            RaceInfo.RecordTimeLast[RaceInfo.MODE_NKM] = RaceInfo.totalDistanceRan;
            if (RaceInfo.totalDistanceRan > RaceInfo.RecordTimeBest[RaceInfo.MODE_NKM])
            {
                RaceInfo.RecordTimeBest[RaceInfo.MODE_NKM] = RaceInfo.totalDistanceRan;
            }

            SaveDataManager.saveRecord();
		}

		updateRecord();
	}

	public void updateRecord()
	{
		// Kept in localMode only; the label always reads the MODE_NKM record, whatever the course.
		localMode = RaceInfo.CourseSelected;

		if(RaceInfo.RecordTimeBest == null)
		{
			SaveDataManager.loadRecordTimes();
		}

        int rankedWin = RaceInfo.rankedWin;
        int rankedLoss = RaceInfo.rankedLoss;
		labelWinLoss.text = rankedWin + "  -  " + rankedLoss;

        // bestRecord may be unassigned. The distance is cut to whole metres, e.g. 1234.7 shows
        // "1234 M".
        if (bestRecord != null)
        {
            bestRecord.text = ((int)RaceInfo.RecordTimeBest[RaceInfo.MODE_NKM]) + " M";
        }
	}

	/// <summary>
	/// Formats seconds as mm:ss:hh with zero padding, e.g. 75.5 gives "01:15:50"; exactly 0 gives
	/// dashes.
	/// </summary>
	private string getTimeString(float time)
	{
		if(time == 0)
		{
			return "--:--:--";
		}
		
		int min = (int) (time / 60);
		int sec = (int) (time % 60);
		int microsec = (int) ((time - (int) time) * 100);
		
		string microsecStr = microsec < 10? "0" + microsec : "" + microsec;
		string minStr = min < 10? "0" + min : "" + min;
		string secStr = sec < 10? "0" + sec : "" + sec;
		
		return minStr + ":" + secStr + ":" + microsecStr;
	}
}
