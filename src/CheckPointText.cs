/*
 * Shows a checkpoint banner using one UIPlayTween. Either onEnter overload sets text, staggers
 * delays, plays forward and sounds; onExit plays in reverse, and onFinish calls onExit only after
 * a forward play.
 */
using UnityEngine;

public class CheckPointText : MonoBehaviour {
	
	
	public UILabel labelBonus;
	public UILabel labelMain;
	
	public UIPlayTween playTween;
	public TweenAlpha	 alphaLabel;
	public TweenAlpha	 alphaBG;
	public TweenWidth  widthBG;
	
	public AudioSource sound;

	
	public void onEnter(float _time){
		if(labelBonus!=null){
			// Cast binds before division, so minutes and seconds come from whole seconds and
			// hundredths from the fraction: 75.43 gives "+1:15:43".
			int m1 = (int)_time/60;
			int s1 = (int)_time%60;
			int ms1 = (int)((_time-(int)_time)*100);
			string ms1Str = ms1<10 ? "0"+ms1 : ""+ms1;
			string m1Str = m1 + "";
			string s1Str = s1<10 ? "0"+s1 : s1+"";
			string str = "+" + m1Str+":"+s1Str+":"+ms1Str;
			// Under a minute the minutes field is dropped, so 12.5 shows "+12:50".
			if(m1==0)
				str = "+"+s1Str+":"+ms1Str+"";
				
			labelBonus.text = str;
		}
		alphaBG.delay = 0;
		widthBG.delay = 0;
		alphaLabel.delay = 0.2f;
		
		playTween.playDirection = AnimationOrTween.Direction.Forward;
		playTween.Play(true);
		sound.Play();
	}
	
	public void onEnter(string text){
        Debug.Log("onEnter");
		labelMain.text = text;
		alphaBG.delay = 0;
		widthBG.delay = 0;
		alphaLabel.delay = 0.2f;
		
		playTween.playDirection = AnimationOrTween.Direction.Forward;
		playTween.Play(true);
		sound.Play();
	}
	
	public void onExit(){
        Debug.Log("onexit");        
		// The label fades first and the background follows 0.4 s later.
		alphaBG.delay = 0.4f;
		widthBG.delay = 0.4f;
		alphaLabel.delay = 0;
		
		playTween.playDirection = AnimationOrTween.Direction.Reverse;
		playTween.Play(true);
	}
	
	public void onFinish(){
		bool isForward = playTween.playDirection== AnimationOrTween.Direction.Forward;
		if(isForward)
			onExit();
	}
}
