/*
 * Connects the game to the Kongregate web page through browser JavaScript. Start asks the page to
 * initialise the API, and the page then calls OnKongregateAPILoaded, which sets the static
 * isKongregate flag and stores the user fields.
 */
using UnityEngine;

public class KongregateHelper : MonoBehaviour {




	
	public static bool isKongregate = false;

	int userId;
	string username;
	string gameAuthToken;

	void Start()
	{
		initKongregate();
	}

	public void initKongregate()
	{
		Application.ExternalEval(
			"if(typeof(kongregateUnitySupport) != 'undefined'){" +
			" kongregateUnitySupport.initAPI('Kongregate', 'OnKongregateAPILoaded');" +
			"};"
		);
	}
	
	// called by javascript, which passes the userInfo param
	public void OnKongregateAPILoaded(string userInfoString) {
		Debug.Log ("kongregate loaded");
		isKongregate = true;
		// Expects "id|name|token" with a numeric id. Fewer than three parts, or an id that is not
		// a number, throws here.
		string[] userInfoArray = userInfoString.Split('|');
		userId = int.Parse(userInfoArray[0]);
		username = userInfoArray[1];
		gameAuthToken = userInfoArray[2];
	}
	
	public void launchPurchase()
	{
		Application.ExternalCall("kongregate.mtx.purchaseItems", new object[] {"Score",1000});
	}





	
	
}
