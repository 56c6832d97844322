/*
 * Splits the screen width into three equal columns at start and keeps the position where a swipe
 * began.
 */
using UnityEngine;

public class AndroidInput2 : MonoBehaviour {
	
	private float touchDelta;
	
	private Vector2 initSwipPos;

	private bool hasInputed;

	private Vector2 finalSwipPos;

	private float sensitivity;

	public GUIText guiText;

	private float btn_line_0 = 0;
	private float btn_line_1 = 0;

	private bool isType1 = false;

	// Use this for initialization
	void Start () {
		// On a 900-pixel-wide screen the column boundaries fall at 300 and 600.
		btn_line_0 = Screen.width / 3f;
		btn_line_1 = btn_line_0 * 2;
	}

	private void setInitTouchPos(Vector2 pos) {
		initSwipPos = pos;


	}
}
