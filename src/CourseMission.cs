/*
 * Holds a fixed catalogue of race missions as one static array of CourseMission records. Each
 * record stores its rule, requirement, course length, rewards, unlock link, starting heat and
 * optional AI opponents. Each record reads its completion and daily-completion flags from
 * SaveDataManager while it is constructed, and the static constructor then switches completed
 * records to their completed rewards where one is defined. Callers pick a mission by setting the
 * static currentMission index, read it with getCurrentMission and call onMissionComplete to save
 * and mark it; resetMissionData clears those flags. getDifficulty hands out fixed tiers of mission
 * ids.
 */
using UnityEngine;
/// <summary>
/// Instances are plain records with public, mutable fields. The shared state is static: list,
/// currentMission and the tier arrays, and any caller can change them.
/// </summary>
public class CourseMission 
{
    /// <summary>
    /// A mission's saved completion flag uses this prefix followed by its id; mission 12, for
    /// example, is stored under "KEY_MISSION_COMPLESION12".
    /// </summary>
    public const string KEY_MISSION_COMPLESION = "KEY_MISSION_COMPLESION";
    /// <summary>
    /// The daily flag uses the same scheme under its own prefix, so the daily and permanent flags
    /// of one mission have separate keys and can differ.
    /// </summary>
    public const string KEY_MISSION_COMPLESION_DAILY = "KEY_MISSION_COMPLESION_DAILY";

    /// <summary>
    /// Each catalogue entry picks one rule. The members have implicit sequential values, so
    /// inserting a member in the middle renumbers every member after it.
    /// </summary>
    public enum GameRule
    {
        km4,
        km8,
        DestroyCar,
        AchieveCombo,
        TimeAttack,
        ReachSpeed,

        RocketMastery,
        ShockwaveMastery,
        ShieldMastery,
        BackgunMastery,
        FrontgunMastery,
        ChargeAttack,

        SmoothSailing,
        
        Tutorial,

        Survival,
        pvp,
        versusAI,

        versusAIDeathMatch,
        versusAIElimination,

        pve,

        mostWanted,

        testPvp
    }

    /// <summary>
    /// Set from the showAfterThisID argument. Most entries pass -1, and the others name another
    /// mission id; for example, entry 71 passes 66 and entry 88 passes 87.
    /// </summary>
    public int availableAfterThisID;

    /// <summary>
    /// Set from the begHeat argument. The values in the list run from -1 to 5.
    /// </summary>
    public int beginingHeat;

    /// <summary>
    /// Reward to use once the mission is completed. Only entries 0 to 3 set these, through object
    /// initializers (2500 CP, 0 diamonds), and the static constructor applies them.
    /// </summary>
    public int compCP;
    public int compDia;

    /// <summary>
    /// Copies of the starting reward in the entries that set them. For example, entry 0 sets initCP
    /// 100000, the same as its constructor CP reward, and entry 2 sets initDIa 10, the same as its
    /// diamond reward.
    /// </summary>
    public int initCP;
    public int initDIa;

    /// <summary>
    /// Both constructors overwrite these defaults with their rule and pRequirement arguments.
    /// </summary>
    public GameRule currentGameRule = GameRule.DestroyCar;
    /// <summary>
    /// In the entries whose description gives a count, time or speed, this is that number. Examples
    /// are 20 for "Destroy 20 normal cars", 80 for "within 80 seconds" and 90 for "Reach 90 MPH".
    /// </summary>
    public float requirement = 50;
    /// <summary>
    /// Left at 0 unless an initializer sets it. Entries 30, 42 and 62 set it to 1, and entries 40
    /// and 41 set it to 0.
    /// </summary>
    public int target;

    public float floatParam;
    /// <summary>
    /// Matches the entry's position in list, which onMissionComplete and getCurrentMission depend
    /// on.
    /// </summary>
    public int missionId;
    public string missionName;
    public string missionDescr;
    public int rewardCp;
    public int rewardDia;

    public bool isTobeShown = false;
    public bool isCompleted = false;

    /// <summary>
    /// Loaded from the separate daily key. onMissionComplete sets it together with isCompleted, and
    /// resetMissionData clears it together with isCompleted.
    /// </summary>
    public bool isDailyCompleted = false;

    /// <summary>
    /// Index into list shared by onMissionComplete and getCurrentMission. It must lie between 0 and
    /// list.Length - 1 (88) before either is called.
    /// </summary>
    public static int currentMission = 0;

    /// <summary>
    /// Stays null in every entry whose initializer does not set it. Only the death-match, cup,
    /// elimination and entries 87 and 88 set it, with one to four AI_StatObject records.
    /// </summary>
    public AI_StatObject[] listAIPlayer;

    /// <summary>
    /// Set from the length argument. Several entries pass 0, for example the DestroyCar and
    /// elimination entries.
    /// </summary>
    public float courseLength;
    

    /// <summary>
    /// Copies its arguments and then reads both saved flags for this id. These constructors run
    /// while the static list is being built, so SaveDataManager must be usable the first time this
    /// class is touched.
    /// </summary>
    public CourseMission(int id, string mName, string mDescr, int mRewardCP, int mRewardDia, GameRule rule, float pRequirement, float length, int showAfterThisID, int begHeat ){
        missionId = id;
        missionName = mName;
        missionDescr = mDescr;
        rewardCp = mRewardCP;
        rewardDia = mRewardDia;
        currentGameRule = rule;
        requirement = pRequirement;
        courseLength = length;
        beginingHeat = begHeat;
        availableAfterThisID = showAfterThisID;
        isCompleted = SaveDataManager.loadBool(KEY_MISSION_COMPLESION + id);
        isDailyCompleted = SaveDataManager.loadBool(KEY_MISSION_COMPLESION_DAILY + id);

        if(compCP!=0)
        {
            if(isCompleted)
            {
                rewardCp = compCP;
                rewardDia = compDia;
            }
        }
    }


