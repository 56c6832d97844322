/*
 * Holds static tag lists used to classify targets, plus static fields recording the name and tag
 * of the last target.
 */
using UnityEngine;
public class RocketLauncher:MonoBehaviour
{
	public static string[] tagPolice=new string[] { "police"};
	public static string[] tagHeli=new string[] { "Enemy"};
	public static string[] tagCar=new string[] { "car"};
	public static string[] tagPlayer=new string[] { "Player"};
	string[] TargetTag=new string[] { "Enemy", "car", "police", "Player" };
	
	public static string _lastTargetName=string.Empty;
	public static string _lastTargetTag=string.Empty;
	
}
