/*
 * Shows a full-screen event poster before a bout. It picks a random background sprite and a poster
 * prefab, spawns that prefab under a panel and stretches it to fill. The prefab's
 * EventPosterLayout is then filled from the bout agreement. Posters are drawn from a shuffled bag,
 * so every prefab appears once before any repeats. The Next button passes the stored agreement on
 * to the fight. Hide destroys the spawned poster and clears the agreement, so SetAgreement must be
 * called again on each visit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class EventPosterScreen : ScreenBaseComponent 
{
    public List<GameObject> m_Posters = new List<GameObject>();
    public List<Sprite> m_Backgrounds = new List<Sprite>();
    public GameObject m_PanelForParent;
    public Image m_PosterBG;

    /// <summary>
    /// Kept so ProgressToNextScreen can hand it to TakeFightImpl after the poster is shown.
    /// </summary>
    private BoutAgreement m_BoutAgreement;
    private GameObject m_Poster;
    /// <summary>
    /// Position of the next draw in m_RandomIndex. When it equals the poster count, the next call
    /// reshuffles.
    /// </summary>
    private int m_Index;
    /// <summary>
    /// Shuffled list of poster indices. It is built lazily on the first draw and kept across
    /// visits.
    /// </summary>
    private int[] m_RandomIndex;

    public override bool SubMenu
    {
        get { return true; }
    }

    public override bool ShowDefaultScreenHeader
    {
        get
        {
            return false; // dont show the header
        }
    }

    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);
        Canvas c = GetComponent<Canvas>();
        if( c != null )
        {
            c.enabled = true;
        }
    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);
        Canvas c = GetComponent<Canvas>();
        if (c != null)
        {
            c.enabled = false;
        }

        m_BoutAgreement = null;
        Destroy(m_Poster);
    }

    void ProgressToNextScreen()
    {
        ScreenFlowManager.Instance.TakeFightImpl(m_BoutAgreement);
    }

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetRHSButtonFull("Next", ProgressToNextScreen, ColourPaletteType.POSITIVE_BUTTON);
    }

    /// <summary>
    /// A single poster short-circuits to 0 without building the bag. Callers must ensure the list
    /// is not empty, as SetAgreement does.
    /// </summary>
    int GetRandomPoster()
    {
        int count = m_Posters.Count;

        if(count == 1)
        {
            return 0;
        }

        if(m_RandomIndex == null || m_RandomIndex.Length == 0)
        {
            m_RandomIndex = new int[count];

            for (int i = 0; i < count; ++i)
            {
                m_RandomIndex[i] = i;
            }

            // Setting the index to count forces a shuffle on this first draw.
            m_Index = count;
        }

        if (m_Index == count)
        {
            //shuffle all entries
            int n = m_RandomIndex.Length;     
            while (n > 1) 
            {  
                n--;  
                // Random.Range with ints excludes its upper bound, so k runs from 0 to n
                // inclusive. This is a Fisher–Yates shuffle. With 3 posters the first pass swaps
                // slot 2 with a slot in 0..2, then slot 1 with a slot in 0..1.
                int k = Random.Range(0, n + 1);  
                int temp = m_RandomIndex[k];  
                m_RandomIndex[k] = m_RandomIndex[n];
                m_RandomIndex[n] = temp;
            }

            m_Index = 0;
        }

        int value = m_RandomIndex[m_Index];
        m_Index++;
 
        return value;
    }

    public void SetAgreement(BoutAgreement boutAgreement)
    {
        m_BoutAgreement = boutAgreement;
        SetRandomBackground();

        if (m_Posters.Count > 0)
        {
            GameObject poster = m_Posters[GetRandomPoster()];
            // Each call spawns a new instance. Hide destroys the one held in m_Poster.
            m_Poster = poster.Spawn(m_PanelForParent.transform);

            if (m_Poster != null)
            {
                RectTransform rect = m_Poster.GetComponent<RectTransform>();
                if (rect != null)
                {
                    // Zero min and one max anchors with zero sizeDelta stretch the poster to
                    // exactly fill the parent panel.
                    rect.anchorMin = Vector2.zero;
                    rect.anchorMax = Vector2.one;
                    rect.sizeDelta = Vector2.zero;
                }

                EventPosterLayout layout = m_Poster.GetComponent<EventPosterLayout>();
                if (layout != null)
                {
                    layout.Setup(m_BoutAgreement);
                }
            }
        }
    }

    void SetRandomBackground()
    {
        if (m_PosterBG != null && m_Backgrounds.Count > 0)
        {
            m_PosterBG.sprite = m_Backgrounds[Random.Range(0, m_Backgrounds.Count)];
        }
    }
}
