// Stand-in for the trails package's PCTrailPoint: one point of a trail, with its position and the time it has been alive.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    public class PCTrailPoint
    {
        public Vector3 Position { get; set; }
        public float TimeActive { get; private set; }

        public virtual void Update(float deltaTime) { TimeActive += deltaTime; }
    }
}
