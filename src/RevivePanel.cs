/*
 * Offers a paid revive after the car is wrecked or time runs out. onEnter shows a status tag,
 * waits, mutes car audio, pauses with timeScale 0 and tweens the panel in. onExit hides it and
 * restores timeScale 1. Cancel passes the failure to StageMaster according to the stored mode,
 * while revive charges diamonds, restores car and tech counts, then exits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RevivePanel : MonoBehaviour
{
	private const int diamondCost = 10;
	public const int modeTimeout = 0;
	public const int modeWreck = 1;
	
	public UILabel labelTitle;
	public TechButton[] listTechBtns;
	
	public InappPurchasePan cashShop;
	public CheckPointText WreckTag;
	public CheckPointText FinishTag;
	
	private int reviveCount;
	private int currentMode;
	
	public bool isDisplaying;
	
	public IEnumerator onEnter(int mode)
	{
		isDisplaying=true;
		// Price rises with each revive: 10, 20, then 30 diamonds.
		labelTitle.text="SPEND "+diamondCost*(reviveCount+1)+ " DIAMONDS TO REVIVE?";
		
		if(mode==modeWreck)
		{
			PlayerCar.instance.setWrecked();
			WreckTag.onEnter("WRECKED");
		}
		else{
			FinishTag.onEnter("TIME UP");
		}
		currentMode=mode;
		
		// WaitForSeconds runs on scaled time, so it must finish before timeScale is set to 0.
		yield return new WaitForSeconds(3);
		PlayerCar.instance.sfxManager.muteVolume();
		Time.timeScale=0;
		
		gameObject.SetActive(true);
		GetComponent<UIPlayTween>().playDirection=AnimationOrTween.Direction.Forward;
		GetComponent<UIPlayTween>().Play(true);
	}
	
	public void  onExit()
	{
		isDisplaying=false;
		gameObject.SetActive(false);
		Time.timeScale=1;
	}
	
	public void onCancelBtn()
	{
		if(currentMode==modeTimeout)
		{
			StageMaster.current.onInfinteRunTimeOut();
		}
		else{
			StageMaster.current.onWrecked();
		}
		onExit();
	}
	
	public void onReviveBtn()
	{
		int cost=diamondCost*(reviveCount+1);
		if(CarInfo.diamondAvailable>=cost)
		{
			CarInfo.diamondAvailable-=cost;
			SaveDataManager.saveCP();
			
			CountdownTimer.instance.freezeTimeTillNextCheckpoint(40);
			
			PlayerCar.instance.revive();
			// Refill every tech slot to its carriable amount; with selectedCar 9, each slot then
			// gets one more.
			for(int i=0;i<RaceInfo.techCountInRace.Length;i++)
			{
				RaceInfo.techCountInRace[i]=RaceInfo.techCarriable[i];
			}
			if(CarInfo.selectedCar==9)
			{
				for(int i=0;i<RaceInfo.techCountInRace.Length;i++)
				{
					RaceInfo.techCountInRace[i]++;
				}
			}
			foreach(TechButton tb in listTechBtns)
			{
				tb.setUpBtn();
			}
			reviveCount++;
			onExit();
		}
		else{
			TutorialManager.instance.onErrorMessage("NOT ENOUGH DIAMOND, YOU CAN BUY MORE HERE.");
		}
	}
	
	public int getReviveCount()
	{
		return reviveCount;
	}
}
