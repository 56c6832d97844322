/*
 * Picks a damage value by passing a uniform random number through a curve and scaling the result
 * into the min-max range.
 */
using UnityEngine;

//damage distribution
public class ProbabilisticDamage : MonoBehaviour {
	
	//requirment
	//x range [0,1.0], y always >0

	public AnimationCurve distribution;

	public float maxDamage;
	public float minDamage;
	public float randomDamage{
		get{
			float t = Random.value;
            float v = distribution.Evaluate(t);
            // Example: min 10, max 30 and a curve value of 0.5 give 20. A curve value above 1
            // gives more than max.
            return minDamage + v * (maxDamage - minDamage);
        }
	}

}
