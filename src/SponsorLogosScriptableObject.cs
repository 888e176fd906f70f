/*
 * Asset holding an editable list of sponsor logo sprites; GetLogo returns null for any index
 * outside the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SponsorLogosScriptableObject : ScriptableObject
{
    public List<Sprite> m_Logos = new List<Sprite>();

    public Sprite GetLogo( int index )
    {
        if ( index >= 0 && index < m_Logos.Count )
            return m_Logos[index];

        return null;
    }
}
