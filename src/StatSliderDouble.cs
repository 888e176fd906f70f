/*
 * Shows one titled stat with two sliders: Setup writes each value straight into its slider, sets
 * that slider's foreground palette, then sets the title text.
 */
using System;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SliderHolder
{
    public Slider m_Slider;
    public PalleteSwapComponent m_SliderForegroundPaletteComp;
}

public class StatSliderDouble : MonoBehaviour
{
    public TextMeshProUGUI m_Title;

    public SliderHolder m_Left;
    public SliderHolder m_Right;

    public void Setup(string title, int leftVal, int rightVal,
                      ColourPaletteType leftCol = ColourPaletteType.SLIDER_FOREGROUND_POSITIVE,
                      ColourPaletteType rightCol = ColourPaletteType.SLIDER_FOREGROUND_POSITIVE)
    {
        
        SetupSlider(m_Left, leftVal, leftCol);
        SetupSlider(m_Right, rightVal, rightCol);

        LocUtils.SetTranslatedStringOnUI(m_Title, title, false);
    }

    /// <summary>
    /// A missing holder or slider skips that side entirely, colour included. Values are assigned as
    /// given, and Unity's Slider clamps them to its own min and max.
    /// </summary>
    void SetupSlider(SliderHolder holder, int val, ColourPaletteType colour)
    {
        if (holder != null && holder.m_Slider != null)
        {
            holder.m_Slider.value = val;

            if (holder.m_SliderForegroundPaletteComp != null)
            {
                holder.m_SliderForegroundPaletteComp.SetPaletteType(colour);
            }

        }
    }
}
