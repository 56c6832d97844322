/*
 * Turns the object 30 degrees about its local z axis every tenth of a second, a full turn about
 * every 1.2 seconds, in steps rather than smoothly.
 */
using UnityEngine;

public class SpinWheel : MonoBehaviour 
{
    float dTime = 0;
	void Update () 
    {
        dTime += Time.deltaTime;
        if (dTime >= 0.1f)
        {
            // Resetting to zero drops any time past 0.1, so steps can come slightly less often
            // than every tenth of a second.
            dTime = 0;
            transform.Rotate(new Vector3(0, 0, 30));
        }
	}
}
