// Stand-in for DOTween's enums and delegates: Ease (the curves the game uses), LoopType,
// RotateMode, TweenCallback and the getter / setter delegates of DOTween.To.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Linear,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InQuart,
        OutQuart,
        InOutExpo,
        OutElastic,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        // Shortest way to the target angles.
        Fast,
        // Adds the given angles around the world axes.
        WorldAxisAdd,
        // Adds the given angles around the object's own axes.
        LocalAxisAdd
    }
}
