/*
 * Holds one fighter's accumulated badge progress; UpdateProgress adds a delta and reports whether
 * the running total has reached the 0.1 award threshold.
 */
using UnityEngine;

[System.Serializable]
public class BadgeTracking
{
    const float PROGRESS_TO_AWARD_BADGE = 0.1f;

    uint m_FighterID;
    float m_Progress;
    
    public BadgeTracking() { }

    public BadgeTracking(uint fighter_id, float progress) 
    { 
        m_FighterID = fighter_id;
        m_Progress = progress;
    }

    public bool UpdateProgress(float delta)
    {
        m_Progress += delta;
        // Keeps returning true on later calls until Progress is set back below 0.1.
        return m_Progress >= PROGRESS_TO_AWARD_BADGE;
    }

    public uint FighterID { get { return m_FighterID; } set { m_FighterID = value; } }
    public float Progress { get { return m_Progress; } set { m_Progress = value; } }
}
