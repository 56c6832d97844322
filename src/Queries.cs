using UnityEngine;
using System.Collections;

/// <summary>
/// Server endpoints and request helpers shared as static members.
/// </summary>
public class Queries  {
	
	// querytype codes of leaderboardQ.php: 0 = the player's rank and record in one column.
	public enum QueryType { getRankPerRecord = 0 }

	private const string secretKey = "YOUR_SECRET_KEY"; // Edit this value and make sure it's the same as the one stored on the server

	
	public static string ES2PHPADDRESS = "http://game-server.example//rushhour/ES2.php";
	
	public static string QAddress = "http://game-server.example/rushhour/leaderboardQ.php?";
	
	public static string PAddress = "http://game-server.example/rushhour/leaderboard.php?";
	
	public static string loginAddress = "http://game-server.example/rushhour/login.php?";
	
	public static string RegisterAddress = "http://game-server.example/rushhour/register.php?";

	public static string ReleaseAddress = "http://game-server.example/rushhour/gamereleased.php";
	
	public static string UpdateAddress = "http://game-server.example/rushhour/gameupdate.php";

    public static string playerstoreMarketLink = "market://details?id=com.example.rushhourassault";

    public static string getSecretKey() {
        return secretKey;
    }

    // The password goes in the request's form body, where no URL log or cache keeps it.
    public static WWWForm passwordForm(string password) {
        WWWForm form = new WWWForm();
        form.AddField("password", password);
        return form;
    }

	public static IEnumerator GetRank(string column, int qType, int minRank, int range,UILabel outPut,System.Collections.Generic.List<LeaderGrid.LeaderBoardEntries> entriesPointer){
		string escapedUsername = WWW.EscapeURL(UserInfo.username);
		
		string escapedPassword = WWW.EscapeURL(UserInfo.password);
		
		// MD5 of the escaped username, escaped password and shared key, in that order. The server
		// has to build the same string to match.
		string hash = MD5.Md5Sum(escapedUsername + escapedPassword + secretKey);
		
		// Parameter names must match what the leaderboard script reads.
		string post_url = QAddress + "username=" + escapedUsername +  "&hash=" + hash + "&column=" + column + "&id=" + UserInfo.userid + "&querytype=" + qType + "&rankmin=" + minRank + "&range=" + range;

		// The logged URL leaves out the hash.
		Debug.Log(QAddress + "username=" + escapedUsername + "&column=" + column + "&id=" + UserInfo.userid + "&querytype=" + qType + "&rankmin=" + minRank + "&range=" + range);

		// post the URL to the site and create a download object to get the result
		WWW hs_post = new WWW(post_url, Queries.passwordForm(UserInfo.password));
		yield return hs_post; // Wait until the download is done

		//step 1. read responding data
		System.Collections.Generic.List<LeaderGrid.LeaderBoardEntries> entries = new System.Collections.Generic.List<LeaderGrid.LeaderBoardEntries>();

		
		// Rows are separated by "...", and empty rows are dropped.
		string[] content = hs_post.text.Split(new string[]{"..."}, System.StringSplitOptions.RemoveEmptyEntries);

		for (int i = 0; i<content.Length;i++){
			
			// Rows without exactly three comma fields are skipped. The fields go to
			// LeaderBoardEntries in reverse order.
			string[] nodeDetail = content[i].Split(new char[]{','});
			if (nodeDetail.Length==3)
				entries.Add(new LeaderGrid.LeaderBoardEntries(nodeDetail[2],nodeDetail[1],nodeDetail[0]));


		}
		
		// Appends to the caller's list without clearing it first.
		entriesPointer.AddRange(entries);
	}


}
