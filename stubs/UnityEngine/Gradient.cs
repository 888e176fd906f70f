// Stands in for UnityEngine.Gradient: colour and alpha keys blended linearly (default: plain white).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            // Returns the stored array itself, so editing its elements changes the gradient;
            // Unity's getter returns a copy, where such edits have no effect.
            get { return m_ColorKeys; }
            set { m_ColorKeys = value; }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return m_AlphaKeys; }
            set { m_AlphaKeys = value; }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = colorKeys;
            m_AlphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (m_ColorKeys.Length > 0)
            {
                c = m_ColorKeys[m_ColorKeys.Length - 1].color;
                if (time <= m_ColorKeys[0].time)
                {
                    c = m_ColorKeys[0].color;
                }
                else
                {
                    for (int i = 1; i < m_ColorKeys.Length; ++i)
                    {
                        if (time <= m_ColorKeys[i].time)
                        {
                            GradientColorKey a = m_ColorKeys[i - 1];
                            GradientColorKey b = m_ColorKeys[i];
                            c = Color.Lerp(a.color, b.color, b.time > a.time ? (time - a.time) / (b.time - a.time) : 1f);
                            break;
                        }
                    }
                }
            }
            float alpha = 1f;
            if (m_AlphaKeys.Length > 0)
            {
                alpha = m_AlphaKeys[m_AlphaKeys.Length - 1].alpha;
                if (time <= m_AlphaKeys[0].time)
                {
                    alpha = m_AlphaKeys[0].alpha;
                }
                else
                {
                    for (int i = 1; i < m_AlphaKeys.Length; ++i)
                    {
                        if (time <= m_AlphaKeys[i].time)
                        {
                            GradientAlphaKey a = m_AlphaKeys[i - 1];
                            GradientAlphaKey b = m_AlphaKeys[i];
                            alpha = Mathf.Lerp(a.alpha, b.alpha, b.time > a.time ? (time - a.time) / (b.time - a.time) : 1f);
                            break;
                        }
                    }
                }
            }
            c.a = alpha;
            return c;
        }
    }
}
