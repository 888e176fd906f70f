/*
 * Switches its own GameObject on or off as a scrollbar. AdjustSizes activates it only when
 * SetCanShow last allowed it and the content rect's sizeDelta along the slider's axis exceeds the
 * scroll rect's.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderVisibilityControl : MonoBehaviour 
{
    public RectTransform m_ScrollRect;
    public RectTransform m_ContentRect;

    public bool m_VerticalSlider = true;

    public bool m_CanShow = true;

    public void SetCanShow(bool b)
    {
        m_CanShow = b;
    }

    public void AdjustSizes()
    {
        if (m_ScrollRect != null && m_ContentRect != null)
        {
            bool needsScroll = m_CanShow;

            if (m_ContentRect != null)
            {
                // Equal sizes count as fitting, so content 300 in a view of 300 hides the bar.
                if ((m_VerticalSlider && m_ContentRect.sizeDelta.y <= m_ScrollRect.sizeDelta.y) ||
                    !m_VerticalSlider && m_ContentRect.sizeDelta.x <= m_ScrollRect.sizeDelta.x)
                {
                    needsScroll = false;
                }
            }

            gameObject.SetActive(needsScroll);
        }
    }
}
