// Stand-in for DOTween's enums and callback delegate: Ease, LoopType, RotateMode, TweenCallback.
namespace DG.Tweening
{
    /// <summary>Easing of a tween's progress (tweeners default to an out-quad ease, sequences to Linear).</summary>
    public enum Ease { Linear, InSine, OutSine, InQuad }

    /// <summary>How a loop starts again: Restart goes back to the start values.</summary>
    public enum LoopType { Restart }

    /// <summary>Rotation mode: FastBeyond360 interpolates the raw Euler angles.</summary>
    public enum RotateMode { FastBeyond360 }

    /// <summary>A callback without arguments, as OnComplete and AppendCallback take.</summary>
    public delegate void TweenCallback();
}
