/*
 * Drives one tech-selection button. A click stores its tech in the current slot of RaceInfo.tech,
 * deselects the button held in the static currentSelectingTech and selects itself. Selecting swaps
 * the frames and shows a background filled in proportion to how many of the tech can be carried.
 * It also starts the filler animation when any can be taken. Deselecting hides these and clears
 * the node sprites.
 */
using UnityEngine;

public class AssultTechButtonV2 : MonoBehaviour
{
	//need label to update descr
	public UILabel label_techName;
	public UILabel label_descr;
	public GameObject frame;
	public GameObject frame_selected;

	//filling stuff
	public UISprite fill;
	public UISprite bg;

	/// <summary>
	/// Index into techName, techDescr and the RaceInfo tech arrays.
	/// </summary>
	public int tech;
	public UISprite[] listNodes;
	public bool isSelected;
	/// <summary>
	/// Units to be carried: the smaller of inventory and carriable, set by resetUsage and zeroed on
	/// deselection.
	/// </summary>
	public int fillTo;
	public static string[] techName = {"TURBO BOOSTER",
		"SHOCKWAVE",
		"ROCKET",
		"SHIELD",
		"FRONT GUN",
		"BACK GUN"
	};
	
	public static string[] techDescr = 
		{
			"PROVIDE A GREAT BOOST IN ACCELERATION FOR A SHORT PERIOD OF TIME.",
			"DAMAGE ALL CAR WITHIN 10 METER RADIUSSS.",
			"HOMING TOWARD TARGET AHEAD AND EXPLOD TO DEAL AOE DAMAGE.",
			"PROTECT YOU FROM DAMAGE AND PREVENT CAR FROM AIRBORN.",
			"SHOOT 8 CONSECUTIVE SHOT STRAIGHT AHEAD TO CLEAR THE WAY.",
			"RAPID FIRING MACHINE GUN THAT SHOOTS TARGETS BEHIND YOU."
		};
	
	//static
	public static AssultTechButtonV2 currentSelectingTech;
	public AssultTechFiller fillerNode1;
	
	//inventory text
	public UILabel text;

	//slot string
	public UILabel slotLabel;
	/// <summary>
	/// Slot that the next click writes into; all buttons share it.
	/// </summary>
	public static int currentSlot = 0;
	public static string[] slotText = {"SLOT 1", "SLOT 2", "SLOT 3"};

	public void updateInventory(){
		//inventory
		text.text = RaceInfo.techInventory[tech]+string.Empty;
	}

    /// <summary>
    /// Only indices below the array length are shown, and labels that are not assigned are skipped.
    /// </summary>
    public void updateDescr(int t)
    {
        //update the descr from controller.
        if (t < techName.Length)
        {
            if (label_techName != null)
            {
                label_techName.text = techName[t];
            }

            if (label_descr != null)
            {
                label_descr.text = techDescr[t];
            }
        }
    }
	
	public void updateButton(bool sele)
    {
        isSelected = sele;
        if (sele)
        {	
			isSelected = sele;
			frame.SetActive(false);
			frame_selected.SetActive(true);

			//filling
			resetUsage(tech);
			bg.gameObject.SetActive(true);
			if(fillTo!=0){
				fillerNode1.playSelf();
			}

			// Shows which of the three slots holds this tech; a tech found in neither slot 0 nor
			// slot 1 is labelled as the third slot.
			if(tech==RaceInfo.tech[0]){
				//slot 0
				slotLabel.text = slotText[0];
			}else if(tech==RaceInfo.tech[1]){
				//slot1
				slotLabel.text = slotText[1];
			}else{
				//slot2
				slotLabel.text = slotText[2];
			}


        }
        else
        {
			fillTo = 0;
			isSelected = sele;
			frame.SetActive(true);
			frame_selected.SetActive(false);
			bg.gameObject.SetActive(false);
			
			//set inventory
			text.text = RaceInfo.techInventory[tech]+string.Empty;

			//clear nodes
			foreach(UISprite node in listNodes){
				node.GetComponent<TweenAlpha>().enabled = false;
				node.alpha = 0;
			}

			//slot
			slotLabel.text = string.Empty;
			
        }
	}

    /// <summary>
    /// Example: carriable 3 and inventory 5 give a background filled to 3/6 = 0.5 and fillTo 3;
    /// with inventory 1, fillTo is 1.
    /// </summary>
    public void resetUsage(int tech)
    {
		bg.fillAmount = (float)RaceInfo.techCarriable[tech]/6;

		if(RaceInfo.techInventory[tech]>RaceInfo.techCarriable[tech]){
			fillTo = RaceInfo.techCarriable[tech];
		}else{
			fillTo = RaceInfo.techInventory[tech];
		}

		//inventory
		text.text = RaceInfo.techInventory[tech]+string.Empty;
	}
	
	/// <summary>
	/// Unlike updateButton, a request for the current state returns at once, and the slot label,
	/// inventory text and node tweens are left untouched.
	/// </summary>
	public void ToggleSelect(bool sele)
    {
		if (sele)
        {
			if(isSelected){
				return;
			}

			isSelected = sele;
			frame.SetActive(false);
			frame_selected.SetActive(true);

			//filling
			resetUsage(tech);			
			bg.gameObject.SetActive(true);
			if(fillTo!=0){
				fillerNode1.playSelf();
			}
		}
		else
        {
			if(!isSelected){
				return;
			}

			fillTo = 0;
			isSelected = sele;
			frame.SetActive(true);
			frame_selected.SetActive(false);
			bg.gameObject.SetActive(false);

			//clear nodes
			foreach(UISprite node in listNodes){
				node.alpha = 0;
			}
		}
	}

	public void onBtnClick()
    {
		//update description
		updateDescr(tech);
		
		//return if this is already selected.
		if(isSelected){
			return;
		}

		//found new tech, update
		RaceInfo.tech[currentSlot] = tech;

		if(currentSelectingTech!=null){
			currentSelectingTech.updateButton(false);
		}
		currentSelectingTech = this;

		updateButton(true);
	}
	
}
