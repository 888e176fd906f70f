/*
 * Shows up to three injury overlays on a fighter's image layers, each in a different face region
 * drawn at random. The sprite asset is loaded from Resources on the first AddRandomInjury and
 * unloaded in Reset, which also clears the layers. Slots fill in order, so m_Count is both the
 * number of injuries and the index of the next free layer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VisualInjury : MonoBehaviour
{
    private const int NUM_INJURIES = 3;

    private const string VISUAL_INJURY_FILE = "VisualInjuryScriptableObject";

    public Image[] m_Layers = new Image[NUM_INJURIES];

    private VisualInjuryScriptableObject m_VisualInjuriesScriptableObject;

    /// <summary>
    /// MAX marks an empty slot.
    /// </summary>
    private EVisualInjuryRegion[] m_InjuryRegion = new EVisualInjuryRegion[NUM_INJURIES];

    private int m_Count;

    public VisualInjury()
    {
        for (var i = 0; i < NUM_INJURIES; i++)
        {
            m_InjuryRegion[i] = EVisualInjuryRegion.MAX;
        }
    }

    public void Reset()
    {
        for (var i = 0; i < NUM_INJURIES; i++)
        {
            if (m_Layers[i] != null)
            {
                m_Layers[i].sprite = null;
                m_Layers[i].color = Color.clear;
            }

            m_InjuryRegion[i] = EVisualInjuryRegion.MAX;
        }

        m_Count = 0;

        if (m_VisualInjuriesScriptableObject != null)
        {
            Resources.UnloadAsset(m_VisualInjuriesScriptableObject);
            m_VisualInjuriesScriptableObject = null;
        }
    }

    public bool CanAddAnotherInjury()
    {
        return m_Count < NUM_INJURIES;
    }

    public void AddRandomInjury(EGender gender)
    {
        if (CanAddAnotherInjury())
        {
            var region = this.GetUnusedInjuryRegion();

            if (m_VisualInjuriesScriptableObject == null)
            {
                m_VisualInjuriesScriptableObject = Resources.Load(VISUAL_INJURY_FILE) as VisualInjuryScriptableObject;
            }

            if (m_VisualInjuriesScriptableObject != null)
            {
                // A region with no sprites for the gender gives a null sprite, yet the layer still
                // turns white and the slot is used; if the asset failed to load, nothing changes.
                m_Layers[m_Count].sprite = m_VisualInjuriesScriptableObject.GetRandomVisulInjury(region, gender);
                m_Layers[m_Count].color = Color.white;

                m_InjuryRegion[m_Count] = region;

                m_Count += 1;
            }
        }
    }

    private EVisualInjuryRegion GetUnusedInjuryRegion()
    {
        // Range(int, int) excludes its maximum, so 6 yields CHIN to NOSE and never MAX. The retry
        // loop ends because at most two of the six regions are taken when it runs; with two taken,
        // each draw succeeds 4 times in 6.
        const int MaxRegion = 6;
        var region = (EVisualInjuryRegion)UnityEngine.Random.Range(0, MaxRegion);
        while (this.IsUsingRegion(region)) {
            region = (EVisualInjuryRegion)UnityEngine.Random.Range(0, MaxRegion);
        }

        return region;
    }

    private bool IsUsingRegion(EVisualInjuryRegion region)
    {
        // Only filled slots are compared.
        for (var i = 0; i < m_Count; i++)
        {
            if (m_InjuryRegion[i] == region)
            {
                return true;
            }
        }

        return false;
    }
}
