/*
 * Links a league entry to a fighter by ID, optionally caching the Fighter object; building from a
 * Fighter sets both, building from an ID leaves the object null, and a null Fighter leaves ID 0.
 */
using UnityEngine;

[System.Serializable]
public class LeagueFighter
{
    public LeagueFighter()
    {
    }

    public LeagueFighter(Fighter fighter)
    {
        if (fighter != null)
        {
            m_Fighter = fighter;
            m_FighterID = fighter.ID;
        }
    }

    public LeagueFighter(uint fighter_id)
    {
        m_Fighter = null;
        m_FighterID = fighter_id;
    }

    public uint FighterID
    {
        get { return m_FighterID; }
        set { m_FighterID = value; }
    }

    public Fighter Fighter
    {
        get { return m_Fighter; }
        set { m_Fighter = value; }
    }

    private uint m_FighterID = 0u;
    private Fighter m_Fighter = null;
}
