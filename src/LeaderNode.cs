/*
 * One leaderboard row. setItem sizes the row to the scroll view width and links its drag to that
 * view. updateItem then fills the labels, picks the rank display and colours the local player's
 * name cyan.
 */
using UnityEngine;

public class LeaderNode : MonoBehaviour {

	public UISprite[] crowns;
	public UILabel label_rank;
	public UILabel label_rank2;
	public UILabel label_name;
	public UILabel label_score;

	public void setItem(string _username, string rank, string score, int widgetLength, UIScrollView scrollview)
	{
		GetComponent<UIWidget>().width = widgetLength;

		GetComponent<UIDragScrollView> ().scrollView = scrollview;

		updateItem (_username, rank, score);
	}

	public void updateItem(string _username, string rank, string score)
	{
		int rankID = int.Parse (rank);

		//update rank
		crowns [0].gameObject.SetActive (false);
		crowns [1].gameObject.SetActive (false);
		crowns [2].gameObject.SetActive (false);
		label_rank.gameObject.SetActive (false);
		label_rank2.transform.parent.gameObject.SetActive (false);

		// Ranks 1 to 3 show crown rankID-1. Ranks 4 to 9 show label_rank. Rank 10 and above shows
		// label_rank2's parent, so rank 12 uses the second label.
		if (rankID <= 3) {
			crowns [rankID - 1].gameObject.SetActive (true);
		} else {
			if (rankID >= 10) {
				label_rank.gameObject.SetActive (false);
				label_rank2.transform.parent.gameObject.SetActive (true);
			} else {
				label_rank.gameObject.SetActive (true);
				label_rank2.transform.parent.gameObject.SetActive (false);

			}
		}

		label_rank.text = rank;
		label_rank2.text = rank;
		label_name.text = _username;
		label_score.text = score;

		if (_username.Equals (UserInfo.username)) {
			label_name.color = Color.cyan;
		} else {
			label_name.color = Color.white;
		}
	}
	
}
