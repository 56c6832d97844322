/*
 * On the No button or Escape, hides this prompt and asks the parent object to become visible
 * again.
 */
using UnityEngine;

public class ConfirmPrompt : MonoBehaviour {
	
	public void onNoBtnClick(){
		gameObject.SetActive(false);
		transform.parent.gameObject.SendMessage("setVisible",true);
    }
    private void Update() {

        if (Input.GetKeyDown(KeyCode.Escape)) {
            gameObject.SetActive(false);
            transform.parent.gameObject.SendMessage("setVisible", true);
        }
    }
}
