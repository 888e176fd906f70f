/*
 * Renders head-to-head stat comparisons. StatComparisonSlider titles a row with the stat's enum
 * name and feeds two ComparisonSliders: one pits PF offence against opponent defence, the other PF
 * defence against opponent offence. Each slider shows both numbers, sets its value around a centre
 * of 50 in steps of 5 according to how far apart the numbers are, and colours the fill positive
 * when PF is level or ahead.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class ComparisonSlider
{
    public Slider m_Slider;
    public TextMeshProUGUI m_ValuePF;
    public TextMeshProUGUI m_ValueOpp;

    public PalleteSwapComponent m_PalleteFill;
    public PalleteSwapComponent m_PalletteBacking;

    public ColourPaletteType m_Positive = ColourPaletteType.SLIDER_FOREGROUND_POSITIVE;
    public ColourPaletteType m_Negative = ColourPaletteType.SLIDER_FOREGROUND_NEGATIVE;

    public void SetupSlider(int valuePF, int valueOpp)
    {
        LocUtils.SetTranslatedStringOnUI(m_ValuePF, valuePF.ToString());
        LocUtils.SetTranslatedStringOnUI(m_ValueOpp, valueOpp.ToString());

        if (m_Slider != null)
        {
            m_Slider.maxValue = 100;

            if(valuePF == valueOpp)
            {
                m_Slider.value = 50;
            }
            else
            {
                // Example: 30 against 18 gives diff 12, 12 / 5 = 2 with a remainder, so step 3 and
                // value 65; with PF behind it would be 35. A diff of 60 gives step 12, capped to
                // 9, so 95 or 5.
                int diff = Mathf.Abs(valuePF - valueOpp);

                int step = diff / 5;
                if(diff % 5 != 0)
                {
                    ++step;
                }

                step = Mathf.Min(step, 9); // only go up to 9, don't want to hit 100 or 0

                if(valuePF >= valueOpp)
                {
                    m_Slider.value = 50 + (step * 5);
                }
                else
                {
                    m_Slider.value = 50 - (step * 5);
                }
            }
        }

        // A tie counts as PF ahead, and the backing always gets whichever colour the fill did not.
        ColourPaletteType posCol = valuePF >= valueOpp ? m_Positive : m_Negative;
        ColourPaletteType negCol = posCol == m_Positive ? m_Negative : m_Positive;


        SetPalleteColour(m_PalleteFill, posCol);
        SetPalleteColour(m_PalletteBacking, negCol);
    }

    void SetPalleteColour(PalleteSwapComponent colComp, ColourPaletteType colour)
    {
        if (colComp != null)
        {
            colComp.SetPaletteType(colour);
        }
    }
}

public class StatComparisonSlider : MonoBehaviour
{
    public ComparisonSlider m_OffensePF;
    public ComparisonSlider m_OffenseOpp;
    public TextMeshProUGUI m_Title;

    public void SetValues(EFighterStats stat, int pfOffense, int pfDefense, int oppOffense, int oppDefense)
    {
        string title = System.Enum.GetName(typeof(EFighterStats), stat);
        LocUtils.SetTranslatedStringOnUI(m_Title, title, false);

        if (m_OffensePF != null)
        {
            m_OffensePF.SetupSlider(pfOffense, oppDefense);
        }

        if (m_OffenseOpp != null)
        {
            m_OffenseOpp.SetupSlider(pfDefense, oppOffense);
        }
    }
}
