/*
 * Runs the start lights: startCountdown activates the object and plays its tween, then FixedUpdate
 * accumulates time, lighting and beeping each new second, and at six seconds releases the player
 * car, sets isGreenLighted and exits.
 */
using UnityEngine;

public class Countdown : MonoBehaviour {
	
	public static bool isGreenLighted;
    private bool isCountingDown = false;
    private float countTime = 0;

	public static Countdown instance;				
	
	private UIPanel pan;

	public AudioClip clip_progress;
	public AudioClip clip_start;
	public AudioSource beep_progress;
	public AudioSource beep_start;
	
	
	private UISprite currentLight;
	public GameObject noLight;
	public GameObject redLight;
	public GameObject greenLight;
	
	private int localCount=-1;
	
	private void Awake(){
		isGreenLighted=false;
		instance = this;
		gameObject.SetActive(false);
		pan = GetComponent<UIPanel>();

		// The AudioSource is created here, replacing anything assigned to beep_progress.
		beep_progress = gameObject.AddComponent<AudioSource>();
		beep_progress.playOnAwake=false;
		beep_progress.clip=clip_progress;
		beep_progress.volume=.25f;
		beep_progress.loop = false;
	}
	
	
    private void FixedUpdate() {
		if(isCountingDown){
			
			countTime+=Time.deltaTime;
			int currentCount = (int)countTime;
			float interval = countTime-currentCount;
			// localCount fires each whole second once; seconds 0 and 1 do nothing, 2 to 4 show red
			// with the progress beep, 5 shows green with the start clip.
			if(localCount!=currentCount){
				localCount = currentCount;
				switch(currentCount){
					case 2: showLight(1);beep_progress.clip=clip_progress;beep_progress.Play();
						break;
					case 3: showLight(1);beep_progress.Play();
						break;
					case 4: showLight(1);beep_progress.Play();
						break;
					case 5: showLight(2);beep_progress.clip=clip_start;beep_progress.Play();
						break;
				}
				
			}
			// The light fades in over the first 0.15 s of each second and out over the rest; at
			// 0.5 s alpha is 1 - 0.35/0.85, about 0.59.
			if(currentLight!=null){
				if(interval<=.15f){
					currentLight.alpha = interval/.15f;
					
				}else{
					if(currentLight){
						currentLight.alpha = 1.0f - (interval-.15f)/.85f;
					}
					
				}	
			}
			if(currentCount>=6){
				isCountingDown = false;
				if(PlayerCar.instance){
					PlayerCar.instance.isReadyToPlay = true;
					PlayerCar.instance.setSpeed(20);
				}
				isGreenLighted = true;
				GetComponent<PlayTweenPlayer>().onExit();
			}
			
		}
	}
	
	public void showLight(int color){
		redLight.SetActive(false);
		greenLight.SetActive(false);
		switch(color){
			case 0: noLight.SetActive(true);
				break;
			case 1: redLight.SetActive(true);currentLight = redLight.GetComponent<UISprite>();
				break;
			case 2: greenLight.SetActive(true);currentLight = greenLight.GetComponent<UISprite>();
				break;
		}
	}
	
	public void startCountdown(){
		// Calls made during a running countdown are ignored.
		if(isCountingDown)
			return;
		
		gameObject.SetActive(true);
			GetComponent<PlayTweenPlayer>().onEnter();
			isCountingDown=true;
	}
}
