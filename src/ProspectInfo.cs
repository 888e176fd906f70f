/*
 * Holds a prospect's dorm flag and month count, with public properties so XML serialization can
 * read and write both fields.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class ProspectInfo
{
    private bool m_IsDormProspect = false;
    private int m_Months;

    public ProspectInfo() {}

    public ProspectInfo( bool is_dorm_prospect ) 
    {
        m_IsDormProspect = is_dorm_prospect;
        // The integer overload of Random.Range excludes its upper bound, so this picks 3 to 6
        // months.
        m_Months = UnityEngine.Random.Range(3, 7);
    }

    public bool IsDormProspect
    {
        get { return m_IsDormProspect; }
        set { m_IsDormProspect = value; }
    }

    public int Month
    {
        get { return m_Months; }
        set { m_Months = value; }
    }
}
