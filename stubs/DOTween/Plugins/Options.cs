// Stand-in for DOTween (DG.Tweening.Plugins.Options): the per-type settings of a tween.
namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions
    {
    }

    public struct FloatOptions
    {
        public bool snapping;
    }

    public struct VectorOptions
    {
        public bool snapping;
    }

    public struct QuaternionOptions
    {
        public RotateMode rotateMode;
    }

    public struct ColorOptions
    {
    }

    public struct StringOptions
    {
        public bool richTextEnabled;
    }
}
