/*
 * Drives the ranked match results screen. onEnter awards points by PlayerRank, saves the win/loss
 * and point totals, posts the score online for non-guests and starts the panel tween. animateScore
 * sets three CP targets, which FixedUpdate then counts up with a looping sound before calling
 * onRankEnter to tween in the rank letter. PostScoreAndGetRank and GetRank are chained coroutines
 * that fill labelDailyRank, which onEnterDailyRank fades in, and onEnterLapseResult shows the race
 * time.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;

public class MultiplayerFinish : MonoBehaviour
{
	//CONSTANTS
	public static int PlayerKilled = 2;
	public static int DamageDealt = 100;

	//UI PLAYMAKER
	public SinglePlayerPane singleplayer;
	public MultiplayerPan multiplayer;
	
	public UILabel labelDamageCause;
	public UILabel labelPlayerKill;
	public UILabel labelPrizeMoney;
	
	public UILabel labelPP;		//as for ranked, the prize will be in the form of PP, not MONEY
	
	/// <summary>
	/// Read by onEnter for the prize and by onRankEnter to pick a letter sprite; rank 0 earns the
	/// largest prize.
	/// </summary>
	public static int PlayerRank;
	
	/// <summary>
	/// Shown every FixedUpdate in labelTotalCPEarned, and set either by the count-up or by
	/// setTotalCpEarned.
	/// </summary>
	int totalCpEarned = 0;
	
	//new UI Playmaker
	public UILabel labelLapResult;
	public UILabel labelDailyRank;
	public UILabel labelTotalCPEarned;
	
	public UIWidget rankLetters;
	public UISprite[] listRankLetters;
	
	/// <summary>
	/// True from animateScore until the counted sum reaches sumScoreTotal; scoreCurrent and
	/// scoreTotal are only read while it is set.
	/// </summary>
	bool countingDamage;
	
	void FixedUpdate()
	{
		if(countingDamage)
		{
			if(!UISfx.instance.isPlayingNumCounting())
			{
				UISfx.instance.playNumberCounting();	
			}
			
			int tempTotalCp = 0; 
			for(int i=0;i<scoreCurrent.Length;i++)
			{
				// Each fixed step adds 341 to every entry, clamped to its total; e.g. a 20000 kill
				// total takes 59 steps, and the last step is clamped down from 20119.
				scoreCurrent[i] += 341;
				
				if(scoreCurrent[i] >= scoreTotal[i])
				{
					scoreCurrent[i] = scoreTotal[i];	
				}
				
				// In a diamond bet, entry 2 holds diamonds, so it is left out of the CP sum, which
				// matches sumScoreTotal leaving it out as well.
				if(RaceInfo.betDiamond != 0 && i == 2)
				{					
				}
				else
				{
					tempTotalCp += scoreCurrent[i];
				}
			}		
			
			labelPlayerKill.text = CpDisplay.getNumberWithCommas(scoreCurrent[0]) + "CP";
			labelDamageCause.text = CpDisplay.getNumberWithCommas(scoreCurrent[1]) + "CP";	
			if(RaceInfo.betDiamond == 0)
			{		
				labelPrizeMoney.text = CpDisplay.getNumberWithCommas(scoreCurrent[2]) + "CP";	
			}
			else
			{
				labelPrizeMoney.text = CpDisplay.getNumberWithCommas(scoreCurrent[2]) + " DIAMOND";
			}
			totalCpEarned = tempTotalCp;
			
			// Stopping here also ends the looping count sound and starts onRankEnter, so the rank
			// letter appears once per count-up.
			if(tempTotalCp >=sumScoreTotal)
			{
				countingDamage = false;
				UISfx.instance.stopNumberCounting();
				onRankEnter();
			}
		}
		
		// Written every step even when not counting, so a value from setTotalCpEarned appears on
		// the next FixedUpdate.
		labelTotalCPEarned.text = "CP EARNED: " + CpDisplay.getNumberWithCommas(totalCpEarned);
	}
	
	public void setTotalCpEarned(int total)
	{
		totalCpEarned = total;	
	}
	
	public void onRankEnter()
	{
		rankLetters.gameObject.SetActive(true);
		rankLetters.alpha = 0;
		
		foreach(UISprite sprite in listRankLetters)
		{
			sprite.gameObject.SetActive(false);	
		}
		
		// A rank past the last sprite shows the last sprite; e.g. rank 6 with five sprites shows
		// index 4.
		if(PlayerRank < listRankLetters.Length)
		{
			listRankLetters[PlayerRank].gameObject.SetActive(true);
			if(listRankLetters[PlayerRank].transform.childCount>0){
				// The first child's ParticleSystem is kept so that onRankEnterFinished can play
				// it.
				letterParticle = listRankLetters[PlayerRank].transform.GetChild(0).GetComponent<ParticleSystem>();
			}
		}
		else
		{
			listRankLetters[listRankLetters.Length-1].gameObject.SetActive(true);	
			if(listRankLetters[listRankLetters.Length-1].transform.childCount >0){
				letterParticle = listRankLetters[listRankLetters.Length-1].transform.GetChild(0).GetComponent<ParticleSystem>();
			}
		}
		
		TweenAlpha alpha = rankLetters.GetComponent<TweenAlpha>();
		TweenScale scale = rankLetters.GetComponent<TweenScale>();
		
		// Resetting before PlayForward replays the fade and scale from the start on every call.
		alpha.ResetToBeginning();
		alpha.PlayForward();
		scale.ResetToBeginning();
		scale.PlayForward();
	}
	
	ParticleSystem letterParticle;
	
	public void onRankEnterFinished()
	{
		if(letterParticle != null)
		{
			letterParticle.Play();
		}
	}
	
	public void onEnterDailyRank()
	{
		// Guests post no score, so the label stays hidden for them, while the tweens below still
		// reset.
		if(!UserInfo.isGuest())
		{
			labelDailyRank.gameObject.SetActive(true);
		}
		
		labelDailyRank.alpha = 0;
		TweenAlpha alpha = labelDailyRank.GetComponent<TweenAlpha>();
		TweenScale scale = labelDailyRank.GetComponent<TweenScale>();
		
		alpha.ResetToBeginning();
		alpha.PlayForward();
		scale.ResetToBeginning();
		scale.PlayForward();	
	}
	
	public void onEnterLapseResult()
	{
		labelLapResult.gameObject.SetActive(true);	
		
		labelLapResult.alpha = 0;
		
		labelLapResult.text = "LAPSE RESULT  " + CountdownTimer.getFormatedTimeInString(RaceInfo.raceTime);
		
		// A wrecked car replaces the race time text.
		if(NaviInfo.nextScreen == NaviInfo.UISCREEN_CARWRECKED)
		{
			labelLapResult.text = "LAPSE RESULT  CAR WRECKED";
		}
		
		TweenAlpha alpha = labelLapResult.GetComponent<TweenAlpha>();
		TweenScale scale = labelLapResult.GetComponent<TweenScale>();
		
		alpha.ResetToBeginning();
		alpha.PlayForward();
		scale.ResetToBeginning();
		scale.PlayForward();		
	}
	
	public void onEnter()
	{					
		//PRIZE PP
		int prizePp = 0;
		
		// Ranks 0 to 2 count as wins and ranks 3 and 4 as losses; any other rank gives 0 PP and
		// changes neither count.
		switch(PlayerRank)
		{
			case 0:
				prizePp = 6;
				RaceInfo.rankedWin++;
			break;
			case 1:
				prizePp = 4;
				RaceInfo.rankedWin++;
			break;
			case 2:
				prizePp = 2;
				RaceInfo.rankedWin++;
			break;
			case 3:
				prizePp = 1;
				RaceInfo.rankedLoss++;
			break;
			case 4:
				prizePp = 1;
				RaceInfo.rankedLoss++;
			break;
		}
		
		labelPP.text = prizePp + "PP";
		
		SaveDataManager.saveWinLossRatio();
		
		// The saved total is loaded before the prize is added; e.g. a loaded 40 plus rank 0's 6
		// saves 46.
		SaveDataManager.loadPlayerPoint();
		RaceInfo.playerPoint += prizePp;
		
		SaveDataManager.savePlayerPoint();
		
		//post all cars destroyed
		
		if(!UserInfo.isGuest())
		{
			// Posts the car destroy count with a distance of 0 and the prize as both daily and
			// total points; the "dailypoint" column makes GetRank show a daily rank.
			StartCoroutine(PostScoreAndGetRank(Mayham.carDestroyCount,0,prizePp,prizePp,"dailypoint")); 	
		}

		
		// Both are hidden here and shown again later by onEnterDailyRank and onRankEnter.
		labelDailyRank.gameObject.SetActive(false);
		rankLetters.gameObject.SetActive(false);
		
		UIPlayTween tween = GetComponent<UIPlayTween>();
		tween.playDirection = AnimationOrTween.Direction.Forward;
		tween.Play(true);
	}
	
	public void onExit()
	{
		gameObject.SetActive(false);	
	}
	
	int[] scoreTotal;
	int[] scoreCurrent;
	/// <summary>
	/// Sum of CP entries 0 and 1, plus entry 2 unless diamonds were bet; the count-up ends when
	/// this is reached.
	/// </summary>
	int sumScoreTotal = 0;
	int sumScoreCurrent = 0;
	
	public void animateScore()
	{
		scoreTotal = new int[3];
		scoreCurrent = new int[3];
			
		float carScalar = 1.0f;
		// Scales every CP entry by 1.15 when CarInfo.selectedCar is 7; diamonds are never scaled.
		if(CarInfo.selectedCar == 7) carScalar = 1.15f;
		
		// With a scalar of 1 this is 2 * 10000 = 20000.
		scoreTotal[0] = (int)(PlayerKilled * 10000 * carScalar);	//PlayerKilled = 2
		
		// E.g. with a scalar of 1 and 3 cars destroyed: 100 * 50 + 3 * 20 = 5060.
		scoreTotal[1] = (int) ((DamageDealt*50*carScalar) + Mayham.carDestroyCount*20*carScalar);	//DamageDealt = 100
		
		if(RaceInfo.betDiamond == 0)
		{
			scoreTotal[2] = (int)(RaceInfo.CPWON * carScalar);
			
			sumScoreTotal = scoreTotal[0] + scoreTotal[1] + scoreTotal[2];
		}
		else
		{	
			scoreTotal[2] = RaceInfo.DIAMONDWON;
			
			sumScoreTotal = scoreTotal[0] + scoreTotal[1];
			
			//first add the diamond
			CpDisplay.current.AddDiamondWithAnimation(RaceInfo.DIAMONDWON);
		}
		
		sumScoreCurrent = 0;
		// Set only after the arrays are filled, so FixedUpdate never counts into null arrays.
		countingDamage = true;
		
		//animate cp
		CpDisplay.current.AddCpWithAnimation(sumScoreTotal);
	}		
	
	IEnumerator PostScoreAndGetRank(int carwreck, int meter, int dailypoint, int point, string querryColumn)
	{
		labelDailyRank.text = "RETRIEVING ONLINE RANKING DATA...";
		
		string escapedUsername = WWW.EscapeURL(UserInfo.username);
		string escapedPassword = WWW.EscapeURL(UserInfo.password);
		// The hash covers the escaped username, the escaped password and the value of
		// Queries.getSecretKey(); the password itself is sent in the form from
		// Queries.passwordForm.
		string hash = MD5.Md5Sum(escapedUsername + escapedPassword + Queries.getSecretKey());
		
		string post_url = Queries.PAddress + "username=" + escapedUsername + "&hash=" + hash + "&carwreck=" + carwreck + "&meter=" + meter + "&dailypoint=" + dailypoint+ "&point=" + point + "&id=" + UserInfo.userid;
		
		WWW hs_post = new WWW(post_url, Queries.passwordForm(UserInfo.password));
		// Yielding the WWW resumes this coroutine once the request completes.
		yield return hs_post;
		
		// Only the exact body "success" counts; any other text is logged, and the label keeps its
		// retrieving text.
		if (hs_post.text.Equals("success"))
		{
			Debug.Log("post success");
			
			// An empty column posts the score without asking for a rank.
			if(!querryColumn.Equals(string.Empty))
			{
				StartCoroutine(GetRank(querryColumn));
			}
		}
		
		else
		{
			Debug.Log("FAILED TO POST SCORE, " + hs_post.text);
		}
	}	
	
	IEnumerator GetRank(string column)
	{		
		string onlineRankText = string.Empty;
		
		string escapedUsername = WWW.EscapeURL(UserInfo.username);
		string escapedPassword = WWW.EscapeURL(UserInfo.password);
		string hash = MD5.Md5Sum(escapedUsername + escapedPassword + Queries.getSecretKey());
			
		string post_url = Queries.QAddress + "username=" + escapedUsername + "&hash=" + hash + "&column=" + column + "&id=" + UserInfo.userid + "&querytype=" + (int)Queries.QueryType.getRankPerRecord + "&rankmin=" + 0 + "&range=" + 0;
				
		WWW hs_post = new WWW(post_url, Queries.passwordForm(UserInfo.password));
		yield return hs_post;
		
		string[] content = hs_post.text.Split(','); 
			
		int resultRank = -1;
		int resultRecord = -1;
		
		// Expects "rank,record"; e.g. "12,340" with column "meter" gives "ONLINE DISTANCE RANK:
		// 12, BEST RECORD: 340M", and any other part count shows the failure text.
		if(content.Length == 2)//RESULT MINIMAL SHOULD HAVE 2 STRING SEPARATED BY ','
		{
			resultRank = int.Parse(content[0]);
			resultRecord = int.Parse(content[1]);
			
			Debug.Log("rank: " + resultRank + ", record " + resultRecord);
			
			if(column.Equals("carwreck"))
			{
				onlineRankText = "ONLINE MAYHAM RANK: " + resultRank;
			}
			
			else if(column.Equals("meter"))
			{
				onlineRankText = "ONLINE DISTANCE RANK: " + resultRank + ", BEST RECORD: " + resultRecord + "M";
			}	
			
			else if(column.Equals("point"))
			{
				onlineRankText = "RANK: " + resultRank;
			}
			
			else
			{
				// Any other column, such as "dailypoint" from onEnter, shows a daily rank.
				onlineRankText = "DAILY RANK: " + resultRank;
			}
			
			labelDailyRank.text = onlineRankText;
		}
		else
		{
			onlineRankText = "FAILED TO RETRIEVE RANK DATA";
			
			labelDailyRank.text = onlineRankText;
			
			Debug.Log("FAILED TO POST SCORE, " + hs_post.text);
		}				
	}
}
