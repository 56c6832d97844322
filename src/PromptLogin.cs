/*
 * Passes the typed name, password and e-mail from the input fields to the login menu, which does
 * the actual login or registration.
 */
using UnityEngine;

public class PromptLogin : MonoBehaviour {
	public LoginMenu loginMenu;
	public UIInput inputName;
	public UIInput inputPass;
	public UIInput inputEmail;

	public void onLoginBtn(){
		Debug.Log("send out "+inputName.value);
		loginMenu.onLoginBtn(inputName.value,inputPass.value);
	}
	//register happens on Login Menu
	public void onRegisterBtn(){
		loginMenu.onRegisterBtn(inputName.value,inputPass.value,inputEmail.value);
	}
}
