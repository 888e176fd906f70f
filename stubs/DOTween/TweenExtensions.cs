// Stands in for DOTween's TweenExtensions: controlling a running tween.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        // Stops the tween; with complete, it first jumps to its end value and calls OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.m_Killed)
            {
                return;
            }
            if (complete)
            {
                t.DoComplete();
            }
            t.DoKill();
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && t.m_Complete;
        }
    }
}
