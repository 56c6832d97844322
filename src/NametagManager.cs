/*
 * Places a pool of name tags over racers each frame by projecting each car's world position to the
 * screen and turning it into a centred UI position and scale. Awake publishes the component
 * through a static instance so showPlayerTag can reach it. registerForTag binds racers to free
 * tags, and Update then positions the bound tags. The player's own tag fades in while a
 * three-second countdown runs, then fades out.
 */
using UnityEngine;

public class NametagManager : MonoBehaviour {

	public Camera cam;
	public NameTag[] tags;

	public static NametagManager instance;

	/// <summary>
	/// Seconds left to show the player's tag; showPlayerTag sets it to 3 and Update counts it down
	/// every frame.
	/// </summary>
	float cooldown = 0;

	public float deltaY = 20;
	public float scale = 1;

	void Awake(){
		instance = this;
	}

	void Update(){
		if (PlayerCar.state == null) {
			return;
		}
		foreach (AI_CarState state in StageMaster.current.listAIPlayer) {
			if(state == PlayerCar.state)
				continue;
			if(state.nameTag == null)
				continue;
			// Only racers from 10 units behind to 80 units ahead of the player along z are placed;
			// all others are moved to the world origin.
			if(state.pos.z > PlayerCar.state.pos.z - 10 && state.pos.z < PlayerCar.state.pos.z + 80){
				string debugT = string.Empty;
				Vector3 convertVector = cam.WorldToScreenPoint(state.pos);
				debugT += "playerpos" + state.pos + "\n";
				debugT += "campos" + cam.transform.position + "\n";
				debugT += "screenpos" + convertVector + "\n";
				float perY = convertVector.y / Screen.height;
				debugT += "input" + new Vector3(convertVector.x / Screen.width, perY, 0) + "\n";
				debugT += "output scale" + scale + "\n";
				debugT += "output pos" + deltaY + "\n";
				// Tags lift less and shrink the higher the car appears on screen: at perY 0.5,
				// yPos is about 107.8 and scale 0.78; at perY 1 they are about 25.6 and 0.56.
				float yPos = -164.444f * perY + 190;
				float scaleFactor = -0.4444f * perY + 1; 
				// Shifts the point so the screen centre is the origin, then raises it by yPos.
				convertVector.y = convertVector.y - Screen.height*0.5f + yPos;
				convertVector.x = convertVector.x - Screen.width*0.5f;
				state.nameTag.transform.localPosition = convertVector;
				state.nameTag.transform.localScale = new Vector3(scaleFactor,scaleFactor,1);
				state.nameTag.updateTag(state);
			}else{
				state.nameTag.transform.position = Vector3.zero;
			}
		}
		cooldown -= Time.deltaTime;
		if (PlayerCar.state != null && PlayerCar.state.nameTag != null) {
			// Once the countdown has run out, the tag fades at 2 per second and keeps tracking the
			// car until alpha reaches 0.
			if(cooldown < 0){
				if(PlayerCar.state.nameTag.widget.alpha > 0){
					PlayerCar.state.nameTag.widget.alpha -= Time.deltaTime * 2;
					Vector3 convertVector = cam.WorldToScreenPoint(PlayerCar.state.pos);
					float perY = convertVector.y / Screen.height;
					float yPos = -164.444f * perY + 190;
					float scaleFactor = -0.4444f * perY + 1; 
					convertVector.y = convertVector.y - Screen.height*0.5f + yPos;
					convertVector.x = convertVector.x - Screen.width*0.5f;
					PlayerCar.state.nameTag.transform.localPosition = convertVector;
					PlayerCar.state.nameTag.transform.localScale = new Vector3(scaleFactor,scaleFactor,1);
					PlayerCar.state.nameTag.updateTag(PlayerCar.state);
				}else
					PlayerCar.state.nameTag.widget.alpha = 0;
			}else{
				if(PlayerCar.state.nameTag.widget.alpha < 1){
					PlayerCar.state.nameTag.widget.alpha += Time.deltaTime * 5;
				}else
					PlayerCar.state.nameTag.widget.alpha = 1;
				Vector3 convertVector = cam.WorldToScreenPoint(PlayerCar.state.pos);
				float perY = convertVector.y / Screen.height;
				float yPos = -164.444f * perY + 190;
				float scaleFactor = -0.4444f * perY + 1; 
				convertVector.y = convertVector.y - Screen.height*0.5f + yPos;
				convertVector.x = convertVector.x - Screen.width*0.5f;
				PlayerCar.state.nameTag.transform.localPosition = convertVector;
				PlayerCar.state.nameTag.transform.localScale = new Vector3(scaleFactor,scaleFactor,1);
				PlayerCar.state.nameTag.updateTag(PlayerCar.state);
			}
		}
	}

	public void registerForTag(AI_CarState state){
		// Takes the first tag whose state is null; if none is free, the racer gets no tag and
		// Update skips it.
		foreach (NameTag mTag in tags) {
			if(mTag.state == null){
				state.nameTag = mTag;
				mTag.state = state;
				mTag.setName(state.username);
				return;
			}
		}
	}

	public static void showPlayerTag(){
		if (instance != null) {
			instance.cooldown = 3;
		}
	}
}
