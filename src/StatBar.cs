/*
 * Switches a stat row between a single and a double slider. Each Show method deactivates the other
 * variant, activates its own and forwards the title, values and colours to its Setup, and any
 * unset reference is skipped.
 */
using UnityEngine;

public class StatBar : MonoBehaviour
{
    public StatSliderSingle m_Single;
    public StatSliderDouble m_Double;

    public void ShowSingleBar(string title, int value, ColourPaletteType paletteColour = ColourPaletteType.SLIDER_FOREGROUND_POSITIVE)
    {
        // The !! relies on UnityEngine.Object's bool conversion, so a destroyed object counts as
        // absent, as it would in a null check.
        if (!!m_Double)
        {
            m_Double.gameObject.SetActive(false);
        }

        if (!!m_Single)
        {
            m_Single.gameObject.SetActive(true);
            m_Single.Setup(title, value, paletteColour);
        }
    }

    public void ShowDoubleBar(string title, int leftVal, int rightVal,
                              ColourPaletteType leftCol = ColourPaletteType.SLIDER_FOREGROUND_POSITIVE,
                              ColourPaletteType rightCol = ColourPaletteType.SLIDER_FOREGROUND_POSITIVE)
    {
        if (!!m_Single)
        {
            m_Single.gameObject.SetActive(false);
        }

        if (!!m_Double)
        {
            m_Double.gameObject.SetActive(true);
            m_Double.Setup(title, leftVal, rightVal, leftCol, rightCol);
        }
    }
}
