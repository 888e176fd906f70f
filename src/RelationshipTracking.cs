/*
 * Tracks a relationship as a count of happy interactions and a count of total interactions, whose
 * ratio is the happiness, given either as a fraction or as a whole percentage for display.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class RelationshipTracking 
{
    //Should start with a realtionship value of 0.5
    private uint m_HappyInteractions = 5;
    private uint m_TotalInteractions = 10;

    public RelationshipTracking()
    {
        
    }

    public void RecordRelationshipInteraction( bool happy_interaction )
    {
        m_TotalInteractions++;
        
        if ( happy_interaction )
        {
            m_HappyInteractions++;
        }
    }


    public uint HappyInteractions
    {
        get { return m_HappyInteractions; }
        set { m_HappyInteractions = value; }
    }

    public uint TotalInteractions
    {
        get { return m_TotalInteractions; }
        set { m_TotalInteractions = value; }
    }

    public void SetHappinessPercentage( float percentage )
    {
        percentage = Mathf.Clamp( percentage, 0.0f, 1.0f );

        // The counts are rebuilt on a base of ten and the cast truncates, so 0.37 gives 3 happy of
        // 10, which reads back as 0.3.
        float temp_hi = 10.0f * percentage;

        m_TotalInteractions = 10;
        m_HappyInteractions = (uint)( temp_hi );
    }

    [XmlIgnore]
    public float Happiness
    {
        get 
        {
            // Guards the division; with no interactions the neutral value 0.5 is reported.
            if ( m_TotalInteractions == 0 )
                return 0.5f;

            return (float)m_HappyInteractions / (float)m_TotalInteractions; 
        }
    }

    [XmlIgnore]
    public int HappinessForUI
    {
        get
        {
            // Flooring means 5 happy of 11 (0.4545) shows as 45.
            return Mathf.FloorToInt( Happiness * 100.0f );
        }
    }

}
