/*
 * Formats a float into localised text: the number is truncated to an integer or shown with two
 * decimals, then optionally wrapped in the Percentage term and in a further format term.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System.Collections.Generic;

public class UpdateNumberFromSlider : MonoBehaviour 
{
    const string FLOAT_FORMAT_TO_USE = "F2";

    public TMPro.TextMeshProUGUI m_Text;
    public bool m_DisplayNumberAsFloat = false;
    public bool m_DisplayNumberAsPercent = true;
    public string m_DisplayFormat = string.Empty;

    public void UpdateNumber(float number)
    {
        if (m_Text != null)
        {
            // Casting truncates toward zero: 3.9 shows as 3 and -3.9 as -3.
            string numberStr = ((int)number).ToString();

            if (m_DisplayNumberAsFloat)
            {
                numberStr = number.ToString(FLOAT_FORMAT_TO_USE);
            }
            if (m_DisplayNumberAsPercent)
            {
                numberStr = LocUtils.GetTermTranslationWithParameters("Percentage", new List<string>() { numberStr });
            }

            // The format term receives the already percent-wrapped text as its parameter.
            if (m_DisplayFormat != string.Empty)
            {
                numberStr = LocUtils.GetTermTranslationWithParameters(m_DisplayFormat, new List<string>() { numberStr });
            }
            m_Text.text = numberStr;
        }
    }
}
