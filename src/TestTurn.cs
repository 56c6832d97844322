/*
 * Test lane switching on the x axis. A and D start eased moves of 3 units. The eased curve sets x
 * each frame, and its slope sets a yaw of up to about 10 degrees. Lanes are limited by endX checks
 * at −6 and 6. Pressing again in the same direction mid-turn extends the target by 3 and re-finds
 * the curve position. Pressing the opposite way instead backs up toward currentX, the lane the
 * turn started from.
 */
using UnityEngine;

public class TestTurn : MonoBehaviour {

	void Start()
	{
		currentX = transform.position.x;
		startX = currentX;
		tempX = currentX;
	}

	float t;
	bool isTurning;

	AnimationCurve currentCurve;
	float currentX;
	float tempX;

	float startX;
	float endX;
	int dir;
	
	float maxT = 1;

	bool isBackingUp;

	float totalTimeCount = 1f;
	int countDirection = 1;

	void Update()
	{
		if( Input.GetKeyDown(KeyCode.A))
		{
			turnLeft();
		}
		if( Input.GetKeyDown(KeyCode.D))
		{
			turnRight();
		}

		executeTurn();
	}

	float turnTime = 0;

	public void executeTurn()
	{
		if(!isTurning)
			return;

		// turnTime is |endX − startX| × 0.333, so a 3-unit move takes about one second.
		t += Time.deltaTime/turnTime;
		if( t >= 1)
		{
			t = 1;
			isTurning = false;
		}

		float x = easeInOutQuad(startX, endX , t);

		float rot = getSlopeEaseInOutQuad( startX,endX , t);

		// Moves currentX along by one lane once the car has got more than 3 units away from it.
		if( Mathf.Abs( currentX - transform.position.x ) > 3 )
		{
			currentX = currentX+ 3*dir;
		}

		// Writes y and z as 0, so the object is kept on the x axis.
		transform.position = new Vector3( x,0,0);
		transform.rotation = Quaternion.Euler(new Vector3(0, rot*(10f/3f),0));

		// When a turn finishes, the target becomes the new base lane.
		if(!isTurning)
		{
			currentX = endX;
			tempX = endX;
		}
	}

	/// <summary>
	/// Quadratic ease-in-out over value from 0 to 1. Example: from 0 to 3 at value 0.25, the value
	/// doubles to 0.5 and the result is 3 × 0.5 × 0.25 = 0.375. It also logs the slope on each
	/// call.
	/// </summary>
	public static float easeInOutQuad( float start, float end, float value ) {
		value /= .5f;
		end -= start;
		
		float rot = 0f;

		if (value < 1){
			rot = (end)*value;
			Debug.Log(rot + string.Empty);
			return end *.5f*value*value + start;
		}
		
		value--;
		rot = ((-value*end + end));
		Debug.Log( rot + string.Empty );
		return -end *.5f*( value*(value-2) - 1) + start;
	}
	
	/// <summary>
	/// Returns the slope of the ease. It rises linearly to the full change at value 0.5 and falls
	/// back to 0 at 1; a 3-unit change peaks at 3, which is a 10-degree yaw.
	/// </summary>
	public static float getSlopeEaseInOutQuad( float start, float end, float value ) {
		value /= .5f;
		end -= start;
		
		float rot = 0f;
		
		if (value < 1){
			return rot = (end)*value;
		}
		
		value--;
		return rot = ((-value*end + end));		
	}

	public void turnLeft()
	{
		if( isTurning )
		{
			if( isBackingUp )
			{
				isBackingUp = false;

				dir = -1;
				t = 0;
				endX = currentX - 3;
				startX = transform.position.x;

				turnTime = Mathf.Abs(endX - startX) * 0.333f;
			}
			else
			{
				if( dir == -1)
				{
					if(endX <= -6)
					{
						return;
					}

					endX -= 3;
					
					turnTime = Mathf.Abs(endX - startX) * 0.333f;

					t = findXOnAnimationCurve( transform.position.x );
				}
				else
				{
					isBackingUp = true;

					dir = -1;
					t = 0;
					endX = currentX;
					startX = transform.position.x;
					
					turnTime = Mathf.Abs(endX - startX) * 0.333f;
				}
			}
		}
		else
		{
			if(endX <= -6)
			{
				return;
			}

			dir = -1;
			
			t = 0;
			startX = currentX;
			endX = currentX - 3;
			isBackingUp = false;
			
			turnTime = Mathf.Abs(endX - startX) * 0.333f;
			
			isTurning = true;
		}
	}

	public void turnRight()
	{
		if( isTurning )
		{
			if( isBackingUp )
			{
				isBackingUp = false;
				
				dir = 1;
				t = 0;
				endX = currentX + 3;
				startX = transform.position.x;
				
				turnTime = Mathf.Abs(endX - startX) * 0.333f;
			}
			else
			{
				if( dir == 1)
				{

					if(endX >= 6)
					{
						return;
					}

					endX += 3;

					turnTime = Mathf.Abs(endX - startX) * 0.333f;

					t = findXOnAnimationCurve( transform.position.x );
				}
				else
				{
					isBackingUp = true;
					
					dir = 1;
					t = 0;
					endX = currentX;
					startX = transform.position.x;
					
					turnTime = Mathf.Abs(endX - startX) * 0.333f;
				}
			}
		}
		else
		{
			if(endX >= 6)
			{
				return;
			}

			isBackingUp = false;

			dir = 1;
			
			t = 0;
			startX = currentX;
			endX = currentX + 3;
			
			turnTime = Mathf.Abs(endX - startX) * 0.333f;
			
			isTurning = true;
		}
	}

	/// <summary>
	/// Bisects the curve parameter from 0 to 1 for the point where EaseCurves.easeInOutQuad reaches
	/// the given x. It flips the halving rule when the move goes left, and after ten halvings the
	/// interval is 1/1024 wide.
	/// </summary>
	float findXOnAnimationCurve(float y )
	{
		float x = 0;
		float xLeft = 1;
		float xRight = 0;
		float mx = ( xLeft + xRight ) * 0.5f ;
		bool increasing = startX < endX;
		x = EaseCurves.easeInOutQuad( startX,endX , mx);
		for( int i = 0; i < 10; i ++ ) 
		{
	        if( x < y ) 
			{
	            if( increasing )
					xRight = mx;
	            else 
					xLeft  = mx;
	        }
	        else
			{
	            if( increasing )
					xLeft  = mx;
	            else 
					xRight = mx;
	        }
	        mx = ( xLeft + xRight ) * 0.5f ;
			x = EaseCurves.easeInOutQuad( startX,endX , mx);
	    }
	    return mx;
	}
}