    /// <summary>
    /// Takes the same arguments without a diamond reward, so rewardDia stays 0 unless an
    /// initializer sets it. Entry 4, for example, gets 1860000 CP and 0 diamonds.
    /// </summary>
    public CourseMission(int id, string mName, string mDescr, int mRewardCP, GameRule rule, float pRequirement, float length, int showAfterThisID, int begHeat ){
        missionId = id;
        missionName = mName;
        missionDescr = mDescr;
        rewardCp = mRewardCP;
        currentGameRule = rule;
        requirement = pRequirement;
        courseLength = length;
        beginingHeat = begHeat;
        availableAfterThisID = showAfterThisID;
        isCompleted = SaveDataManager.loadBool(KEY_MISSION_COMPLESION + id);
        isDailyCompleted = SaveDataManager.loadBool(KEY_MISSION_COMPLESION_DAILY + id);
        if(compCP!=0)
        {
            if(isCompleted)
            {
                rewardCp = compCP;
                rewardDia = compDia;
            }
        }
    }

    /// <summary>
    /// Takes diamonds first and CP second, the reverse of the field order. It does nothing while
    /// the mission is not completed, so calling it on a fresh save keeps the starting reward.
    /// </summary>
    public void changeReward(int prewardDia, int prewardCP)
    {
        if(isCompleted)
        {
            rewardCp = prewardCP;
            rewardDia = prewardDia;
        }
    }

