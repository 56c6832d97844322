/*
 * Saves a numbered screenshot to the persistent data folder every half second, and logs that
 * folder's path once at start.
 */
using UnityEngine;

public class ScreenShooter : MonoBehaviour
{

    /// <summary>
    /// Static, so every instance shares one count; the first capture is saved as Screenshot1.png.
    /// </summary>
    public static int imageNum = 0;
    private float timeSinceShot;

    void Start()
    {
        Debug.Log(Application.persistentDataPath);
    }

	void FixedUpdate()
    {
        timeSinceShot += Time.deltaTime;
        if (timeSinceShot >= 0.5f)
        {
            timeSinceShot = 0;
            imageNum++;
            Application.CaptureScreenshot(Application.persistentDataPath + "/Screenshot" + imageNum + ".png");  
        }	
	}
}
