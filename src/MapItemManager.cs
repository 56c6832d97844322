/*
 * Keeps one visible pickup, chosen from five child objects, and moves it forward along the track
 * window by window. placeSingleItemInRange hides all five, advances the startPos/endPos window,
 * rolls a type and places that child at a random lane and depth. spawnItemAtPos places a chosen
 * type at a given position without moving the window. getItemLocation and getCurrentItem read the
 * active item.
 */
using UnityEngine;

public class MapItemManager : MonoBehaviour {
	
	public GameObject itemBomb;
	public GameObject itemBoost;
	public GameObject itemHealth;
	public GameObject itemDiamond;
	public GameObject itemAmmo;
	
	int startPos;
	int endPos;
	
	const float minimumGap=200f;
	
	
	//NEW ITEMSSSSSSs

	public const int idBomb =0;	
	public const int idBoost =1;
	public const int idHeath =2;	
	public const int idDiamond =3;
	public const int idAmmo =4;
	
	Transform currentItem;
	

	private int lastItem=-1;
	private int itemGap =600;


	void Awake(){
		if (CarInfo.selectedCar ==4) {
			// Car 4 gets a shorter gap of 500, so its items come closer together.
			itemGap = 500;
		}
	}
	
	public void placeSingleItemInRange()
	{
		itemBomb.SetActive (false);
		itemBoost.SetActive (false);
		itemHealth.SetActive (false);
		itemDiamond.SetActive (false);
		itemAmmo.SetActive (false);

		// Each window starts 200 past the last end. With itemGap 600: first call 200 to 600,
		// second 800 to 1200. With 500: 200 to 500, then 700 to 1000.
		startPos = endPos + 200;
		endPos+= itemGap;
		
		// Gives one of five lanes: -6, -3, 0, 3 or 6.
		int x = Random.Range (-2, 3) * 3;
		
		int z =Random.Range(startPos,endPos);
		int randID = -1;
		float roll = Random.value;
		// Roll at or under 0.02 gives a diamond. Otherwise, at or under ammoSpawnRate gives ammo
		// when enabled, so ammo's share is the rate minus 0.02. Otherwise it picks bomb, boost or
		// health (0 to 2).
		if (roll <=0.02f) {
			// add little bit of diamond
			randID =idDiamond;
		} else if( roll <= StageMaster.current.ammoSpawnRate && StageMaster.current.spawnAmmo) {
			// add ammo to the item drop
			randID = idAmmo;
		} else {
			// normal item
			randID = Random.Range (0, 3);
		}

		// A repeat of the last type is rerolled once among the basic three, so repeats become
		// rarer but remain possible.
		if (randID==lastItem)
			randID = Random.Range (0, 3);
		lastItem = randID;

		// While the tutorial shows ingameTipList4, a health item is forced; lastItem still holds
		// the rolled type.
		if (TutorialManager.instance.isDisplayingIngameTutorial() && TutorialManager.instance.listOfCurrentMission ==  TutorialManager.instance.ingameTipList4) {
			randID = idHeath;
		}

		switch (randID) {
		
		case idBomb:
			currentItem = itemBomb.transform;
			break;
		case idBoost:
			currentItem = itemBoost.transform;
			break;		
		case idHeath:
			currentItem = itemHealth.transform;
			break;
		case idDiamond:
			currentItem = itemDiamond.transform;
			break;
		case idAmmo:
			currentItem = itemAmmo.transform;
			break;
		
		}
		currentItem.position = new Vector3 (x, 0, z);
		
		currentItem.gameObject.SetActive (true);
		
	}
	
	public float getItemLocation()
	{
		// Returns -1 before any item has been placed.
		if (currentItem == null)
			return -1;
		return currentItem.position.z;
	}
	
	public Transform getCurrentItem()
	{
		return currentItem;
	}
	
	public void spawnItemAtPos(Vector3 pos,int itemId)
	{
		itemBomb.SetActive (false);
		itemBoost.SetActive (false);
		itemHealth.SetActive (false);
		itemDiamond.SetActive (false);
		itemAmmo.SetActive (false);

		switch (itemId) {
			case idBomb:
				currentItem = itemBomb.transform;
				break;
			case idBoost:
				currentItem = itemBoost.transform;
				break;		
			case idHeath:
				currentItem = itemHealth.transform;
				break;
			case idDiamond:
				currentItem = itemDiamond.transform;
				break;
			case idAmmo:
				currentItem = itemAmmo.transform;
				break;
		}
		currentItem.position = pos;
		
		currentItem.gameObject.SetActive (true);
	}
}
