// Stands in for DG.Tweening.Tween and Tweener: a value moved from its start to an end over frames (EngineLoop.Step drives DOTween.Tick).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;
        public object target;

        internal TweenCallback m_OnComplete;
        internal Ease m_Ease = Ease.OutQuad;
        internal float m_Duration;
        internal float m_Elapsed;
        internal bool m_Started;
        internal bool m_Complete;
        internal bool m_Killed;

        internal abstract void Startup();
        internal abstract void Apply(float easedPosition, float rawPosition);

        internal void Update(float deltaTime)
        {
            if (m_Killed || m_Complete)
            {
                return;
            }
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
            m_Elapsed += deltaTime * timeScale;
            bool done = m_Duration <= 0f || m_Elapsed >= m_Duration;
            float raw = done ? 1f : Mathf.Clamp01(m_Elapsed / m_Duration);
            Apply(EaseCurves.Evaluate(m_Ease, raw), raw);
            if (done)
            {
                m_Complete = true;
                Callback(m_OnComplete);
                DoKill();
            }
        }

        internal static void Callback(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal void DoKill()
        {
            if (m_Killed)
            {
                return;
            }
            m_Killed = true;
        }

        // Sends the tween to its end value and calls OnComplete.
        internal void DoComplete()
        {
            if (m_Killed || m_Complete)
            {
                return;
            }
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
            m_Elapsed = m_Duration;
            m_Complete = true;
            Apply(1f, 1f);
            Callback(m_OnComplete);
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        readonly Core.DOGetter<T> m_Getter;
        readonly Core.DOSetter<T> m_Setter;
        readonly T m_EndValue;
        readonly Func<T, T, float, T> m_Lerp;
        T m_StartValue;

        internal TweenerCore(Core.DOGetter<T> getter, Core.DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            m_Getter = getter;
            m_Setter = setter;
            m_EndValue = endValue;
            m_Duration = duration;
            m_Lerp = lerp;
        }

        internal override void Startup()
        {
            m_StartValue = m_Getter();
        }

        internal override void Apply(float easedPosition, float rawPosition)
        {
            m_Setter(rawPosition >= 1f ? m_EndValue : m_Lerp(m_StartValue, m_EndValue, easedPosition));
        }
    }

    // Shakes a transform's local position around where it started and puts it back at the end.
    internal sealed class PunchTweener : Tweener
    {
        readonly Transform m_Transform;
        readonly Vector3 m_Punch;
        readonly int m_Vibrato;
        readonly float m_Elasticity;
        readonly bool m_Snapping;
        Vector3 m_Start;

        internal PunchTweener(Transform transform, Vector3 punch, float duration, int vibrato, float elasticity, bool snapping)
        {
            m_Transform = transform;
            m_Punch = punch;
            m_Duration = duration;
            m_Vibrato = Math.Max(1, vibrato);
            m_Elasticity = Mathf.Clamp01(elasticity);
            m_Snapping = snapping;
            m_Ease = Ease.OutQuad;
            target = transform;
        }

        internal override void Startup()
        {
            m_Start = m_Transform.localPosition;
        }

        internal override void Apply(float easedPosition, float rawPosition)
        {
            // A destroyed transform is only skipped and the tween runs on to its end, whereas
            // DOTween's safe mode kills a tween whose target is gone.
            if (!m_Transform)
            {
                return;
            }
            if (rawPosition >= 1f)
            {
                m_Transform.localPosition = m_Start;
                return;
            }
            // Here vibrato counts half-waves over the whole tween, so vibrato 4 swings forward,
            // back, forward, back whatever the duration; DOTween's punch makes more swings for
            // longer durations.
            float wave = (float)Math.Sin(rawPosition * m_Vibrato * Math.PI);
            float decay = 1f - rawPosition;
            float swing = wave >= 0f ? 1f : m_Elasticity;
            Vector3 p = m_Start + m_Punch * (wave * decay * swing);
            if (m_Snapping)
            {
                p = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
            }
            m_Transform.localPosition = p;
        }
    }
}
