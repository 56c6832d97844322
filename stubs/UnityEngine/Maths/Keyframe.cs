// Stand-in for UnityEngine's Keyframe (engine maths).
namespace UnityEngine
{
    public struct Keyframe
    {
        float m_InTangent, m_OutTangent;
        // Tangent-mode bits; CurveExtended.KeyframeUtil reads and writes this field by reflection.
        int m_TangentMode;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_InTangent = inTangent; m_OutTangent = outTangent;
            m_TangentMode = 0;
        }

        public float inTangent { get => m_InTangent; set => m_InTangent = value; }
        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
    }
}
