/*
 * Shop panel that refreshes its ShopBtn list on entry. Escape or cancel hides it and tells the
 * parent object to become visible again.
 */
using UnityEngine;

public class CPMenu : MonoBehaviour
{
	public UILabel labelCost;
	
	public StatsPanel statsPan;

	public ShopBtn[] listBtn;
	public AssultTechButton[] listGarageAssultBtn;

	public GameObject confirmPrompt;
	public UILabel confirmPromptLabel;
	public GameObject notEnoughCPPrompt;

	bool isVisible = true;

	void Update(){
		// Update runs only while the object is active, so Escape acts only while the shop shows.
		if (Input.GetKeyDown (KeyCode.Escape))
			onCancelBtnClick();
	}

	public void onExit()
	{
		isVisible = false;
		gameObject.SetActive(false);
	}
	
	public void onEnterShop()
	{
		isVisible = true;
		gameObject.SetActive(true);
		
		foreach(ShopBtn b in listBtn)
			b.updateButton(false);
	}

	public void onConfirmPrompt(){
		isVisible = false;
		confirmPrompt.SetActive (true);
	}

	public void onPurchaseConfirmed(){
		isVisible = true;
		confirmPrompt.SetActive (false);
	}

	public void onBuyCPBtnClick(){
	}

	public void setVisible(bool b){
		isVisible = b;
	}

	public void onCancelBtnClick(){
		gameObject.SetActive(false);
		// SendMessage calls setVisible on every component of the parent GameObject that defines
		// it.
		transform.parent.gameObject.SendMessage("setVisible", true);
	}
}
