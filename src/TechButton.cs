/*
 * Runs one in-race tech button. Start resolves which tech this slot holds and draws its icon and
 * ring gauges. FixedUpdate runs a five-second opening cooldown, and onBtnClick spends one charge,
 * redraws the gauges and fires the matching PlayerCar action. Charges show as sixths of fillBar's
 * ring, and anything above six goes on the separate fill_extra ring. Counts come from the static
 * RaceInfo arrays, which this class decrements directly.
 */
using UnityEngine;

public class TechButton : MonoBehaviour {

	public UISprite 				fillBar;
	
	public UIPlayTween				pTween;
	
	public GameObject[]				list_icon;

	public UISprite					fillerBg;

	int 							maxTechCount;
	int 							extraFillAmount;	//extra x2 counter

	public int 						techSlot = 0;
	int mTechIndex;

	public UISprite 				fill_extra;

	void Start () 
	{
		// mTechIndex must be set before setUpBtn, which indexes list_icon and the RaceInfo arrays
		// with it.
		mTechIndex = getTech();
		setUpBtn();
	}

	public UISprite iconFill;
	float cooldown = 5;
	void FixedUpdate()
	{
		// The cooldown counts down only once the player's car has passed z = 1. With 2 seconds
		// left, the icon fill is (5 − 2) / 5 = 0.6.
		if( cooldown > 0 && PlayerCar.zPos > 1f)
		{
			cooldown -= Time.deltaTime;
			if(iconFill != null)
			{
				iconFill.fillAmount = (5-cooldown)/5;
			}
		}
	}
	
	/// <summary>
	/// For counts above six, the used charges are split between the two rings. Example: with 8
	/// charges at the start (extraFillAmount 2), one use gives techCount 7, so usedCount is 1, half
	/// is 0 and left is 1. The filler is placed at 5, fill_extra becomes 1/6, and fillBar stays at
	/// 6/6.
	/// </summary>
	void updateFillBar( int techCount)
	{
		if( extraFillAmount >0)
		{
			int usedCount = maxTechCount - techCount; //first
			int mod = usedCount % 2;
			int half = usedCount/2;
		
			int left = half;

			if( mod != 0)
			{
				left = usedCount - half;
				playFillerAnimation(6-half-1);
			}
			else
			{
				playFillerAnimation(6-half);
			}

			if(left > extraFillAmount)
			{
				fill_extra.fillAmount = 0;
				fillBar.fillAmount = techCount/6f;
			}
			else
			{
				fill_extra.fillAmount = (extraFillAmount-left)/6f;
				fillBar.fillAmount = (6-half)/6f;
			}

		}
		else
		{
			fillBar.fillAmount = techCount/6f;

			playFillerAnimation(techCount);
		}
	}

	public void playFillerAnimation( float pos)
	{
		// Turns the filler marker to 150 − pos × 30 degrees, so pos 6 sits at −30 and pos 0 sits
		// at 150.
		pTween.transform.parent.localRotation = Quaternion.Euler(new Vector3(0,0, 150 - pos*30f));
		pTween.Play(true);
	}

