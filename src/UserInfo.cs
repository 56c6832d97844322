using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The account this device plays as. It is read from the save the first time the class is used,
/// so TitleScreenManager.Start already sees the saved name, or "" when there is none (a new guest
/// is made then). A guest is "GUEST_nnnnn" with password "guestpass" and userid -1.
/// </summary>
public static class UserInfo
{
	public static string username = "";
	public static string password = "";
	/// <summary>The server's id of a registered account; -1 for a guest or no account.</summary>
	public static int userid = -1;

	static UserInfo()
	{
		List<string> saved = SaveDataManager.getUserNamePass();
		if (saved != null)
		{
			username = saved[0];
			password = saved[1];
		}
		userid = SaveDataManager.getUserID();
	}

	public static bool isGuest()
	{
		return userid == -1 || username.StartsWith("GUEST_");
	}
}
