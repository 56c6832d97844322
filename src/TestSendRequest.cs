/*
 * Sends test registration and login requests as coroutines. Each hashes the name, the password and
 * secretKey with MD5.Md5Sum, puts the name and hash in the escaped URL query, and posts the
 * password through Queries.passwordForm.
 */
using UnityEngine;
using System.Collections;

public class TestSendRequest : MonoBehaviour {

	string secretKey = "YOUR_SECRET_KEY"; // Edit this value and make sure it's the same as the one stored on the server
	
	public void SendRegistrationRequest() 
	{
	    StartCoroutine(PostRegister("testplayer","YOUR_PASSWORD","testplayer@mail.example"));
	}

	public void SendLoginRequest()
	{
		StartCoroutine(PostLogin("testplayer","YOUR_PASSWORD"));
	}

	IEnumerator PostRegister( string name, string pass, string email)
	{
		string hash = MD5.Md5Sum( name+pass+secretKey );
		string post_url = "http://localhost/rushhour/index.php?username="+ WWW.EscapeURL(name)+"&email="+ WWW.EscapeURL(email)+"&hash="+ hash;
		
		WWW hs_post = new WWW(post_url, Queries.passwordForm(pass));
		// Yielding the WWW object suspends the coroutine until the request completes.
		yield return hs_post;
		if(hs_post.error != null)
		{
		    print("Error occured while trying to register account " + hs_post.error);
		}
		// Registration counts as successful only when the reply body is exactly "register
		// success".
		if( hs_post.text.Equals( "register success"))
		{
			Debug.Log( "successfully registered" );
		}
		else
		{
			Debug.Log( "failed to register account" );
		}
		
	}

	IEnumerator PostLogin( string name, string pass)
	{
		string hash = MD5.Md5Sum( name+pass+secretKey  );
		string post_url = "http://localhost/rushhour/login.php?username="+ WWW.EscapeURL(name)+"&hash="+ hash;
		
		WWW hs_post = new WWW(post_url, Queries.passwordForm(pass));
		yield return hs_post;
		// Login reads the reply body as "true" or "false" when there is no error. Any other body
		// is logged as it is.
		if(hs_post.error != null)
		{
		    print("Error occured while trying to login to account " + hs_post.error);
		}
		else if( hs_post.text.Equals( "true"))
		{
			Debug.Log( "successfully login" );
		}
		else if( hs_post.text.Equals( "false"))
		{
			Debug.Log( "failed to login" );
		}
		else
		{
			Debug.Log(hs_post.text);
		}
		
	}
}
