/*
 * Drives the end-of-race results screen. onEnter hides the result labels and plays the panel's
 * tween; for signed-in users it also posts the run's car-wreck count and distance online and then
 * asks for the player's rank. The lap result, daily rank and rank letter are each shown by their
 * own entry method, which restarts alpha and scale tweens. When the rank letter's animation
 * finishes, the base reward is added to the CP already earned, and both CP and diamonds are
 * counted up on screen. FixedUpdate keeps the earned label in step with those totals, and
 * onBackBtn returns to the menu that fits the mission's game rule.
 */
using UnityEngine;
using System.Collections;

public class SinglePlayerFinish : MonoBehaviour 
{
    public GameObject backBtn;
    /// <summary>
    /// CP earned in the race. It is set from outside by setTotalCpEarned and raised by the base
    /// reward once the rank letter appears.
    /// </summary>
    private int totalCpEarned;
    /// <summary>
    /// Written only by getBaseReward; it stays zero until then, which keeps the diamond line
    /// hidden.
    /// </summary>
    private int totalDiamondEarned;
    public UILabel labelLapResult;
    public UILabel labelDailyRank;
    public UILabel labelTotalCPEarned;
    public UIWidget rankLetters;
    public UISprite[] listRankLetters;
    public UISprite spriteWreckText;
    public UILabel labelFailed;
    public UISprite spriteRaceFinished;
    public Mayham mayham;
    private ParticleSystem letterParticle;
    public CourseSelectHelper selectHelper;
    public CourseMissionGrid missionSelect;
    public DifficultySelect diffSelect;


	/// <summary>
	/// Rewritten every physics step so the label follows the totals as they change.
	/// </summary>
	void FixedUpdate () 
    {
        if (totalDiamondEarned == 0)
        {
            labelTotalCPEarned.text = "CP EARNED: " + CpDisplay.getNumberWithCommas(totalCpEarned);
        }
        else
        {
            labelTotalCPEarned.text = "CP EARNED: " + CpDisplay.getNumberWithCommas(totalCpEarned) + "\nDIAMOND EARNED: " + totalDiamondEarned;
        }
	}

    public void setTotalCpEarned(int total)
    {
        this.totalCpEarned = total;
    }

    /// <summary>
    /// Returns the CP reward for the current mission and, as a side effect, sets
    /// totalDiamondEarned; a failed mission gives 0 CP and 0 diamonds.
    /// </summary>
    public int getBaseReward()
    {
        // Car 7 earns 15 percent more CP.
        float carmodifier = CarInfo.selectedCar == 7 ? 1.15f : 1f;

        float baseReward = 0;
        totalDiamondEarned = 0;
        if (StageMaster.missionResult)
        {
            baseReward = CourseMission.list[CourseMission.currentMission].rewardCp*carmodifier;
            totalDiamondEarned = CourseMission.list[CourseMission.currentMission].rewardDia;

            // Survival replaces the mission's CP with a fixed amount by rank: with a modifier of
            // 1, rank 2 gives 9000 and rank 5 gives 0. A rank above 5 matches no case and keeps
            // the mission's CP. Diamonds still come from the mission.
            if (CourseMission.list[CourseMission.currentMission].currentGameRule == CourseMission.GameRule.Survival)
            {
                Debug.Log("rule if" + Mayham.rank);
                switch (Mayham.rank)
                {
                    case 0:
                        baseReward = 16000*carmodifier;
                        break;
                    case 1:
                        baseReward = 12000*carmodifier;
                        break;
                    case 2:
                        baseReward = 9000*carmodifier;
                        break;
                    case 3:
                        baseReward = 6000*carmodifier;
                        break;
                    case 4:
                        baseReward = 4000*carmodifier;
                        break;
                    case 5:
                        baseReward = 0;
                        break;
                }
            }
        }

        // The cast truncates the float toward zero.
        return (int)baseReward;
    }

