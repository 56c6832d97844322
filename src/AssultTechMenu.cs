/*
 * Edits one of three tech slots in RaceInfo.tech through a popup of AssultTechButtonV2 buttons,
 * then writes the choice back and saves it. Each onEnterTech method raises NaviInfo.popUpCount,
 * records the slot in AssultTechButtonV2.currentSlot, shows the menu and refreshes every button.
 * onExit lowers the count, so each enter call must be paired with one exit. Selection state is
 * shared through the static fields currentSlot and currentSelectingTech.
 */
using UnityEngine;

public class AssultTechMenu : MonoBehaviour
{
	public UILabel labelCost;
	public StatsPanel statsPan;
	
	public AssultTechButtonV2[] listBtn;
	public UICarModel uicarModel;
	
	public AssultTechButton[] listGarageAssultBtn;
	
	public void onExit()
	{
		NaviInfo.popUpCount--;
		foreach(AssultTechButtonV2 b in listBtn)
			b.updateButton(false);
		
		// Stays null when no button's tech matched the slot's tech on entry; the slot then keeps
		// its old value.
		if(AssultTechButtonV2.currentSelectingTech != null)
			RaceInfo.tech[AssultTechButtonV2.currentSlot] = AssultTechButtonV2.currentSelectingTech.tech;
		
		// Runs after the slot is written, so the garage buttons show the new choice.
		foreach(AssultTechButton btn in listGarageAssultBtn)
			btn.updateButton();
		
		SaveDataManager.saveSelectedTech();
		// Cleared so a later exit cannot write a stale selection into another slot.
		AssultTechButtonV2.currentSelectingTech = null;
		this.gameObject.SetActive(false);
		uicarModel.onEnterLastScreen();
	}
	
	public void onEnterTech0()
	{
		NaviInfo.popUpCount++;
		listBtn[0].updateDescr(RaceInfo.tech[0]);
		TutorialManager.instance.onEnterTechMenu();
		AssultTechButtonV2.currentSlot = 0;
		gameObject.SetActive(true);
		
		// Branches are tested in order, so a tech held by two slots is handled by the earlier
		// branch. The buttons for the other slots' techs and for KEY_REPAIR get true. Slot 2's
		// tech gets true only when CarInfo.selectedCar is 12.
		foreach(AssultTechButtonV2 b in listBtn)
		{
			if(b.tech == RaceInfo.tech[1])											b.updateButton(true);
			else if(b.tech == RaceInfo.tech[0])
			{
				b.updateButton(true);
				AssultTechButtonV2.currentSelectingTech = b;
			}
			else if(b.tech == RaceInfo.tech[2])
			{
				if(CarInfo.selectedCar==12)
					b.updateButton(true);
				else
					b.updateButton(false);
			}
			else if(b.tech == RaceInfo.KEY_REPAIR)
			{
				b.updateButton(true);
			}
			else
			{
				b.updateButton(false);
			}
		}
	}
	
	public void onEnterTech1()
	{
		NaviInfo.popUpCount++;
		listBtn[0].updateDescr(RaceInfo.tech[1]);
		TutorialManager.instance.onEnterTechMenu();
		AssultTechButtonV2.currentSlot = 1;
		gameObject.SetActive(true);
		
		foreach(AssultTechButtonV2 b in listBtn)
		{
			if(b.tech == RaceInfo.tech[1])
			{
				b.updateButton(true);
				AssultTechButtonV2.currentSelectingTech = b;
			}
			else if(b.tech == RaceInfo.tech[0])										b.updateButton(true);
			else if(b.tech == RaceInfo.tech[2])
			{
				if(CarInfo.selectedCar==12)
					b.updateButton(true);
				else
					b.updateButton(false);
			}
			else if(b.tech == RaceInfo.KEY_REPAIR)
			{
				b.updateButton(true);
			}
			else
				b.updateButton(false);
		}
	}
	
	public void onEnterTech2()
	{
		NaviInfo.popUpCount++;
		listBtn[0].updateDescr(RaceInfo.tech[2]);
		TutorialManager.instance.onEnterTechMenu();
		AssultTechButtonV2.currentSlot = 2;
		gameObject.SetActive(true);
		
		// A duplicate slot 2 is reset to 20 before the loop, so the tech[2] branch then picks the
		// button whose tech is 20.
		if(RaceInfo.tech[2]==RaceInfo.tech[0] || RaceInfo.tech[2]==RaceInfo.tech[1])
			RaceInfo.tech[2] = 20;
		
		foreach(AssultTechButtonV2 b in listBtn)
		{
			if(b.tech == RaceInfo.tech[1])											b.updateButton(true);
			else if(b.tech == RaceInfo.tech[0])										b.updateButton(true);
			else if(b.tech == RaceInfo.tech[2])
			{
				b.updateButton(true);
				AssultTechButtonV2.currentSelectingTech = b;
			}
			else if(b.tech == RaceInfo.KEY_REPAIR)
			{
				b.updateButton(true);
			}
			else
				b.updateButton(false);
		}
	}
	
	public void updateBtnInventory()
	{
		foreach(AssultTechButtonV2 b in listBtn)
			b.updateInventory();
	}
}
