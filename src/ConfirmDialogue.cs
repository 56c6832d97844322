/*
 * Shows a confirmation dialogue by zeroing the panel's alpha, or the widget's without a UIPanel,
 * activating it, playing its tween and showing Yes and No; onExit just deactivates it, and
 * isActive tracks which happened last.
 */
using UnityEngine;

public class ConfirmDialogue : MonoBehaviour {
	
	public GameObject btnYes;
	public GameObject btnNo;
	public GameObject btnCancel;
	
	public UILabel labelTitle;
	
	public UIPlayTween playTween;
	public bool isActive;
	
	public void onEnter(string title){
		isActive = true;
		if(GetComponent<UIPanel>()==null)
			GetComponent<UIWidget>().alpha=0;
		else
			GetComponent<UIPanel>().alpha=0;
		labelTitle.text = title;
		gameObject.SetActive(true);
		playTween.resetOnPlay=true;
		playTween.Play(true);
		changeButtonSet(1);
	}
	/// <summary>
	/// Keeps the current title and leaves resetOnPlay as it is.
	/// </summary>
	public void onEnterNoTitleChange(){
		isActive = true;
		if(GetComponent<UIPanel>()==null)
			GetComponent<UIWidget>().alpha=0;
		else
			GetComponent<UIPanel>().alpha=0;
		gameObject.SetActive(true);
		playTween.Play(true);
		changeButtonSet(1);
	}
	public void onExit(){
		isActive = false;
		gameObject.SetActive(false);
	}
	public void changeButtonSet(int set){
		// Without a Cancel button nothing changes; set 0 shows only Cancel, any other value shows
		// Yes and No.
		if(btnCancel==null)
			return;
		if(set==0){
			btnYes.SetActive(false);
			btnNo.SetActive(false);
			btnCancel.SetActive(true);
		}else{
			btnYes.SetActive(true);
			btnNo.SetActive(true);
			btnCancel.SetActive(false);
		}
	}
}
