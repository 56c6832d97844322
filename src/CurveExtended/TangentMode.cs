namespace CurveExtended
{
    /// <summary>
    /// A key's tangent mode as KeyframeUtil packs it into two bits of Keyframe.m_TangentMode (left at bit 1, right at bit 3).
    /// </summary>
    public enum TangentMode
    {
        Editable = 0,
        Smooth = 1,
        Linear = 2,
        Stepped = 3
    }
}
