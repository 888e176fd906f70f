// Stands in for DG.Tweening.DOTween: creates tweens and keeps the running ones (advanced by EngineLoop.Step; cleared by EngineLoop.Reset).
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> g_Tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new TweenerCore<int>(getter, setter, endValue, duration, (a, b, t) => (int)System.Math.Round(a + (b - a) * t)));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new TweenerCore<Vector2>(getter, setter, endValue, duration, Vector2.LerpUnclamped));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            g_Tweens.Add(tween);
            return tween;
        }

        // Kills the tweens whose target is targetOrId; with complete, they first jump to their end (OnComplete is called).
        public static int Kill(object targetOrId, bool complete = false)
        {
            int killed = 0;
            foreach (Tween t in g_Tweens.ToArray())
            {
                // Only target is compared, unlike DOTween, whose Kill also matches a tween's id;
                // this stub keeps no ids.
                if (!t.m_Killed && Equals(t.target, targetOrId))
                {
                    if (complete)
                    {
                        t.DoComplete();
                    }
                    t.DoKill();
                    killed++;
                }
            }
            g_Tweens.RemoveAll(t => t.m_Killed);
            return killed;
        }

        internal static void Tick(float deltaTime)
        {
            foreach (Tween t in g_Tweens.ToArray())
            {
                t.Update(deltaTime);
            }
            g_Tweens.RemoveAll(t => t.m_Killed);
        }

        internal static void Clear()
        {
            g_Tweens.Clear();
        }
    }
}
