using UnityEngine;

public class ScreenShooter : MonoBehaviour
{

    public static int imageNum = 0;
    private float deltaTime;

    void Start()
    {
        Debug.Log(Application.persistentDataPath);
    }

	void FixedUpdate()
    {
        deltaTime += Time.deltaTime;
        if (deltaTime >= 0.5f)
        {
            deltaTime = 0;
            imageNum++;
            Application.CaptureScreenshot(Application.persistentDataPath + "/Screenshot" + imageNum + ".png");  
        }	
	}
}
