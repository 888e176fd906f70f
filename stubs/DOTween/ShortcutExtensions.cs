// Stands in for DOTween's ShortcutExtensions used by the game: DOKill on a component, DOPunchPosition on a transform.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return DOTween.Add(new PunchTweener(target, punch, duration, vibrato, elasticity, snapping));
        }
    }
}