    /// <summary>
    /// Shows exactly one rank letter sprite, then fades and scales the letter group in.
    /// </summary>
    public void onRankEnter()
    {
        this.rankLetters.gameObject.SetActive(true);
        rankLetters.alpha = 0;
        foreach (UISprite sp in listRankLetters)
        {
            sp.gameObject.SetActive(false);
        }

        if (CourseMission.list[CourseMission.currentMission].currentGameRule == CourseMission.GameRule.Survival)
        {
            // Survival shows the letter at the rank's index, and ranks past the end of the list
            // fall back to the last letter.
            if (Mayham.rank < listRankLetters.Length)
            {
                listRankLetters[Mayham.rank].gameObject.SetActive(true);
                if (listRankLetters[Mayham.rank].transform.childCount > 0)
                {
                    // A particle system on the letter's first child, if there is one, is kept so
                    // that onRankEnterFinished can play it.
                    letterParticle = listRankLetters[Mayham.rank].transform.GetChild(0).GetComponent<ParticleSystem>();
                }
            }
            else
            {
                listRankLetters[listRankLetters.Length - 1].gameObject.SetActive(true);

                if (listRankLetters[(listRankLetters.Length - 1)].transform.childCount > 0)
                {
                    letterParticle = listRankLetters[(listRankLetters.Length - 1)].transform.GetChild(0).GetComponent<ParticleSystem>();
                }  
            }
        }
        else
        {
            // Other game rules show the first letter on success and the last letter on failure.
            if (StageMaster.missionResult)
            {
                listRankLetters[0].gameObject.SetActive(true);

                if (listRankLetters[0].transform.childCount > 0)
                {
                    letterParticle = listRankLetters[0].transform.GetChild(0).GetComponent<ParticleSystem>();
                }
            }
            else
            {
                listRankLetters[listRankLetters.Length - 1].gameObject.SetActive(true);

                if (listRankLetters[(listRankLetters.Length - 1)].transform.childCount > 0)
                {
                    letterParticle = listRankLetters[(listRankLetters.Length - 1)].transform.GetChild(0).GetComponent<ParticleSystem>();
                }
            }   
        }
        

        TweenAlpha ta = rankLetters.GetComponent<TweenAlpha>();
        TweenScale ts = rankLetters.GetComponent<TweenScale>();
        ta.ResetToBeginning();
        ta.PlayForward();
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    public void onRankEnterFinished()
    {
        backBtn.SetActive(true);
        // Adds to the earned CP rather than replacing it, so each call adds the base reward again;
        // it also refreshes totalDiamondEarned before the diamond animation reads it.
        totalCpEarned += getBaseReward();       
        CpDisplay.current.AddCpWithAnimation(totalCpEarned);
        CpDisplay.current.AddDiamondWithAnimation(totalDiamondEarned);   

        if (letterParticle != null)
        {
            letterParticle.Play();
        }
    }

    public void onEnterDailyRank()
    {
        // Guests never see the rank label, since no score is posted for them, but its tweens still
        // restart.
        if (!UserInfo.isGuest())
        {
            this.labelDailyRank.gameObject.SetActive(true);
        }
        labelDailyRank.alpha = 0;
        TweenAlpha ta = labelDailyRank.GetComponent<TweenAlpha>();
        TweenScale ts = labelDailyRank.GetComponent<TweenScale>();
        ta.ResetToBeginning();
        ta.PlayForward();
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    public void onEnterLapseResult()
    {
        this.labelLapResult.gameObject.SetActive(true);   
        labelLapResult.alpha = 0;

        // Course 0 reports the distance in metres; other courses report the race time.
        if (RaceInfo.CourseSelected == 0)
        {
            labelLapResult.text = "LAPSE RESULT  " + RaceInfo.totalDistanceRan + "M";
        }
        else
        {
            labelLapResult.text = "LAPSE RESULT  " + CountdownTimer.getFormatedTimeInString(RaceInfo.raceTime);
        }

        // A wrecked car overrides either text.
        if (NaviInfo.nextScreen == NaviInfo.UISCREEN_CARWRECKED)
        {
            labelLapResult.text = "LAPSE RESULT  CAR WRECKED"; 
        }

        TweenAlpha ta = labelLapResult.GetComponent<TweenAlpha>();
        TweenScale ts = labelLapResult.GetComponent<TweenScale>();
        ta.ResetToBeginning();
        ta.PlayForward();
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    public void onEnter()
    {
        if (!UserInfo.isGuest())
        {
            // Posts the car-wreck count and the distance with both point values at 0, then asks
            // for the car-wreck rank.
            StartCoroutine(PostScoreAndGetRank(Mayham.carDestroyCount, (int)RaceInfo.totalDistanceRan, 0, 0, "carwreck"));
        }

        labelDailyRank.gameObject.SetActive(false);

        labelLapResult.gameObject.SetActive(false);

        rankLetters.gameObject.SetActive(false);

        UIPlayTween upt = GetComponent<UIPlayTween>();
        upt.playDirection = AnimationOrTween.Direction.Forward;
        upt.Play(true);
    }

    public void onExit()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sends the scores as query parameters along with a hash of the escaped name, the escaped
    /// password and a key from Queries, plus a password form. A reply of exactly "success" starts
    /// the rank query for querryColumn, and an empty column skips it.
    /// </summary>
    private IEnumerator PostScoreAndGetRank(int carwreck, int meter, int dailypoint, int point, string querryColumn)
    {
        // Stays on screen until GetRank replaces it; if the post fails, this text remains.
        labelDailyRank.text = "RETRIEVING ONLINE RANKING DATA...";
        string escapedUsername = WWW.EscapeURL(UserInfo.username);
        string escapedPassword = WWW.EscapeURL(UserInfo.password);
        string hash = MD5.Md5Sum(escapedUsername + escapedPassword + Queries.getSecretKey());
        string post_url = Queries.PAddress+ "username=" + escapedUsername + "&hash=" + hash
                 + "&carwreck=" + carwreck + "&meter=" + meter + "&dailypoint=" + dailypoint + "&point=" + point + "&id=" + UserInfo.userid;
        WWW hs_post = new WWW(post_url, Queries.passwordForm(UserInfo.password));
        yield return hs_post;

        if (hs_post.text.Equals("success"))
        {
            Debug.Log("post success");
            if (!querryColumn.Equals(string.Empty))
            {
                StartCoroutine(GetRank(querryColumn));
            }
        }
        else
        {
            Debug.Log("FAILED TO POST SCORE, " + hs_post.text);
        }
    }

    string onlineRankText = string.Empty;

    /// <summary>
    /// The "meter" column asks with query type -1 and the current distance; any other column uses
    /// the per-record rank query.
    /// </summary>
    private IEnumerator GetRank(string column)
    {
        string escapedUsername = WWW.EscapeURL(UserInfo.username);
        string escapedPassword = WWW.EscapeURL(UserInfo.password);
        string hash = MD5.Md5Sum(escapedUsername + escapedPassword + Queries.getSecretKey());
        string post_url = string.Empty;
        if (column.Equals("meter"))
        {
            post_url = Queries.QAddress + "username=" + escapedUsername + "&hash=" + hash
                               + "&column=" + column + "&id=" + UserInfo.userid + "&querytype=" + -1 + "&rankmin=" + 0 + "&range=" + 0 + "&meter=" + RaceInfo.totalDistanceRan;
        }
        else
        {
            post_url = Queries.QAddress + "username=" + escapedUsername + "&hash=" + hash
            + "&column=" + column + "&id=" + UserInfo.userid + "&querytype=" + (int)Queries.QueryType.getRankPerRecord + "&rankmin=" + 0 + "&range=" + 0;
        }
        
        
        WWW hs_post = new WWW(post_url, Queries.passwordForm(UserInfo.password));
        yield return hs_post;

        // The reply is expected as "rank,record"; any other number of comma-separated parts is
        // treated as a failure.
        string[] content = hs_post.text.Split(new char[] { ',' });

        int resultRank = -1;
        int resultRecord = -1;

        if (content.Length == 2)
        {
            resultRank = int.Parse(content[0]);
            resultRecord = int.Parse(content[1]);
            // Columns other than carwreck and meter leave the previous rank text in place.
            if (column.Equals("carwreck"))
            {
                onlineRankText = "ONLINE MAYHAM RANK: " + resultRank;
            }
            else if (column.Equals("meter"))
            {
                onlineRankText = "ONLINE DISTANCE RANK: " + resultRank;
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

    /// <summary>
    /// Survival, pve and pvp missions go back to course select only. Other missions also open
    /// mission select for the last category if its difficulty isn't completed, and difficulty
    /// select otherwise.
    /// </summary>
    public void onBackBtn()
    {
        onExit();
        CourseMission mission = CourseMission.list[CourseMission.currentMission];
        if (mission.currentGameRule == CourseMission.GameRule.Survival || mission.currentGameRule == CourseMission.GameRule.pve || mission.currentGameRule == CourseMission.GameRule.pvp)
        {
            selectHelper.onEnter();
        }
        else
        {
            selectHelper.onEnter();

            if (!MissionCategory.isDiffCompleted(MissionCategory.lastCategoryId))
            {
                missionSelect.onEnterMissionSelect(MissionCategory.lastCategoryId); 
            }
            else
            {
                diffSelect.onEnter(); 
            }          
        }
    }
}
