/*
 * One row in a mission list. setUp binds it to a MissionGrid.MissionNode and sets node.container
 * back to this row. Rewards under 500 show as diamonds, others as CP. playFillBarAnimation grows
 * the progress bar, updateNodeInfo recomputes progress from MissionGrid counters, and receiveCP
 * grants an unclaimed reward once and saves.
 */
using UnityEngine;

public class MissionContainer : MonoBehaviour {
	
	/// <summary>
	/// Bar width in pixels at 100% progress.
	/// </summary>
	public const float fillBarLength = 516.0f;
	
	public GameObject spriteDiamond;
	public UILabel label_descr;
	public UILabel label_reward;
	public UILabel label_receive;
	public UISprite fillBar;
	public MissionGrid.MissionNode node ;
	public UISprite btnReceive;
	
	private bool isAnimating = false;
	private float elapsed;
	private float endTime;
	private float destWidth;
	
	void FixedUpdate() {
		// The receive label always has the opposite alpha of the reward label, so the ping-pong
		// tween alternates the two.
		label_receive.alpha = 1- label_reward.alpha;
		//animate filling bar
		if (isAnimating) {
			elapsed+=Time.deltaTime;
			if (elapsed >=endTime){
				isAnimating = false;
			}
			// Lerps from the current width with t = elapsed, so the bar eases in and lands on
			// destWidth by one second. For example, percentDone 0.5 gives 258.
			fillBar.width = (int)Mathf.Lerp(fillBar.width,destWidth,elapsed);
		}
	}
	
	public void makeReceivable() {		
		label_reward.GetComponent<TweenAlpha> ().style = UITweener.Style.PingPong;
		label_reward.GetComponent<TweenAlpha> ().PlayForward();
	}
	
	public void playFillBarAnimation() {
		elapsed =0;
		fillBar.width = 0;
		// With no node, destWidth keeps its previous value.
		if (node != null)
			destWidth = node.percentDone * fillBarLength;
		endTime = 1;
		isAnimating = true;
	}
	
	public void resetFillBar() {
		fillBar.width =0;
	}
	
	
	public void setUp (MissionGrid.MissionNode _node) {
		label_descr.text = _node.descr;
		node = _node;
		// Example: reward 50 shows "50" with a diamond icon; reward 1000 shows "1000CP".
		if (_node.reward < 500) {
			label_reward.text = _node.reward+"";
			spriteDiamond.SetActive(true);
		}else { 
			label_reward.text = _node.reward+"CP";
		}
		_node.container = this;
		if (_node.isComplete) {
			if (!_node.isRewardTaken) {
				makeReceivable();
			}else {
				label_reward.text = "RECEIVED";
				btnReceive.gameObject.GetComponent<UIButton>().isEnabled=false;
				spriteDiamond.SetActive(false);
			}
		}
		
	}
	
	public void receiveCP () {				
		Debug.Log("received clicked");
		// The flag is set before granting, so a second click gives nothing.
		if (node.isComplete && !node.isRewardTaken) {
			node.isRewardTaken = true;
			label_reward.text = "RECEIVED";
			Debug.Log(node.descr +" taken = "+node.isRewardTaken);
			label_reward.GetComponent<TweenAlpha>().style =  UITweener.Style.Once;
			// Setting from and to both to 1 stops the blinking at full opacity.
			label_reward.GetComponent<TweenAlpha>().to=1;
			label_reward.GetComponent<TweenAlpha>().from=1;

			spriteDiamond.SetActive(false);
			btnReceive.gameObject.GetComponent<UIButton>().isEnabled=false;
			if (node.reward <500)
				CpDisplay.current.AddDiamondWithAnimation(node.reward);
			else 
				CpDisplay.current.AddCpWithAnimation(node.reward);
			// Claims are stored per node id in the daily or regular array, then written by
			// saveMissions.
			if (node.isDailyMission) {
				MissionGrid.hasDailyRewardTaken[node.Id]=true;
			}else {
				
				MissionGrid.hasRewardTaken[node.Id] = true;
				
			}
			SaveDataManager.saveMissions();
		}
	}
	
	public bool updateNodeInfo () {

		if (node.isDailyMission) {
			node.percentDone = MissionGrid.list_dailymissionVar[node.missionVarID] / node.maxPoint;
		}else {
			node.percentDone = MissionGrid.list_missionVar[node.missionVarID] / node.maxPoint;
		}
		// Progress is capped at 1, and that is the only place a node is marked complete.
		if (node.percentDone >= 1) {
			node.percentDone =1;
			node.isComplete = true;
		}
		// Returns true while a reward waits to be claimed.
		if (node.isComplete && !node.isRewardTaken) {
		    makeReceivable();
			return true;
		}
		return false;

	}
	
}
