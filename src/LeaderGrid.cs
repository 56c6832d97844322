/*
 * Shows four boards, point, daily point, car wreck and distance, in a top-100 view and a my-rank
 * view, and caches each list in a BoardContainer. A tag handler sets currentTag and calls prepare.
 * prepare shows a cached list or starts GetRank, which fetches, parses and caches rows, then fills
 * the grid if the view still matches. loadGrid reuses LeaderNode rows and records the offset
 * scrollToPlayer springs from.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaderGrid : MonoBehaviour {

	/// <summary>
	/// Sent to the server as querytype. BoardContainer treats any value other than QUERYTOP100 as
	/// my-rank.
	/// </summary>
	private const int QUERYTOP100 = 1;
	private const int QUERYMYRANK = 2;
	public LeaderboardTags tags;
	public GameObject[] toggleBtnTexts;
	public UIButton[] tagButtons;
	public UILabel[] tagLabels;

	/// <summary>
	/// The list on show. scrollToPlayer and onMyRankingBtn read it.
	/// </summary>
	private List<LeaderBoardEntries> currentEntries;


	//container board
	public class LeaderBoardEntries
	{
		public string username;
		public string score;
		public string rank;
		public LeaderBoardEntries(string _username, string _score, string _rank)
		{
			username = _username;
			score = _score;
			rank = _rank;
		}
	}

	//require DB type (Daily, All, MyWreck and MyDistance)
	//required type (Top 100, My ranking)

	public class BoardContainer
	{
		//alltime, daily, carwreck, distance
		private List<LeaderBoardEntries> career_myrank;
		private List<LeaderBoardEntries> career_top;
		private List<LeaderBoardEntries> daily_myrank;
		private List<LeaderBoardEntries> daily_top;
		private List<LeaderBoardEntries> wreck_myrank;
		private List<LeaderBoardEntries> wreck_top;
		private List<LeaderBoardEntries> distance_myrank;
		private List<LeaderBoardEntries> distance_top;

		public BoardContainer()
		{

		}

		/// <summary>
		/// Returns null when the tag is outside 0 to 3 or the board was never fetched. prepare
		/// takes null to mean a fetch is needed.
		/// </summary>
		public List<LeaderBoardEntries> getBoard(int tag, int type)
		{
			if (type == QUERYTOP100) 
			{
				switch(tag)
				{
				case 0:
					return career_top;
				case 1:
					return daily_top;
				case 2:
					return wreck_top;
				case 3:
					return distance_top;
				}
			}
			else
			{
				switch(tag)
				{
				case 0:
					return career_myrank;
				case 1:
					return daily_myrank;
				case 2:
					return wreck_myrank;
				case 3:
					return distance_myrank;
				}
			}
			return null;
		}

		public void setBoard(int tag, int type, List<LeaderBoardEntries> board)
		{
			if (type == QUERYTOP100) 
			{
				switch(tag)
				{
				case 0:
					career_top = board;
					break;
				case 1:
					daily_top = board;
					break;
				case 2:
					wreck_top = board;
					break;
				case 3:
					distance_top = board;
					break;
				}
			}
			else
			{
				switch(tag)
				{
				case 0:
					career_myrank = board;
					break;
				case 1:
					daily_myrank = board;
					break;
				case 2:
					wreck_myrank = board;
					break;
				case 3:
					distance_myrank = board;
					break;
				}
			}
			
		}
	}



	//container logic
	public int currentTag = -1;
	/// <summary>
	/// Static, so the top or my-rank choice is shared by instances and survives closing the panel.
	/// </summary>
	public static int queryType = QUERYTOP100;
	//0 alltime
	//1 daily
	//2 carwreck
	//3 distance

	private string [] queryText = {"point", "dailypoint", "carwreck", "meter"};

	public GameObject Container;
	public UIGrid grid;
	public UIScrollView scrollview;
	public UIScrollBar bar;

	bool isLoadingLeaderboard;

	int scrollviewWidth = 900;
	List<LeaderNode> listNode;

	BoardContainer boardContainer;

	void Awake(){
		if (boardContainer == null) {
			boardContainer = new BoardContainer ();
		}
	}


	public void onEnterLeaderboard()
	{
		if (boardContainer == null) {
			boardContainer = new BoardContainer ();
		}
		// Only the first opening selects the career board. Later openings keep the last tag and
		// its rows.
		if (currentTag == -1) {
			onOnlineCareerTag ();
		}
	}

	public void onCarwreckTag(){
		if (currentTag != LeaderboardTags.idCarwreck) {
			currentTag = LeaderboardTags.idCarwreck;
			prepare ();
		}
	}
	
	public void onDistanceTag(){
		if (currentTag != LeaderboardTags.idDisance) {
			currentTag = LeaderboardTags.idDisance;
			prepare ();
		}
	}	

	public void onOnlineDailyTag(){
		if (currentTag != LeaderboardTags.idPvpDaily) {
			currentTag = LeaderboardTags.idPvpDaily;
			prepare ();
		}
	}
	
	public void onOnlineCareerTag(){
		if (currentTag != LeaderboardTags.idPvpAlltime) {
			currentTag = LeaderboardTags.idPvpAlltime;
			prepare ();
		}
	}

	/// <summary>
	/// The tag number indexes both queryText and the cached boards, so tag 2 fetches "carwreck". A
	/// cache miss requests ranks 1 to 100, and the grid fills when GetRank finishes.
	/// </summary>
	void prepare(){
		currentEntries = boardContainer.getBoard (currentTag, queryType);
		if (currentEntries == null) {
			StartCoroutine (GetRank (queryText [currentTag], queryType, 1, 100, null));
		} else {
			loadGrid(currentEntries);
		}
		//change tag
		tags.changeTag (currentTag);
	
		if (queryType == QUERYTOP100) {
			toggleBtnTexts[0].SetActive(false);
			toggleBtnTexts[1].SetActive(true);
		} else {
			toggleBtnTexts[0].SetActive(true);
			toggleBtnTexts[1].SetActive(false);
		}
	}

	/// <summary>
	/// Turning my-rank on first looks for the player's name in the list already shown. If it is
	/// found, with the last match winning, the view only scrolls there. It fetches nothing and
	/// keeps the rows on screen.
	/// </summary>
	public void onMyRankingBtn()
	{
		queryType = (queryType == QUERYTOP100) ? QUERYMYRANK : QUERYTOP100;
		if (queryType == QUERYTOP100) {
			toggleBtnTexts[0].SetActive(false);
			toggleBtnTexts[1].SetActive(true);
			prepare(); //replace boards with top
		} else {
			toggleBtnTexts[0].SetActive(true);
			toggleBtnTexts[1].SetActive(false);

			int targetCursor = -1;
			for(int i = 0; currentEntries != null && i < currentEntries.Count; i++)
			{
				if (currentEntries[i].username.Equals(UserInfo.username))
				{
					targetCursor = i ;
				}
			}

			if (targetCursor == -1) {
				prepare ();
			} else {
				Debug.Log ("already on the list");
				//focus scrollview to cursor position
				scrollToPlayer(targetCursor);
			}
		}
	}

	/// <summary>
	/// Example: with cellHeight 50, 100 rows and a 400-high view, lowerLimit is 4600. Row 5 sits at
	/// 250, which is at most 400, so the view springs to the start. Row 40 sits at 2000, so percent
	/// is 2000/4600 and targetY is initOffsetY minus 2000.
	/// </summary>
	void scrollToPlayer(int cursorPos)
	{
		float scrollviewHeight = scrollview.GetComponent<UIPanel>().height;
		float contentHeight = grid.cellHeight * currentEntries.Count;

		float upperLimit = scrollviewHeight;
		float lowerLimit = contentHeight - scrollviewHeight;

		float cursorScrollPos = cursorPos * grid.cellHeight;
		if (cursorScrollPos <= upperLimit) {
			float targetY = initOffsetY;
			Debug.Log ("spring to begin " +  targetY);
			SpringPanel.Begin(transform.parent.gameObject, new Vector3 (0,-targetY), 13f);
		} 
		else if (cursorScrollPos >= lowerLimit) {
			float targetY = initOffsetY - lowerLimit;

			Debug.Log ("spring to end " + targetY);
			
			SpringPanel.Begin(transform.parent.gameObject, new Vector3 (0,-targetY), 13f);
				
		} 
		else {
			float percent = cursorScrollPos / lowerLimit;
			float targetY = initOffsetY - lowerLimit * percent;
			
			
			Debug.Log ("spring to center " + targetY);

			SpringPanel.Begin(transform.parent.gameObject, new Vector3 (0,-targetY), 13f);
		}

	}

	/// <summary>
	/// Depends on addItemToGrid reusing pooled rows by index. It repositions the grid and resets
	/// the scroll view before reading the start offset.
	/// </summary>
	void loadGrid(List<LeaderBoardEntries> entries){

		if (listNode == null) {
			listNode = new List<LeaderNode>();
		}

		scrollviewWidth = (int)scrollview.GetComponent<UIPanel> ().width;


		for(int i = 0; i < entries.Count ; i++ )
		{
			addItemToGrid(entries[i], i);
		}
		// Extra pooled rows are hidden, not destroyed. For example, 100 nodes and a 20-entry board
		// leave 80 hidden.
		for (int i = entries.Count; i < listNode.Count; i++) {
			listNode[i].gameObject.SetActive (false);
		}
		


		grid.repositionNow = true;
		scrollview.UpdatePosition ();
		scrollview.ResetPosition ();


		// The clip offset after the reset is the top of the list, and scrollToPlayer measures from
		// it.
		initOffsetY = scrollview.GetComponent<UIPanel> ().clipOffset.y;
		loadingWheel.SetActive (false);
		Debug.Log ("init offset" + initOffsetY);

	}
	float initOffsetY;
	
	/// <summary>
	/// Row id matches the list index. Past the end of the pool, a copy of Container is made, sized
	/// and appended. Its local scale is forced to one after parenting.
	/// </summary>
	void addItemToGrid(LeaderBoardEntries entry, int id){
		if (id < listNode.Count) {
			listNode[id].updateItem (entry.username, entry.rank, entry.score);
			listNode[id].gameObject.SetActive(true);
		} else {
			GameObject newPanel = GameObject.Instantiate (Container);
			newPanel.GetComponent<LeaderNode> ().setItem (entry.username, (entry.rank), entry.score, scrollviewWidth, scrollview);

			listNode.Add(newPanel.GetComponent<LeaderNode>());

			grid.AddChild (newPanel.transform );
			newPanel.transform.localScale = Vector3.one;
		}
	}

	public GameObject loadingWheel;
	/// <summary>
	/// Hides the current rows and shows the loading wheel until the reply arrives. The hash is the
	/// MD5 of the escaped username, the escaped password and Queries.getSecretKey().
	/// </summary>
	IEnumerator GetRank(string column, int qType, int minRank, int range, UILabel outPut)
	{

		if (listNode != null) {
			foreach(LeaderNode n in listNode){
				n.gameObject.SetActive(false);
			}
		}

		grid.repositionNow = true;
		loadingWheel.SetActive (true);
		string escapedUsername = WWW.EscapeURL(UserInfo.username);
		string escapedPassword = WWW.EscapeURL(UserInfo.password);
		
		string hash = MD5.Md5Sum(escapedUsername + escapedPassword + Queries.getSecretKey());

		
		string post_url = Queries.QAddress
			+ "username=" + escapedUsername
					+ "&hash=" + hash
						+ "&column=" + column
							+ "&id=" + UserInfo.userid
								+ "&querytype=" + qType
									+ "&rankmin=" + minRank
										+ "&range=" + range;
		
		WWW hs_post = new WWW(post_url, Queries.passwordForm(UserInfo.password));
		yield return hs_post;

		List<LeaderBoardEntries> entries = new List<LeaderBoardEntries> ();
		
		// Rows are separated by "..." and read as rank,score,username. A row is dropped if it does
		// not split into exactly three fields or its rank is not an integer. For example,
		// "1,500,bob...x,1,amy" gives one entry.
		string[] content = hs_post.text.Split (new string [] {"..."}, System.StringSplitOptions.RemoveEmptyEntries);

		for (int i = 0; i < content.Length; i++ ) {
			string [] nodeDetail = content[i].Split(',');
			if (nodeDetail.Length == 3)
			{
				System.Int32 currentRank;
				if (System.Int32.TryParse(nodeDetail[0], out currentRank))
				{
					entries.Add(new LeaderBoardEntries(nodeDetail[2], nodeDetail[1], nodeDetail[0]));
				}
			}
		}

		// Kept under the board this request was for (the player may have switched since), and only when it arrived.
		int tag = System.Array.IndexOf (queryText, column);
		if (string.IsNullOrEmpty (hs_post.error)) {
			boardContainer.setBoard (tag, qType, entries);
		}
		// After an error the parsed list is still shown here but not cached, so the next prepare
		// fetches it again.
		if (tag == currentTag && qType == queryType) {
			currentEntries = entries;
			loadGrid (currentEntries);
		}
		Debug.Log (entries.Count);
		
		
	}


}
