/*
 * Registers its UILabel in Start so other code can set its text statically. It ignores calls made
 * before Start has run.
 */
using UnityEngine;

public class TestGuiLabel : MonoBehaviour {

	public static TestGuiLabel instance;
	UILabel label;

	void Start () 
	{
		instance = this;
		label = GetComponent<UILabel>();
	}

	public static void setText( string text)
	{
		if( instance != null)
		{
			instance.label.text = text;
		}
	}
}
