// Stand-in for UnityEngine's AnimationCurve (engine maths).
namespace UnityEngine
{
    // No key is ever added here, so Evaluate reads 0, as for a curve without keys.
    public class AnimationCurve
    {
        public float Evaluate(float time) { return 0f; }
    }
}