	public void onBtnClick()
	{
		// The button works only after the cooldown has gone below zero, while the car is ready and
		// not wrecked, and while charges remain. A second shield is refused while one is active.
		if(PlayerCar.instance != null && PlayerCar.instance.isReadyToPlay && cooldown < 0)
		{
			if( RaceInfo.techCountInRace[ mTechIndex ] > 0 && !PlayerCar.instance.isWrecked)
			{
				if(mTechIndex == RaceInfo.KEY_SHIELD && PlayerCar.state.isShielded)
					return;

				RaceInfo.techCountInRace[ mTechIndex ] --;
				// Spends charges earned in this race before charges from the stored inventory.
				if( RaceInfo.techEarnedInRace[ mTechIndex ] > 0)
				{
					RaceInfo.techEarnedInRace[ mTechIndex ] --;
				}
				else
				{
					RaceInfo.techInventory[ mTechIndex ] --;
				}

				updateFillBar( RaceInfo.techCountInRace[ mTechIndex ] );


				switch( mTechIndex )
				{
					case RaceInfo.KEY_TURBO: //turbo
						MissionGrid.list_missionVar[32] ++;//mission
						PlayerCar.instance.onTurboButtonClick();
						break;
					case RaceInfo.KEY_SHOCK: //Shock
						MissionGrid.list_missionVar[31] ++;//mission
						PlayerCar.instance.onShockButtonClick();
						break;
					case RaceInfo.KEY_ROCKET: //Rocket
						MissionGrid.list_missionVar[26] ++;//mission
						PlayerCar.instance.onRocketButtonClick();
						break;
					case RaceInfo.KEY_SHIELD: //Shield
						MissionGrid.list_missionVar[27] ++;//mission
						PlayerCar.instance.onShieldButtonClick();
						break;
					case RaceInfo.KEY_MAINGUN: //Mgun
						MissionGrid.list_missionVar[29] ++;//mission
						PlayerCar.instance.onMainGun();
						break;
					case RaceInfo.KEY_BACKGUN: //Bgun//back gun
						MissionGrid.list_missionVar[28] ++;//mission
						PlayerCar.instance.onBackGun();
						break;
					case RaceInfo.KEY_REPAIR: //Repair
						MissionGrid.list_missionVar[30] ++;//mission
						PlayerCar.instance.onRepairButtonClick();
						break;
				}
			}
		}
	}

	public void setUpBtn()
	{
		foreach( GameObject icon in list_icon)
		{
			icon.SetActive(false);
		}

		if(getTech() < 7)
		{
			list_icon[mTechIndex].SetActive(true);
			if(list_icon[mTechIndex].transform.childCount > 0)
				iconFill = list_icon[mTechIndex].transform.GetChild(0).GetComponent<UISprite>();

			fillerBg.fillAmount = RaceInfo.techCarriable[ mTechIndex ]/6f;
			
			int currentFill = RaceInfo.techCountInRace[ mTechIndex ];
			maxTechCount = currentFill;
			// This is negative for six charges or fewer, which sends updateFillBar down its simple
			// single-ring branch.
			extraFillAmount = maxTechCount - 6;

			fillBar.fillAmount = currentFill/6f;

			if( currentFill > 6)
			{
				int extra = currentFill - 6;
				// Places and rotates the extra ring for one to six extra charges. Counts above
				// twelve match no case and leave fill_extra as it is.
				switch( extra)
				{
				case 1:
					{
						fill_extra.transform.localPosition = new Vector3(16,-61,0);
						fill_extra.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-150));
						fill_extra.fillAmount = 1f/6f;
					}break;
				case 2:
					{
						fill_extra.transform.localPosition = new Vector3(28,-49,0);
						fill_extra.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-120));
						fill_extra.fillAmount = 2f/6f;
					}break;
				case 3:
					{
						fill_extra.transform.localPosition = new Vector3(32,-32,0);
						fill_extra.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-90));
						fill_extra.fillAmount = 3f/6f;
					}break;
				case 4:
					{
						fill_extra.transform.localPosition = new Vector3(28,-16,0);
						fill_extra.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-60));
						fill_extra.fillAmount = 4f/6f;
					}break;
				case 5:
					{
						fill_extra.transform.localPosition = new Vector3(16,-5,0);
						fill_extra.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-30));
						fill_extra.fillAmount = 5f/6f;
					}break;
				case 6:
					{
						fill_extra.transform.localPosition = new Vector3(0,0,0);
						fill_extra.transform.localRotation = Quaternion.identity;
						fill_extra.fillAmount = 6f/6f;
					}break;
				}
			}
			else
			{
				fill_extra.gameObject.SetActive(false);
			}
		}
	}

	public int getTech()
	{
		// Slot index 3 always holds repair; the other slots read their tech from RaceInfo.tech.
		if( techSlot == 3) //slot4
		{
			return RaceInfo.KEY_REPAIR;
		}
		
		return RaceInfo.tech[ techSlot ];
	}

	

}
