/*
 * Defines the face regions for injury overlays and an asset that keeps, per gender, collections of
 * sprites grouped by region, with lookups that pick a random sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum EVisualInjuryRegion
{
    CHIN,
    EYE_L,
    EYE_R,
    LIP_L,
    LIP_R,
    NOSE,
    /// <summary>
    /// Not a region: VisualInjury uses it to mark an empty slot and never draws it.
    /// </summary>
    MAX
}

[Serializable]
public class VisualInjuryCollection
{
    public EVisualInjuryRegion m_Region;

    public List<Sprite> m_Sprites = new List<Sprite>();

    public Sprite GetRandom()
    {
        if (m_Sprites.Count > 0)
        {
            return m_Sprites[UnityEngine.Random.Range(0, m_Sprites.Count)];
        }

        return null;
    }
}

[Serializable]
public class VisualInjuryScriptableObject : ScriptableObject {

    public List<VisualInjuryCollection> m_MaleVisualInjuries = new List<VisualInjuryCollection>();

    public List<VisualInjuryCollection> m_FemaleVisualInjuries = new List<VisualInjuryCollection>();
 
    /// <summary>
    /// Ignores region: picks a random collection, then a random sprite from it. Null for any other
    /// gender, an empty list, or an empty chosen collection.
    /// </summary>
    public Sprite GetRandomVisualInjury(EGender gender)
    {
        if ((gender == EGender.Male) && (m_MaleVisualInjuries.Count > 0))
        {
            return m_MaleVisualInjuries[UnityEngine.Random.Range(0, m_MaleVisualInjuries.Count)].GetRandom();
        }
        else if ((gender == EGender.Female) && (m_FemaleVisualInjuries.Count > 0))
        {
            return m_FemaleVisualInjuries[UnityEngine.Random.Range(0, m_FemaleVisualInjuries.Count)].GetRandom();
        }

        return null;
    }

    public Sprite GetRandomVisulInjury(EVisualInjuryRegion injury_region, EGender gender)
    {
        // Any gender but Male reads the female list here. The first collection with the region
        // wins; null when none matches.
        if (gender == EGender.Male)
        {
            for (var i = 0; i < m_MaleVisualInjuries.Count; i++)
            {
                if (m_MaleVisualInjuries[i].m_Region == injury_region)
                {
                    return m_MaleVisualInjuries[i].GetRandom();
                }
            }
        }
        else
        {
            for (var i = 0; i < m_FemaleVisualInjuries.Count; i++)
            {
                if (m_FemaleVisualInjuries[i].m_Region == injury_region)
                {
                    return m_FemaleVisualInjuries[i].GetRandom();
                }
            }
        }
        return null;
    }
}
