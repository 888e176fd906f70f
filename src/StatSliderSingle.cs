/*
 * Shows a titled stat with one slider, setting its value and foreground palette. The colour is
 * applied only when the slider is assigned, and the title is set either way.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StatSliderSingle : MonoBehaviour
{
    public Slider m_Slider;
    public PalleteSwapComponent m_SliderForegroundPaletteComp;

    public TextMeshProUGUI m_Title;

    public void Setup(string title, int value, ColourPaletteType paletteColour = ColourPaletteType.SLIDER_FOREGROUND_POSITIVE)
    {
        if (m_Slider != null)
        {
            m_Slider.value = value;

            if (m_SliderForegroundPaletteComp != null)
            {
                m_SliderForegroundPaletteComp.SetPaletteType(paletteColour);
            }        
        }

        LocUtils.SetTranslatedStringOnUI(m_Title, title, false);
    }
}
