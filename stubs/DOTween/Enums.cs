// Stand-in for DOTween's (Demigiant) DG.Tweening enums and delegates: Ease, LoopType, RotateMode, TweenCallback, DOGetter/DOSetter.
namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InExpo }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast }

    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