    /// <summary>
    /// Builds 89 entries whose array position equals their missionId (0 to 88), because saving uses
    /// the index and loading uses the id. The arguments are id, name, description, CP reward,
    /// optional diamond reward, rule, requirement, course length, unlock id and heat. For example,
    /// entry 9 passes 0 CP, 2 diamonds, DestroyCar, 250, length 0, unlock id 8 and heat 5.
    /// </summary>
    public static CourseMission[] list = new CourseMission[]{

        new CourseMission(0, "Tutorial 1: Get Started", "Learn basic control and finish the race.", 100000, 0, CourseMission.GameRule.Tutorial, 0, 2500, -1, 1)
        {compCP = 2500,
			compDia = 0,
			initCP = 100000
        },

		new CourseMission(1, "Tutorial 2: Assault Techs", "Learn how to use Assault Tech weapon system.", 50000, 0, CourseMission.GameRule.Tutorial, 1, 2000, -1, 1)
		{compCP = 2500,
			compDia = 0,
			initCP = 50000
        },

		new CourseMission(2, "Basic 1: Heat System", "Learn about Police and Heat System.", 0, 10, CourseMission.GameRule.Tutorial, 2, 2000, -1, 1)
		{compCP = 2500,
			compDia = 0,
			initDIa = 10
        },

        new CourseMission(3, "Basic 2: Map and Items", "Learn about Map and Pick up items.", 0, 15, CourseMission.GameRule.Tutorial, 3, 3000, -1, 1)
		{compCP = 2500,
			compDia = 0,
			initDIa= 15
        },

        new CourseMission(4, "Challenge: Speed of Light", "Achieve over 1,000 MPH in a race.", 1860000, CourseMission.GameRule.km8, 0, 8000, -1, 1),

        new CourseMission(5, "Mission: Mayham 1", "Destroy 20 normal cars.", 10000, CourseMission.GameRule.DestroyCar, 20, 0, -1, -1),

        new CourseMission(6, "Mission: Mayham 2", "Destroy 80 normal cars.", 25000, CourseMission.GameRule.DestroyCar, 80, 0, -1, 2),

        new CourseMission(7, "Mission: Mayham 3", "Destroy 125 normal cars.", 32500, CourseMission.GameRule.DestroyCar, 125, 0, -1,3),

        new CourseMission(8, "Mission: Mayham 4", "Destroy 175 normal cars.", 50000, CourseMission.GameRule.DestroyCar, 175, 0, -1, 4),

        new CourseMission(9, "Challenge: Mayham Master", "Destroy 250 normal cars.", 0, 2, CourseMission.GameRule.DestroyCar,250, 0, 8, 5),

        new CourseMission(10, "Mission: Combo Builder 1", "Achieve D Combo in a race.", 15000, CourseMission.GameRule.AchieveCombo, 1, 8000,-1, 1),

        new CourseMission(11, "Mission: Combo Builder 2", "Achieve C Combo in a race.", 27000, CourseMission.GameRule.AchieveCombo, 2, 8000, -1, 2),

        new CourseMission(12, "Mission: Combo Builder 3", "Achieve B Combo in a race.", 45000, CourseMission.GameRule.AchieveCombo, 3, 8000, -1, 2),

        new CourseMission(13, "Challenge: Combo Master", "Achieve A Combo in a race.", 0, 2, CourseMission.GameRule.AchieveCombo, 4, 8000, -1, 5),

        new CourseMission(14, "Mission: Time Attack1", "Finish 4km course within 80 seconds.", 7500, CourseMission.GameRule.TimeAttack, 80, 2000, -1, 1),

        new CourseMission(15, "Mission: Time Attack2", "Finish 4km course within 90 seconds.", 20000, CourseMission.GameRule.TimeAttack, 90, 4000, -1, 1),
        new CourseMission(16, "Mission: Time Attack3", "Finish 8km course within 125 seconds.", 32500, CourseMission.GameRule.TimeAttack, 125, 8000, -1, 3),

        new CourseMission(17, "Challenge: Time Attack4", "Finish 4km course within 45 seconds.", 52500, CourseMission.GameRule.TimeAttack, 45, 4000, -1, 4),

        new CourseMission(18, "Challenge: Time Attack5", "Finish 4km course within 70 seconds.", 0, 2, CourseMission.GameRule.TimeAttack, 70, 8000, -1, 5),

        new CourseMission(19, "Mission: Speed Racer 1", "Reach 90 MPH in a race.", 5000, CourseMission.GameRule.ReachSpeed, 90, 8000, -1, -1),

        new CourseMission(20, "Mission: Speed Racer 2", "Reach 175 MPH in a race.", 15000, CourseMission.GameRule.ReachSpeed, 175, 8000, -1, 1),

        new CourseMission(21, "Mission: Speed Racer 3", "Reach 300 MPH in a race.", 27500, CourseMission.GameRule.ReachSpeed, 300, 8000, -1, 2),

        new CourseMission(22, "Mission: Speed Racer 4", "Reach 420 MPH in a race.", 45000, CourseMission.GameRule.ReachSpeed, 420, 8000, -1, 4),

        new CourseMission(23, "Mission: Speed Master", "Reach 600 MPH in a race.", 0, 1, CourseMission.GameRule.ReachSpeed, 600, 8000, -1, 5),

        new CourseMission(24, "Mission: Rocket Mastery 1", "Destroy 5 cars with a single rocket.", 15000, CourseMission.GameRule.RocketMastery, 5, 8000, -1, 2),

        new CourseMission(25, "Mission: Rocket Mastery 2", "Destroy 8 cars with a single rocket.", 25000, CourseMission.GameRule.RocketMastery, 8, 8000, -1, 3),
        new CourseMission(26, "Mission: Rocket Mastery 3", "Destroy 10 cars with a single rocket.", 50000, CourseMission.GameRule.RocketMastery, 10, 8000, -1, 4),

        new CourseMission(27, "Challenge: Rocket Master", "Destroy 15 cars with a single rocket.", 0, 2, CourseMission.GameRule.RocketMastery, 15, 8000, -1, 5),

        new CourseMission(28, "Mission: Shockwave Mastery 1", "Destroy 1 helicopter with Shockwave.", 15000, CourseMission.GameRule.ShockwaveMastery, 1, 8000, -1, 2),

		new CourseMission(29, "Mission: Shockwave Mastery 1", "Destroy 3 helicopter with Shockwave.", 30000, CourseMission.GameRule.ShockwaveMastery, 3, 8000, -1, 3),

		new CourseMission(30, "Challenge: Shockwave Master", "Destroy 1 helicopter and 1 police car with a single Shockwave.", 0, 1, CourseMission.GameRule.ShockwaveMastery, 1, 8000, -1, 5)
		{
			target = 1

		},

        new CourseMission(31, "Mission: Shield Mastery 1", "Ram through 1 police car with energy shield.", 12500, CourseMission.GameRule.ShieldMastery, 1, 8000, -1, 3),

        new CourseMission(32, "Mission: Shield Mastery 2", "Ram through 3 police car with a single energy shield.", 75000, CourseMission.GameRule.ShieldMastery, 3, 8000, -1, 5),

        new CourseMission(33, "Challenge: Shield Master", "Ram through 4 police car with a single energy shield.", 0, 3, CourseMission.GameRule.ShieldMastery, 4, 8000, -1, 5),

        new CourseMission(34, "Mission: Backgun Mastery 1", "Destroy 20 cars with backgun.", 15000, CourseMission.GameRule.BackgunMastery, 20, 8000, -1, 2),

        new CourseMission(35, "Mission: Backgun Mastery 2", "Destroy 30 cars with backgun.", 50000, CourseMission.GameRule.BackgunMastery, 30, 8000, -1, 5),

        new CourseMission(36, "Challenge: Backgun Master", "Destroy 40 cars with backgun.", 0, 1, CourseMission.GameRule.BackgunMastery, 40, 8000, -1, 5),

        new CourseMission(37, "Mission: Front Gun Mastery 1", "Destroy 2 Police Cars with front gun.", 17500, CourseMission.GameRule.FrontgunMastery, 2, 8000, -1, 3),

        new CourseMission(38, "Mission: Front Gun Mastery 2", "Destroy 5 Police Cars with front gun.", 42500, CourseMission.GameRule.FrontgunMastery, 5, 8000, -1, 4),

        new CourseMission(39, "Challenge: Front Gun Master", "Destroy 10 Police Cars with front gun.", 0, 1, CourseMission.GameRule.FrontgunMastery, 10, 0, -1, 5),

		new CourseMission(40, "Mission: Charge Mastery 1", "Ram through 10 cars with charge attack.", 20000, CourseMission.GameRule.ChargeAttack, 10, 8000, -1, 2)
		{
			target = 0

		},

        new CourseMission(41, "Mission: Charge Mastery 2", "Ram through 20 cars with charge attack.", 32500, CourseMission.GameRule.ChargeAttack, 20, 8000, -1, 3)
		{
			target = 0

		},

        new CourseMission(42, "Challenge: Charge Attack Master", "Ram through 4 police car with charge attack.", 0, 1, CourseMission.GameRule.ChargeAttack, 4, 8000, -1, 5)
		{
			target = 1

		},

        new CourseMission(43, "Challenge: Smooth Sailing", "Race through the entire corse without being slow down.", 42500, CourseMission.GameRule.SmoothSailing, 20, 8000, -1, 2),

        new CourseMission(44, "Survival", "" , 30000, CourseMission.GameRule.Survival, 20, 0, -1, 1),
        new CourseMission(45, "PVP", "" , 30000, CourseMission.GameRule.pvp, 0, 3000, -1, 1),

        new CourseMission(46, "Challenge: Rival Death Match 1", "Destroy your rvial to win this death match.", 0, 1, CourseMission.GameRule.versusAIDeathMatch, 0.5f, 0, -1, 1){
            listAIPlayer = new AI_StatObject[]{new AI_StatObject(1, new int[]{1,2,6}, new int[]{99, 99, 3},
                                                                   1f, 1f, 0f){chanceOfNukDodge = 0.5f,
                                                                               aiDifficulty = 0,
                                                                               hpPercentage = 0.6f}}
        },
        new CourseMission(47, "Challenge: Rival Death Match 2", "Destroy your rvial to win this death match.", 25000, CourseMission.GameRule.versusAIDeathMatch, 0.5f, 0, -1, 2){
            listAIPlayer = new AI_StatObject[]{new AI_StatObject(3, new int[]{2,5,6}, new int[]{99, 99, 3},
                                                                   0.75f, 0.75f, 0.3f){chanceOfNukDodge = 0.6f,
                                    aiDifficulty = 0.5f,
                                    hpPercentage = 0.75f}}
        },
		new CourseMission(48, "Challenge: Rival Death Match 3", "Destroy your rvial to win this death match.", 0, 2, CourseMission.GameRule.versusAIDeathMatch, 0.5f, 0, -1, 2){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(6, new int[]{1,2,5, 6}, new int[]{99, 99, 99, 3},
				1.1f, 1.1f, 0.5f){chanceOfNukDodge = 0.8f,
					aiDifficulty = 0.65f}}
		},
		new CourseMission(49, "Challenge: Rival Death Match 4", "Destroy your rvial to win this death match.", 0, 3, CourseMission.GameRule.versusAIDeathMatch, 0.33f, 0, -1, 3){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(8, new int[]{1,2,4, 5, 6}, new int[]{99, 99, 99, 99, 4},
				1.25f, 1.25f, 0.75f){chanceOfNukDodge = 0.9f,
					aiDifficulty = 0.8f}}
		},
		new CourseMission(50, "Challenge: Rival DM Grand Final", "Destroy your rvial to win this death match.", 0, 5, CourseMission.GameRule.versusAIDeathMatch, 0.25f, 0, -1, 3){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(13, new int[]{1,2,3, 4, 5, 6}, new int[]{99, 99, 99, 5,  99, 5},
				1.5f, 1.5f, 1.0f){chanceOfNukDodge = 0.95f,
					aiDifficulty = 0.8f}}
		},




		new CourseMission(51, "Challenge: Rookie Cup Grand Final", "Get 1st Place in the Rookie Cup Grand Final", 15000, CourseMission.GameRule.versusAI, 4, 4000, 75, -1){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(0, new int[]{2,1, 6}, new int[]{4,20, 2}, 0.75f, 0.75f, 0.0f),
				new AI_StatObject(1, new int[]{2,4, 6}, new int[]{20,20, 2}, 0.75f, 0.75f, 0.0f),
				new AI_StatObject(2, new int[]{5,1, 6}, new int[]{20,20, 2}, 0.75f, 0.75f, 0.0f),
				new AI_StatObject(3, new int[]{3,5, 6}, new int[]{4,20, 2}, 0.75f, 0.75f, 0.0f),

			}
		}, new CourseMission(52, "Challenge: Bronze Cup Grand Final", "Get 1st Place in the Bronze Cup Grand Final", 25000, CourseMission.GameRule.versusAI, 4, 8000, 76, 1){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(2, new int[]{0,1, 6}, new int[]{4,20, 2}, 1f, 1f, 0.25f),
				new AI_StatObject(3, new int[]{2,4, 6}, new int[]{20,20, 2}, 1f, 1f, 0.25f),
				new AI_StatObject(4, new int[]{5,1, 6}, new int[]{20,20, 2}, 1f, 1f, 0.25f),
				new AI_StatObject(5, new int[]{3,5, 6}, new int[]{4,20, 2}, 1f, 1f, 0.25f),

			}
		}, new CourseMission(53, "Challenge: Silver Cup Grand Final", "Get 1st Place in the Silver Cup Grand Final", 42500, CourseMission.GameRule.versusAI, 4, 8000, 77, 2){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(4, new int[]{0,1, 6}, new int[]{20,20, 2}, 1.2f, 1f, 0.5f),
				new AI_StatObject(5, new int[]{2,4, 6}, new int[]{20,20, 2}, 1.2f, 1f, 0.5f),
				new AI_StatObject(6, new int[]{5,1, 6}, new int[]{20,20, 2}, 1.2f, 1f, 0.5f),
				new AI_StatObject(7, new int[]{3,5, 6}, new int[]{4,20, 2}, 1.2f, 1f, 0.5f),

			}
		}, new CourseMission(54, "Challenge: Gold Cup Grand Final", "Get 1st Place in the Gold Cup Grand Final", 65000, CourseMission.GameRule.versusAI, 4, 8000, 78, 3){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(6, new int[]{0,1, 6}, new int[]{4,20, 2}, 1.2f, 1f, 0.75f),
				new AI_StatObject(7, new int[]{2,4, 6}, new int[]{20,20, 2}, 1.2f, 1f, 0.75f),
				new AI_StatObject(8, new int[]{5,1, 6}, new int[]{20,20, 2}, 1.2f, 1f, 0.75f),
				new AI_StatObject(9, new int[]{3,5, 6}, new int[]{4,20, 2}, 1.2f, 1f, 0.75f),

			}
		}, new CourseMission(55, "Challenge: Diamond Cup Grand Final", "Get 1st Place in the Diamond Cup Grand Final", 0, 3, CourseMission.GameRule.versusAI, 4, 8000, 79, 3){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(10, new int[]{0,1, 6}, new int[]{4,20, 2}, 1.2f, 1.2f, 1f),
				new AI_StatObject(11, new int[]{2,4, 6}, new int[]{20,20, 2}, 1.2f, 1.2f, 1f),
				new AI_StatObject(12, new int[]{5,1, 6}, new int[]{20,20, 2}, 1.2f, 1.2f, 1f),
				new AI_StatObject(13, new int[]{3,5, 6}, new int[]{4,20, 2}, 1.2f, 1.2f, 1f),

			}
		},

		new CourseMission(56, "Challenge: Last Man Standing 1", "Last place will be eliminated at each check point, survive until the last check point!", 15000, CourseMission.GameRule.versusAIElimination, 20, 0, 88, 1){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(0, new int[]{4,1, 6}, new int[]{4,20, 2}, 0.75f, 0.75f, 0.25f),
				new AI_StatObject(1, new int[]{2,4, 6}, new int[]{20,20, 2}, 0.75f, 0.75f, 0.25f),
				new AI_StatObject(2, new int[]{5,1, 6}, new int[]{20,20, 2}, 0.75f, 0.75f, 0.25f),
				new AI_StatObject(3, new int[]{3,5, 6}, new int[]{4,20, 2}, 0.75f, 0.75f, 0.25f),

			}
		}, new CourseMission(57, "Challenge: Last Man Standing 2", "Last place will be eliminated at each check point, survive until the last check point!", 25000, CourseMission.GameRule.versusAIElimination, 20, 0, -1, 2){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(4, new int[]{0,1, 6}, new int[]{2,5, 2}, 1f, 1f, 0.5f),
				new AI_StatObject(5, new int[]{3,4, 6}, new int[]{3,5, 2}, 1f, 1f, 0.5f),
				new AI_StatObject(6, new int[]{5,1, 6}, new int[]{5,5, 2}, 1f, 1f, 0.5f),
				new AI_StatObject(7, new int[]{1,5, 6}, new int[]{5,5, 2}, 1f, 1f, 0.5f),

			}
		}, new CourseMission(58, "Challenge: Last Man Standing 3", "Last place will be eliminated at each check point, survive until the last check point!", 42500, CourseMission.GameRule.versusAIElimination, 20, 0, -1, 2){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(6, new int[]{0,1, 6}, new int[]{2,5, 2}, 1f, 1f, 0.5f),
				new AI_StatObject(7, new int[]{2,4, 6}, new int[]{3,5, 2}, 1f, 1f, 0.5f),
				new AI_StatObject(8, new int[]{5,1, 6}, new int[]{5,5, 2}, 1f, 1f, 0.5f),
				new AI_StatObject(9, new int[]{3,5, 6}, new int[]{2,5, 2}, 1f, 1f, 0.5f),

			}
		}, new CourseMission(59, "Challenge: Last Man Standing 4", "Last place will be eliminated at each check point, survive until the last check point!", 65000, CourseMission.GameRule.versusAIElimination, 20, 0, -1, 3){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(8, new int[]{0,1, 6}, new int[]{2,5, 2}, 1f, 1f, 0.75f),
				new AI_StatObject(9, new int[]{2,4, 6}, new int[]{4,5, 2}, 1f, 1f, 0.75f),
				new AI_StatObject(10, new int[]{3,1, 6}, new int[]{3,6, 2}, 1f, 1f, 0.75f),
				new AI_StatObject(11, new int[]{2,4, 6}, new int[]{3,5, 2}, 1f, 1f, 0.75f),

			}
		}, new CourseMission(60, "Challenge: Last Man Standing Final", "Last place will be eliminated at each check point, survive until the last check point!", 0, 3, CourseMission.GameRule.versusAIElimination, 20, 0, -1, 3){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(10, new int[]{0,1, 6}, new int[]{5,5, 2}, 1f, 1f, 1f),
				new AI_StatObject(11, new int[]{2,4, 6}, new int[]{5,5, 2}, 1f, 1f, 1f),
				new AI_StatObject(12, new int[]{5,1, 6}, new int[]{5,5, 2}, 1f, 1f, 1f),
				new AI_StatObject(13, new int[]{1,4, 6}, new int[]{7,7, 2}, 1f, 1f, 1f)

			}
		},

        new CourseMission(61, "PVE", "" , 30000, CourseMission.GameRule.pve, 20, 8000, -1, 1),

        new CourseMission(62, "Challenge: Ultimate Charge", "Ram through 10 cars with one charge attack.", 0, 3, CourseMission.GameRule.ChargeAttack, 10, 8000, 41, 5)
        {
            target = 1
        },
        new CourseMission(63, "Challenge: Smooth Sailing 2", "Race through the entire corse without being slow down.", 70000, CourseMission.GameRule.SmoothSailing, 20, 8000, -1, 4),
        new CourseMission(64, "Challenge: Smooth Sailing Ultimate", "Race through the entire corse without being slow down.", 100000, CourseMission.GameRule.SmoothSailing, 20, 8000, -1, 5),

        //65
        new CourseMission(65, "Challenge: Rookie Cup Round 1", "Get 1st Place in the Rookie Cup", 7500, CourseMission.GameRule.versusAI, 1, 2000, -1, -1){
            listAIPlayer = new AI_StatObject[]{new AI_StatObject(0, 0.75f, 0.75f, 0f, false),
                                               new AI_StatObject(1,0.75f, 0.75f, 0f, false)   
            }
        },
        new CourseMission(66, "Challenge: Bronze Cup Round 1", "Get 1st Place in the Bronze Cup", 15000, CourseMission.GameRule.versusAI, 1, 4000, -1, 1){
            listAIPlayer = new AI_StatObject[]{new AI_StatObject(3, 1, 1, 0.25f)   
            }
        },
        new CourseMission(67, "Challenge: Silver Cup Round 1", "Get 1st Place in the Silver Cup", 25000, CourseMission.GameRule.versusAI, 1, 4000, -1, 2){
            listAIPlayer = new AI_StatObject[]{new AI_StatObject(5, 1, 1, 0.5f)   
            }
        },
        new CourseMission(68, "Challenge: Gold Cup Round 1", "Get 1st Place in the Gold Cup", 45000, CourseMission.GameRule.versusAI, 1, 4000, -1, 3){
            listAIPlayer = new AI_StatObject[]{new AI_StatObject(9, 1, 1, 0.8f)   
            }
        },
        new CourseMission(69, "Challenge: Diamond Cup Round 1", "Get 1st Place in the Diamond Cup", 70000, CourseMission.GameRule.versusAI, 1, 4000, -1, 3){
            listAIPlayer = new AI_StatObject[]{new AI_StatObject(12, 1, 1, 1f)   
            }
        },

		new CourseMission(70, "Challenge: Rookie Cup Round 1", "Get 1st Place in the Rookie Cup", 10000, CourseMission.GameRule.versusAI, 2, 2000, -1, -1){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(0, 0.65f, 0.65f, 0.25f, false),
				new AI_StatObject(1,0.65f, 0.65f, 0.25f, false)   
			}
		},

		new CourseMission(71, "Challenge: Bronze Cup Round 2", "Get 1st Place in the Bronze Cup", 17500, CourseMission.GameRule.versusAI, 2, 4000, 66, 1){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(2, 1, 1, 0.25f), 
				new AI_StatObject(3, 1, 1, 0.25f)    
			}
		},
		new CourseMission(72, "Challenge: Silver Cup Round 2", "Get 1st Place in the Silver Cup", 30000, CourseMission.GameRule.versusAI, 2, 4000, 67, 2){
			listAIPlayer = new AI_StatObject[]{
				new AI_StatObject(4, 1, 1, 0.5f),
				new AI_StatObject(5, 1, 1, 0.5f)    
			}
		},
		new CourseMission(73, "Challenge: Gold Cup Round 2", "Get 1st Place in the Gold Cup", 50000, CourseMission.GameRule.versusAI, 2, 4000, 68, 3){
			listAIPlayer = new AI_StatObject[]{
				new AI_StatObject(8, 1, 1, 0.8f), 
				new AI_StatObject(9, 1, 1, 0.8f)    
			}
		},
		new CourseMission(74, "Challenge: Diamond Cup Round 2", "Get 1st Place in the Diamond Cup", 75000, CourseMission.GameRule.versusAI, 2, 4000, 69, 3){
			listAIPlayer = new AI_StatObject[]{
				new AI_StatObject(10, 1, 1, 1f), 
				new AI_StatObject(11, 1, 1, 1f)    
			}
		},

		new CourseMission(75, "Challenge: Rookie Cup Round 2", "Get 1st Place in the Rookie Cup", 12500, CourseMission.GameRule.versusAI, 3, 3000, 70, -1){
			listAIPlayer = new AI_StatObject[]{
				new AI_StatObject(0,new int[]{2 ,1, 6}, new int[]{4,20, 3},0.7f, 0.7f,  0f), 
				new AI_StatObject(1,new int[]{2 ,4, 6}, new int[]{20,20, 3},0.7f, 0.7f, 0f), 
				new AI_StatObject(2,new int[]{2,4, 6}, new int[]{20,20, 3},0.7f, 0.7f, 0f),
				new AI_StatObject(3,new int[]{5 ,1, 6}, new int[]{20,20, 3},0.55f,0.55f, 0f)    
			}
		},
		new CourseMission(76, "Challenge: Bronze Cup Round 3", "Get 1st Place in the Bronze Cup", 20000, CourseMission.GameRule.versusAI, 3, 6000, 71, 1){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(2, new int[]{0 ,1, 6}, new int[]{4,20, 3}, 1.1f, 1.1f, 0.25f),
				new AI_StatObject(3,new int[]{2 ,4, 6}, new int[]{20,20, 3}, 1.1f, 1.1f,  0.25f), 
				new AI_StatObject(4,new int[]{5 ,1, 6}, new int[]{20,20, 3},1.1f, 1.1f,  0.25f), 
				new AI_StatObject(5,new int[]{3 ,5, 6}, new int[]{4,20, 3},1.1f, 1.1f,  0.25f)    
			}
		},
		new CourseMission(77, "Challenge: Silver Cup Round 3", "Get 1st Place in the Silver Cup", 35000, CourseMission.GameRule.versusAI, 3, 6000, 72, 2){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(4, new int[]{0 ,1, 6}, new int[]{20,20, 3}, 1.1f, 1.1f, 0.5f),
				new AI_StatObject(5,new int[]{2 ,4, 6}, new int[]{20,20, 3}, 1.1f, 1.1f,  0.5f), 
				new AI_StatObject(6,new int[]{5 ,1, 6}, new int[]{20,20, 3}, 1.1f, 1.1f,  0.5f), 
				new AI_StatObject(7,new int[]{3 ,5, 6}, new int[]{4,20, 3}, 1.1f, 1.1f,  0.5f)    
			}
		},
		new CourseMission(78, "Challenge: Gold Cup Round 3", "Get 1st Place in the Gold Cup", 55000, CourseMission.GameRule.versusAI, 3, 6000, 73, 3){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(6, new int[]{0 ,1, 6}, new int[]{4,20, 3}, 1.1f, 1.1f, 0.75f),
				new AI_StatObject(7,new int[]{2 ,4, 6}, new int[]{20,20, 3}, 1.1f, 1.1f,  0.75f), 
				new AI_StatObject(8,new int[]{5 ,1, 6}, new int[]{20,20, 3}, 1.1f, 1.1f,  0.75f), 
				new AI_StatObject(9,new int[]{3 ,5, 6}, new int[]{4,20, 3}, 1.1f, 1.1f,  0.75f)    
			}
		},
		new CourseMission(79, "Challenge: Diamond Cup Round 3", "Get 1st Place in the Diamond Cup", 80000, CourseMission.GameRule.versusAI, 3, 6000, 74, 3){
			listAIPlayer = new AI_StatObject[]{
				new AI_StatObject(10,new int[]{0 ,1, 6}, new int[]{4,20, 3}, 1.1f, 1.1f,  1f), 
				new AI_StatObject(11,new int[]{2 ,4, 6}, new int[]{20,20, 3}, 1.1f, 1.1f,  1f), 
				new AI_StatObject(12,new int[]{5 ,1, 6}, new int[]{20,20, 3}, 1.1f, 1.1f,  1f),
				new AI_StatObject(13,new int[]{3 ,5, 6}, new int[]{4,20, 3}, 1.1f, 1.1f,  1f)    
			}
		},

        new CourseMission(80, "Challenge: Most Wanted 1", "Intense police and helicopter pursuit, survive and reach the check point", 15000, CourseMission.GameRule.mostWanted, 0, 3000, -1, 1),

        new CourseMission(81, "Challenge: Most Wanted 2", "Intense police and helicopter pursuit, survive and reach the check point", 22500, CourseMission.GameRule.mostWanted, 1, 8000, -1, 2),

		new CourseMission(82, "Challenge: Most Wanted 3", "Intense police and helicopter pursuit, survive and reach the check point", 32500, CourseMission.GameRule.mostWanted, 2, 8000, -1, 3),

		new CourseMission(83, "Challenge: Most Wanted 4", "Intense police and helicopter pursuit, survive and reach the check point", 52500, CourseMission.GameRule.mostWanted,3, 8000, -1,4),

		new CourseMission(84, "Challenge: Most Wanted Last Pursuit", "Intense police and helicopter pursuit, survive and reach the check point", 0, 2, CourseMission.GameRule.mostWanted, 4, 3000, -1, 5),

		new CourseMission(85, "PVP", "" , 30000, CourseMission.GameRule.pvp, 1, 8000, -1, 1),
		new CourseMission(86, "testPVP", "" , 30000, CourseMission.GameRule.testPvp, 1, 800000, -1, 1),

		new CourseMission(87, "Challenge: Rookie Elimination 1", "Last place will be eliminated at each check point, survive until the last check point!", 15000, CourseMission.GameRule.versusAIElimination, 20, 0, -1, 1){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(1, new int[]{4,1, 6}, new int[]{4,20, 2}, 0.75f, 0.75f, 0.25f),
				new AI_StatObject(2, new int[]{2,4, 6}, new int[]{20,20, 2}, 0.75f, 0.75f, 0.25f)

			}
		},

		new CourseMission(88, "Challenge: Rookie Elimination 2", "Last place will be eliminated at each check point, survive until the last check point!", 15000, CourseMission.GameRule.versusAIElimination, 20, 0, 87, 1){
			listAIPlayer = new AI_StatObject[]{new AI_StatObject(0, new int[]{4,1, 6}, new int[]{4,20, 2}, 0.75f, 0.75f, 0.25f),
				new AI_StatObject(1, new int[]{2,4, 6}, new int[]{20,20, 2}, 0.75f, 0.75f, 0.25f),
				new AI_StatObject(2, new int[]{5,1, 6}, new int[]{20,20, 2}, 0.75f, 0.75f, 0.25f)

			}
		},
	};

    /// <summary>
    /// The entries' initializers set compCP and compDia only after their constructors ran, so an
    /// entry completed in saved data takes its completed reward here, once the list is built.
    /// </summary>
    static CourseMission()
    {
        foreach (CourseMission mission in list)
        {
            // Entries whose compCP is 0 keep their constructor rewards. In this list those are all
            // entries except 0 to 3.
            if(mission.compCP!=0)
            {
                // changeReward skips entries that are not completed. For example, when entry 2 is
                // completed in saved data, its rewardCp goes from 0 to 2500 and its rewardDia from
                // 10 to 0.
                mission.changeReward(mission.compDia, mission.compCP);
            }
        }
    }

    /// <summary>
    /// Marks the mission at currentMission as completed, both in saved data and in memory. It
    /// leaves rewardCp and rewardDia unchanged, so the completed reward appears when the static
    /// constructor runs again or when changeReward is called.
    /// </summary>
    public static void onMissionComplete()
    {
        // Logs the index, which equals the mission id.
        Debug.Log("save mission"+currentMission);
        // Sends the analytics event only the first time a mission is completed and only while a
        // StageMaster exists. This check must run before isCompleted is set below, or the event
        // would never be sent.
        if(!list[currentMission].isCompleted && StageMaster.current!=null){
            StageMaster.current.GA3.LogEvent("Mission", "Complete", list[currentMission].missionName, 1);
        }
        // Writes the keys with currentMission as the id. They match the keys the constructors read
        // only because each entry's position equals its missionId.
        SaveDataManager.saveBool(KEY_MISSION_COMPLESION_DAILY + currentMission, true);
        SaveDataManager.saveBool(KEY_MISSION_COMPLESION + currentMission, true);
        // Updates the in-memory flags as well, so the rest of the session sees the completion
        // without reloading the saved data.
        list[currentMission].isCompleted = true;
        list[currentMission].isDailyCompleted = true;
    }

    /// <summary>
    /// Empty tier, returned for id 0 and for any id that matches no case.
    /// </summary>
    public static int[] tutorials = new int[0];

    /// <summary>
    /// Each tier holds ids that are also positions in list, and a tier can mix rules. For example,
    /// diff3 holds DestroyCar 6, TimeAttack 15, ReachSpeed 20, mostWanted 81 and the versusAI
    /// entries 66, 71, 76 and 52.
    /// </summary>
    public static int[] diff1 = new int[]{0, 70, 75, 51};
    public static int[] diff2 = new int[]{2, 3, 14, 80, 87, 88, 56};
    public static int[] diff3 = new int[]{6, 15, 20, 81, 66, 71, 76, 52};
    public static int[] diff4 = new int[]{11, 24, 28, 34, 40, 47,57};
    public static int[] diff5 = new int[]{7,16, 21, 82, 67, 72, 77, 53};
    public static int[] diff6 = new int[]{12, 25, 29, 38, 41, 43, 48, 58};
    public static int[] diff7 = new int[]{8, 17, 22, 83, 68, 73, 78, 54};
    public static int[] diff8 = new int[]{26, 30, 32, 35, 39, 42, 49, 59, 63};
    public static int[] diff9 = new int[]{9, 18, 23, 84, 69, 74, 79, 55};
	public static int[] diff10 = new int[]{13, 27, 33, 36, 62, 64, 50, 60};

    /// <summary>
    /// Maps 1 to 10 to diff1 to diff10 and every other value to the empty tutorials array. It
    /// returns the shared static array itself, so changing an element of the result changes the
    /// tier for every caller.
    /// </summary>
    public static int[] getDifficulty(int diffId)
    {
        switch(diffId)
        {
        case (0):
            return tutorials;
        case (1): 
            return diff1;

        case (2):
            return diff2;

        case (3):
            return diff3;

        case (4):
            return diff4;

        case (5):
            return diff5;

        case (6):
            return diff6;

        case (7):
            return diff7;

        case (8):
            return diff8;

        case (9):
            return diff9;

		case (10):
			return diff10;
         // Out-of-range ids, such as -1 or 11, get the empty array rather than an exception.
         default:
                return tutorials;
        }
    }

    /// <summary>
    /// Clears the completion and daily flags of every mission in memory and in saved data, then
    /// clears the tier flags. It does not reset rewardCp or rewardDia, so entries already switched
    /// to completed rewards keep them until the list is built again.
    /// </summary>
    public static void resetMissionData()
    {
		foreach (CourseMission mission in list) 
		{
			mission.isCompleted = false;
			mission.isDailyCompleted = false;
			// Uses missionId for the key, which is the same key onMissionComplete writes for that
			// position.
			SaveDataManager.saveBool(KEY_MISSION_COMPLESION_DAILY+mission.missionId, false);
			SaveDataManager.saveBool(KEY_MISSION_COMPLESION+mission.missionId, false);
		}

        // Clears only tier indexes 0 to 5, that is "KEY_DIFF_COMPLETE0" to "KEY_DIFF_COMPLETE5"
        // and the matching "KEY_DIFF_UNLOCKED" keys.
        for(int i = 0; i < 6; i++)
        {
            SaveDataManager.saveBool("KEY_DIFF_COMPLETE" + i, false);
            SaveDataManager.saveBool("KEY_DIFF_UNLOCKED" + i, false);
        }
    }

	/// <summary>
	/// Returns the shared entry itself, so changes made through the result affect list. An index
	/// outside 0 to 88 throws IndexOutOfRangeException.
	/// </summary>
	public static CourseMission getCurrentMission()
	{
		return list[currentMission];
	}
}
