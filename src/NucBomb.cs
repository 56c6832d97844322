using UnityEngine;

public class NucBomb : MonoBehaviour {

	public TweenAlpha tweenAlpha;
	public UISprite sprite;
	public ParticleSystem mapBomb;

	private float countDown;
	private bool isDeploying 	= false;

	private bool isActivator = false;
	private AI_CarState activator;

	private bool isTutorialBomb = false;

	void Awake(){
		sprite.alpha = 0;
	}

	/// <summary>
	/// On expiry, traffic, police, roadblocks and the helicopter are hit, and mines and spikes are
	/// removed. Then every AI racer except the activator is damaged, and the local player by the
	/// rule below.
	/// </summary>
	void FixedUpdate(){
		if(isDeploying){
			countDown -= Time.deltaTime;
			if (countDown <= 0) {
				isDeploying = false;
				PlayerCar.instance.sfxManager.playMapExplosion();

				CarGenerator.instance.setNapCooldown(4);

				// Stopping first restarts the effect from the start if it is still playing.
				mapBomb.Stop();
				mapBomb.Play();
				foreach (Car npc in CarGenerator.instance.getListActiveNpcCar()) {
					npc.hitByShockWave();
				}
				foreach (PoliceCarV2 police in CarGenerator.instance.getListActivePolicecar()) {
					police.onWreck();
				}
				foreach (GameObject obj in GameObject.FindGameObjectsWithTag("CarBlock")) {
					Roadblock roadblock = obj.GetComponent<Roadblock>();
					if(roadblock)
						roadblock.hitFromBehind();
				}
				if(Helicopter.instance.gameObject.activeSelf){
					Helicopter.instance.getHit();
				}
				foreach (GameObject obj in GameObject.FindGameObjectsWithTag("mine")) {
					Destroy(obj);
				}
				foreach (GameObject obj in GameObject.FindGameObjectsWithTag("spike")) {
					Destroy(obj);
				}

				foreach (AI_CarState state in StageMaster.current.listAIPlayer) {
					if(state != activator){
						// The local player is left to the rule below.
						if(state.carType == AI_CarState.vehicleType.AI_PLAYER){
							// A tutorial bomb or another player's bomb may have no activator.
							state.ownerTrans.GetComponent<AI_Driver>().onMapBomb(activator != null ? activator.ownerTrans.name : string.Empty);
						}
					}
				}

				// The local player is hit when a rival set it off, unless nukeEffect is 2. A
				// tutorial bomb always hits the player.
				if(!isActivator && StageMaster.current.nukeEffect != 2){
					PlayerCar.instance.ListenToNukeDodge();
					PlayerCar.instance.onLandmine();
				}else if(isTutorialBomb){
					PlayerCar.instance.ListenToNukeDodge();
					PlayerCar.instance.onLandmine();
				}
				isTutorialBomb = false;

			}
		}else{
			// While idle, the warning sprite stays hidden.
			tweenAlpha.enabled = false;
			sprite.alpha = 0;
		}
	}

	public void onBombTriggered(AI_CarState state){
		activator = state;
		if (activator.carType == AI_CarState.vehicleType.PLAYER) {
			onBombTriggered(true);
		} else
			onBombTriggered(false);
	}

	public void onBombTriggered(bool _isActivator){
		isActivator = _isActivator;
		// Retriggering during a countdown resets it to 5.6 s instead of 3.9 s.
		if (isDeploying) {
			countDown = 5.6f;
		}else
			countDown = 3.9f;
		isDeploying = true;
		
		// Green marks the cases where the blast spares the player; red marks a hit.
		if(_isActivator || (StageMaster.current.nukeEffect == 2 && !isTutorialBomb)){
			sprite.color = new Color(0,1,0);
		}else{
			sprite.color = new Color(1,0,0);
		}
		sprite.alpha = 0;
		tweenAlpha.enabled = true;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
		PlayerCar.instance.sfxManager.playNucCountdown();
	}

	public void onTutorialBomb(){
		isTutorialBomb = true;
		onBombTriggered(false);
	}
}
