/*
 * Trail point that drifts by RandomVec per second after the base update.
 */
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public class SmokeTrailPoint : PCTrailPoint
	{
		public Vector3 RandomVec;
		public override void Update(float deltaTime)
		{
			base.Update(deltaTime);
			this.Position += RandomVec * deltaTime;
		}
	
	}
}
