// Stands in for the DOTween delegates (TweenCallback; DOGetter/DOSetter in DG.Tweening.Core).
namespace DG.Tweening
{
    public delegate void TweenCallback();
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
