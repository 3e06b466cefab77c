// Stand-in for NGUI 3's AnimationOrTween namespace: the play direction of animation and tween players.
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Forward = 1,
    }
}
