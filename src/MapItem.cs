/*
 * A track pickup. When a car calls Activate, it applies the effect chosen by itemID, hides itself
 * and asks the parent MapItemManager to place the next item. An item the player has passed by 30
 * units recycles itself the same way. itemID is matched against this class's constants, which
 * order health and boost differently from MapItemManager's ids.
 */
using UnityEngine;

public class MapItem : MonoBehaviour {

	public TechButton[] listTechBtns;
	public NucBomb nucBomb;

	public const int IdBomb = 0;
	public const int IdHealth = 1;
	public const int IdBoost = 2;
	public const int IdDiamond = 3;
	public const int IdAmmo = 4;

	public int itemID ;

	public AudioSource sound;

	public ParticleSystem mapBomb;
	public void Activate (AI_CarState state) {
		// A car of type AI_PLAYER cannot collect items on stages that disallow AI pickup.
		if (!StageMaster.current.IsAiAbleToPickupItem && state.carType == AI_CarState.vehicleType.AI_PLAYER)
				return;
	
		// Once hidden, the item ignores further Activate calls, so one pickup cannot apply twice.
		if (this.gameObject.activeSelf == true) {
			sound.Play ();
			
			switch (itemID)
			{
			case IdBomb:
				// A non-zero nukeEffect triggers the nuclear bomb, mirrored to other players when
				// a Photon session exists. Otherwise a local shockwave hits NPC cars, wrecks
				// police, hits an active helicopter and removes every mine and spike.
				if(StageMaster.current.nukeEffect != 0)
				{
					nucBomb.onBombTriggered(state);
					if(PhotonMain.instance!=null)
						PhotonMain.instance.photonView.RPC("activateNuc",PhotonTargets.Others);
				}else{
					PlayerCar.instance.sfxManager.playMapExplosion();
					CarGenerator.instance.setNapCooldown(2f);
					mapBomb.Stop ();
					mapBomb.Play ();
					foreach (Car item in CarGenerator.instance.getListActiveNpcCar()) {
						item.hitByShockWave();
					}
					foreach (PoliceCarV2 itemPolice in CarGenerator.instance.getListActivePolicecar()) {
						itemPolice.onWreck();
					}
					if (Helicopter.instance.gameObject.activeSelf)
					{
						Helicopter.instance.getHit();
					}
					foreach (GameObject itemMine in GameObject.FindGameObjectsWithTag("mine")) {
						Destroy(itemMine);
					}
					foreach (GameObject itemSpike in GameObject.FindGameObjectsWithTag("spike")) {
						Destroy(itemSpike);
					}
					

				}
				break;
			case IdHealth:
				state.onMapItemRepair();
				break;
			case IdBoost:
				state.onMapItemBooster();
				break;
			case IdDiamond:
				// Diamonds count only when the collector is the player's own car.
				if (state == PlayerCar.state)
				CarInfo.diamondAvailable++;
				break;
			case IdAmmo:
				if (state == PlayerCar.state)
				{
					// get 1 ammo for each tech, upgrading becomes 2.
					for( int i = 0 ; i < RaceInfo.techCountInRace.Length-1 ; i++){
						if (i==0){
							RaceInfo.techCountInRace[i]++;
							RaceInfo.techEarnedInRace[i]++;
						}else{
							RaceInfo.techCountInRace[i]+=2;
							RaceInfo.techEarnedInRace[i]+=2;
						}
					}
					foreach (TechButton item in listTechBtns){
						item.setUpBtn();
					}
				}
				break;
				
			}
			this.gameObject.SetActive (false);
			transform.parent.GetComponent<MapItemManager> ().placeSingleItemInRange ();;
		}
		
	}
	void FixedUpdate () {
		// Skipped while no player car exists, so items stay put during that time.
		if (PlayerCar.instance != null)
		{
		if (PlayerCar.instance.transform.position.z - 30 > this.transform.position.z)
			{
				
				this.gameObject.SetActive(false);
				transform.parent.GetComponent<MapItemManager>().placeSingleItemInRange();;
			}
		}
	}
}
