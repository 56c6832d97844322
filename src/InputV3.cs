/*
 * Turns keyboard presses and touches into steering of the player car and into use of the nitro,
 * repair, weapon and tech buttons. Update polls each mapped key for a key-down and hands it to
 * onKeyboardPress, which dispatches on the key's slot in KeyMapper.MappedKeys. A touch that begins
 * is raycast through UICamera and matched against the hit boxes and button objects. The static
 * isTouchLeft and isTouchRight flags are set by that raycast and cleared when the touch ends, and
 * the static isPressingLeft and isPressingRight combine them with held keys.
 */
using UnityEngine;

public class InputV3 : MonoBehaviour {

	/// <summary>
	/// A negative x means no touch is tracked. The Ended branch in Update runs only when x &gt;= 0
	/// and sets x back to -1, so a second Ended for the same touch is ignored.
	/// </summary>
	public Vector2 touchOrigin = -Vector2.one;
	float checkTime = .3f;
	private const string left = "left";
	private const string right = "right";
	public Camera cam;

	public AI_CarTurn playerTurn;
	public static bool isTouchRight = false;
	public static bool isTouchLeft = false;
	
	private UICamera uicam;
	private bool pressed = false;
	private KeyCode lastKeyPress;
	
	public static bool isLeftBtnPressed = false;
	public static bool isRightBtnPressed = false;
    private bool isButtonDown;
    public Nitrogen_scr nitro;
    public TechButton tech1;
    public TechButton tech2;
    public TechButton tech3;
    public TechButton repair;
    public ChargeWeapon chargeWeapon;
    public GameObject hitBoxleft;
    public GameObject hitBoxright;

	void Awake()
	{
		// Every key lookup in this class indexes MappedKeys, so defaults are installed here when
		// nothing is mapped yet; an existing mapping is left as it is.
		if (KeyMapper.MappedKeys == null) KeyMapper.setupDefaultKeys();
	}

	public void onLeftSensorPressed()
	{
		if (playerTurn != null)
		{
			playerTurn.turnLeft(true);
		}
	}
	public void onRightSensorPressed()
	{
		if (playerTurn != null)
		{
			playerTurn.turnRight(true);
		}
	}
	
	public static bool isPressingLeft()
	{
		return Input.GetKey(KeyMapper.MappedKeys[0]) || isTouchLeft;
	}
	
	public static bool isPressingRight()
	{
		return Input.GetKey(KeyMapper.MappedKeys[1]) || isTouchRight;
	}

	void Update()
	{
			foreach (KeyCode key in KeyMapper.MappedKeys)
				if (Input.GetKeyDown(key)) onKeyboardPress(key);
			if (Input.touchCount > 0)
			{
				// Only the first touch is read; any further fingers are ignored for both steering
				// and buttons.
				Touch theTouch = Input.touches[0];
				if (theTouch.phase == TouchPhase.Began)
				{
					touchOrigin = theTouch.position;
					raycastForTouch(touchOrigin);
				}
				else if (theTouch.phase == TouchPhase.Ended && touchOrigin.x >= 0)
				{
					// Clears touch steering, so isPressingLeft and isPressingRight fall back to
					// the keys alone.
					isTouchRight = false;
					isTouchLeft = false;
					touchOrigin.x = -1;

					Vector2 touchEnd = theTouch.position;
					float x = touchEnd.x - touchOrigin.x;
					float y = touchEnd.y - touchOrigin.y;
				}
			}
	}
	
	public void raycastForTouch(Vector2 touchPos)
	{
		Vector3 screenPos = new Vector3(touchPos.x,touchPos.y,0);
		if(UICamera.Raycast(screenPos, out UICamera.lastHit))
		{
			if(UICamera.hoveredObject == hitBoxleft)
			{
				// Steering through the hit boxes stops once the race is finished; the button
				// branches below have no such check.
				if (playerTurn != null && !RaceInfo.flg_raceFinished)
				{
					isTouchLeft = true;
					playerTurn.turnLeft(true);
				}
			}
			
			else if (UICamera.hoveredObject == hitBoxright)
			{
				if (playerTurn != null && !RaceInfo.flg_raceFinished)
				{					
					isTouchRight = true;
					playerTurn.turnRight(true);
				}
			}
            else if (UICamera.hoveredObject == tech1.gameObject)
            {
                tech1.onBtnClick();
            }
            else if (UICamera.hoveredObject == tech2.gameObject)
            {
                tech2.onBtnClick();
            }
            else if (UICamera.hoveredObject == tech3.gameObject)
            {
                tech3.onBtnClick();
            }
            else if (UICamera.hoveredObject == repair.gameObject)
            {
                repair.onBtnClick();
            }
            else if (UICamera.hoveredObject == nitro.gameObject)
            {
                nitro.onNitroButton();
            }
            else if (UICamera.hoveredObject == chargeWeapon.gameObject)
            {
                chargeWeapon.deployWeapon();
            }
		}
	}
	
	public void onKeyboardPress(KeyCode key)
	{
		if(PlayerCar.instance != null)
		{
			if (playerTurn == null) playerTurn = PlayerCar.instance.GetComponent<AI_CarTurn>();
			
            // Slot meaning: 0 is left, 1 right, 2 weapon, 3 nitro, 4 repair, and 5 to 7 the tech
            // buttons. If one key sits in two slots, the earlier branch wins, so slot 3 is tested
            // before slot 2.
            if (KeyMapper.MappedKeys[0] == key && !RaceInfo.flg_raceFinished)
            {
                playerTurn.turnLeft(true);
            }
            else if (KeyMapper.MappedKeys[1] == key && !RaceInfo.flg_raceFinished)
            {
                playerTurn.turnRight(true);
            }
            else if (KeyMapper.MappedKeys[3] == key)
            {
                 nitro.onNitroButton();
            }
            else if (KeyMapper.MappedKeys[4] == key)
            {
                 repair.onBtnClick();
            }
            else if (KeyMapper.MappedKeys[2] == key)
            {
                chargeWeapon.deployWeapon();
            }
            else if (KeyMapper.MappedKeys[5] == key)
            {
                tech1.onBtnClick();
            }
            else if (KeyMapper.MappedKeys[6] == key)
            {
                tech2.onBtnClick();
            }
            else if (KeyMapper.MappedKeys[7] == key)
            {
                tech3.onBtnClick();
            }

		}
	}
}
