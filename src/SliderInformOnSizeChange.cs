/*
 * Defers a size check: a RectTransform dimension change only sets a flag, and the next Update
 * clears it and asks the listening SliderVisibilityControl to AdjustSizes.
 */
using UnityEngine;

public class SliderInformOnSizeChange : MonoBehaviour
{
    public SliderVisibilityControl m_ListeningSlider;

    private bool m_CheckNextUpdate = false;

    void OnRectTransformDimensionsChange()
    {
        m_CheckNextUpdate = true;
    }

    void Update()
    {

        if (m_CheckNextUpdate)
        {
            m_CheckNextUpdate = false;

            if(m_ListeningSlider != null)
            {
                m_ListeningSlider.AdjustSizes();
            }
        }

    }
}
