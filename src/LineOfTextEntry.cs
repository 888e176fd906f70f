/*
 * Displays one line of text by passing the string straight to the localization helper.
 */
using UnityEngine;
using TMPro;

public class LineOfTextEntry : MonoBehaviour
{
    public TextMeshProUGUI m_Text = null;

    public void SetText(string text)
    {
        I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Text, text);
    }
}
