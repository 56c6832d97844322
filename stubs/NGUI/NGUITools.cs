// Stand-in for NGUI's NGUITools: the helper functions the game calls.
public static class NGUITools
{
    /// <summary>A random integer from min to max, both included.</summary>
    public static int RandomRange(int min, int max)
    {
        if (min >= max) return min;
        return UnityEngine.Random.Range(min, max + 1);
    }
}
