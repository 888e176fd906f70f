/*
 * Plays the named animator state whenever the object is enabled, and stops animator playback when
 * it is disabled.
 */
using UnityEngine;

public class ArrowEffect : MonoBehaviour
{
    public Animator m_Animator;
    public string m_AnimName = string.Empty;

    void OnEnable()
    {
        if (m_Animator != null && m_AnimName != string.Empty)
        {
            m_Animator.Play(m_AnimName);
        }
    }

    void OnDisable()
    {
        if (m_Animator != null)
        {
            m_Animator.StopPlayback();
        }
    }

}
