/*
 * Ends the current tutorial tip when the expected key is pressed, then may call in police or a
 * helicopter through TutorialManager. The listen flags are tested in the order AD, K, UI, Space,
 * L, and only the first true one is used; callPolice takes precedence over callHeli. With no
 * listen flag set, Space or Return ends the tip and, when setOffBomb is set, also triggers the
 * bomb.
 */
using UnityEngine;

public class KeypressListener : MonoBehaviour {
	public bool callHeli;
	public bool callPolice;
	public bool listenAD;
	public bool listenK;
	public bool listenUI;
	public bool listenSpace;
	public bool listenL;
	
	
	public bool setOffBomb;
	public NucBomb bomb;

	bool isCoolingdown;
	float cooldown = 2.0f;

	void Update () {
		if(listenAD)
		{
			// For A or D, the tip ends two seconds after the first press rather than at the press.
			// The countdown starts on the next frame, because the flag is set after this check.
			if(isCoolingdown)
			{
				cooldown -= Time.deltaTime;
				if(cooldown < 0)
				{
					TutorialManager.instance.onIngameTipFinished();
				}
			}
			if(Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.D))
			{
				isCoolingdown = true;
			}
		}else if(listenK)
		{
			if(Input.GetKeyDown(KeyCode.K))
			{
				TutorialManager.instance.onIngameTipFinished();
				if(callPolice)
				{
                    TutorialManager.instance.callInPolice();
				}
				else if(callHeli)
				{
                   TutorialManager.instance.callHeliInSec();
				}
			}
		}else if(listenUI)
		{
			if(Input.GetKeyDown(KeyCode.U) || Input.GetKeyDown(KeyCode.I))
			{
				TutorialManager.instance.onIngameTipFinished();
				if(callPolice)
				{
                    TutorialManager.instance.callInPolice();
				}
				else if(callHeli)
				{
                    TutorialManager.instance.callHeliInSec();
				}
			}
		}else if(listenSpace)
        {
			if(Input.GetKeyDown(KeyCode.Space))
			{
				TutorialManager.instance.onIngameTipFinished();
				if(callPolice)
				{
                    TutorialManager.instance.callInPolice();
				}
				else if(callHeli)
				{
                     TutorialManager.instance.callHeliInSec();
				}
			}
		}else if(listenL)
		{
			if(Input.GetKeyDown(KeyCode.L))
			{
				TutorialManager.instance.onIngameTipFinished();
				if(callPolice)
				{
                    TutorialManager.instance.callInPolice();
				}
				else if(callHeli)
				{
                    TutorialManager.instance.callHeliInSec();
				}
			}
		}
		else if(Input.GetKeyDown(KeyCode.Space) ||
				Input.GetKeyDown(KeyCode.Return))
		{
			TutorialManager.instance.onIngameTipFinished();
			if(setOffBomb)
			{
				bomb.onTutorialBomb();
			}
			if(callPolice)
			{
                TutorialManager.instance.callInPolice();
			}
			else if(callHeli)
			{
				TutorialManager.instance.callHeliInSec();
			}
		}
	}
}
