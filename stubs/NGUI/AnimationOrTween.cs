// Stand-in for NGUI's AnimationOrTween namespace: the play direction of tweens.
namespace AnimationOrTween
{
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}
