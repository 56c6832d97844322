/*
 * setUp stores a message and link and activates the object. showTrialOver passes both to the
 * tutorial manager's release popup, and GoToUrl opens the link only on Android.
 */
using UnityEngine;

public class TrialOver : MonoBehaviour {

    private string displayMessage = string.Empty;
    private string url = string.Empty;

    public void setUp(string msg, string mUrl)
    {
        this.gameObject.SetActive(true);
        displayMessage = msg;
        url = mUrl;

    }

    public void showTrialOver()
    {
        TutorialManager.instance.onReleasePopup(displayMessage,url);
    }

    public void GoToUrl()
    {
        if (PlatformInfo.currentPlatform == PlatformInfo.Platform.android)
        {
            Application.OpenURL(url);
        }
    }
}
