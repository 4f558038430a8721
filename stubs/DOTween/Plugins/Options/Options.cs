// Stand-in for DOTween's plugin option structs, which here only name a tween's value kind in its TweenerCore type.
namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }

    public struct FloatOptions { }

    public struct VectorOptions { }

    public struct ColorOptions { }
}
