/*
 * Shows a racer's name and fills a sprite with the ratio of current to maximum HP from the given
 * state.
 */
using UnityEngine;

public class NameTag : MonoBehaviour {

	public UISprite fillContent;
	public UILabel labelUsername;
	public UIWidget widget;

	string username;
	public bool flg_playerCar = false;
	public AI_CarState state;

	public void updateTag(AI_CarState state){
		fillContent.fillAmount = state.currentHP / state.maxHP;
	}

	public void setName(string mName){
		username = mName;
		labelUsername.text = username;
	}
}
