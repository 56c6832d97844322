/*
 * Shows and hides a menu panel with a tween, switching label objects and particle effects along
 * with it, and opens the quit dialogue on Escape unless it is already showing.
 */
using UnityEngine;

public class PanelEnter : MonoBehaviour
{
	public GameObject labelDia;
	public GameObject labelCP;
	public PopupPrompt promptPlayonMobile;
	public FacebookHelper fbHelper;
	public bool isPromptingFacebookLogin = false;
	public PopupPrompt facebookLoginPrompt;
	public GameObject singlePlayerPan;
	public ParticleSystem[] particles;
	public GameObject particleB;
	public ConfirmDialogue quitDialogue;
	
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !quitDialogue.isActive)
		{
			quitDialogue.onEnterNoTitleChange();
		}
	}
	
	
	public void onEnter()
	{
		// Both labels are switched together whenever labelDia is set.
		if (labelDia != null)
		{
		labelDia.SetActive(false);
		labelCP.SetActive(false);
		}
		 foreach(ParticleSystem ps in particles)
		 {
			ps.gameObject.SetActive(true);
			ps.Play();
		 }
		// Alpha starts at 0 so the forward tween fades the panel in from invisible.
		GetComponent<UIPanel>().alpha = 0;
		gameObject.SetActive(true);
		UIPlayTween playTween = GetComponent<UIPlayTween>();
		playTween.playDirection = AnimationOrTween.Direction.Forward;
		playTween.Play(true);
	}
		
	public void onExit()
	{
		if (labelDia != null)
		{
			labelDia.SetActive(true);
			labelCP.SetActive(true);
		}
		 foreach(ParticleSystem ps in particles)
			ps.gameObject.SetActive(false);
		UIPlayTween playTween = GetComponent<UIPlayTween>();
		playTween.playDirection = AnimationOrTween.Direction.Reverse;
		playTween.Play(true);
		// The object is deactivated right after the reverse tween starts.
		gameObject.SetActive(false);
	}
	
	
	public void onQuitGame()
	{
		Application.Quit();
	}
}
