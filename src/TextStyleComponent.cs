/*
 * Copies a style, chosen by type from a shared style asset, onto the TextMeshProUGUI text on the
 * same object, in edit mode as well as play mode. OnEnable snapshots the text's current settings
 * into m_Original and then applies the style; Start and SetTextStyle apply it again. RefreshStyle
 * looks up the style for m_Type and writes each group of settings only when its apply flag is on,
 * so unticked groups keep what the text already had.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Apply styles from TextStylesScriptableObject to a TMP text component.
/// </summary>
[ExecuteInEditMode]
public class TextStyleComponent : MonoBehaviour
{
    /// <summary>
    /// With no asset assigned, RefreshStyle changes nothing.
    /// </summary>
    public TextStylesScriptableObject m_Styles = null;
    public TextStyleType m_Type;
    private TextStyle m_Original;

    // Refresh options
    public bool m_ApplyAlignment = true;
    public bool m_ApplyFontSize = true;
    public bool m_ApplyWordWrapping = true;
    public bool m_ApplyColor = true;
    public bool m_ApplyFontStyle = true;

    void OnEnable()
    {
        // The snapshot comes first so it records the text's own settings, not the styled ones.
        StoreSettings();
        RefreshStyle();
    }

    /// <summary>
    /// Store original settings in case we need to revert
    /// </summary>
    void StoreSettings()
    {
        // Rebuilt on every enable; without a TextMeshProUGUI component it keeps only the
        // constructor's values.
        m_Original = new TextStyle(m_Type);

        TextMeshProUGUI textControl = GetComponent<TextMeshProUGUI>();
        if (textControl != null)
        {
            m_Original.m_Font = textControl.font;
            m_Original.m_Alignment = textControl.alignment;
            m_Original.m_AutoSizeParams = new AutoSizeParams(textControl);
            // Each flag is read by masking its bit, so a bold italic text sets both booleans.
            m_Original.m_Bold = (textControl.fontStyle & FontStyles.Bold) == FontStyles.Bold;
            m_Original.m_Italics = (textControl.fontStyle & FontStyles.Italic) == FontStyles.Italic;
            m_Original.m_Underline = (textControl.fontStyle & FontStyles.Underline) == FontStyles.Underline;
            m_Original.m_LowerCase = (textControl.fontStyle & FontStyles.LowerCase) == FontStyles.LowerCase;
            m_Original.m_UpperCase = (textControl.fontStyle & FontStyles.UpperCase) == FontStyles.UpperCase;
            m_Original.m_Color = textControl.color;
            m_Original.m_EnableAutoSize = textControl.enableAutoSizing;
            m_Original.m_EnableWordWrapping = textControl.enableWordWrapping;
            m_Original.m_FontMaterial = textControl.font.material;
            m_Original.m_FontSize = textControl.fontSize;
        }
    }

    void Start()
    {
        RefreshStyle();
    }

    public void SetTextStyle(TextStyleType styleType)
    {
        // Passing the current type does nothing, so repeated calls don't rewrite the text.
        if (styleType != m_Type)
        {
            m_Type = styleType;
            RefreshStyle();
        }
    }

    public void RefreshStyle()
    {
        TextStyle style = m_Original;
        if (m_Styles)
        {
            style = m_Styles.GetStyle(m_Type);
            // Null when the asset has no entry for this type; the text is then left as it is.
            if (style != null)
            {
                TextMeshProUGUI textControl = GetComponent<TextMeshProUGUI>();
                if (textControl != null)
                {
                    // Font and material have no apply flag: they are written whenever the style
                    // provides them.
                    if (style.m_Font != null)
                    {
                        textControl.font = style.m_Font;
                    }

                    if (style.m_FontMaterial != null)
                    {
                        textControl.fontMaterial = style.m_FontMaterial;
                    }

                    if (m_ApplyColor)
                    {
                        textControl.color = style.m_Color;
                    }

                    if (m_ApplyFontSize)
                    {
                        textControl.fontSize = style.m_FontSize;

                        // Auto-sizing is turned off unless the style both enables it and supplies
                        // min and max sizes.
                        if (style.m_AutoSizeParams != null && style.m_EnableAutoSize)
                        {
                            textControl.enableAutoSizing = true;
                            textControl.fontSizeMin = style.m_AutoSizeParams.m_MinSize;
                            textControl.fontSizeMax = style.m_AutoSizeParams.m_MaxSize;
                        }
                        else
                        {
                            textControl.enableAutoSizing = false;
                        }
                    }

                    if (m_ApplyAlignment)
                    {
                        textControl.alignment = style.m_Alignment;
                    }

                    if (m_ApplyWordWrapping)
                    {
                        textControl.enableWordWrapping = style.m_EnableWordWrapping;
                    }

                    if (m_ApplyFontStyle)
                    {
                        // Adding distinct flag bits equals OR-ing them, and the increment adds
                        // Bold's value of 1. Example: bold plus underline gives 0 + 1 + 4 = 5,
                        // while a style with no flags resets the text to Normal.
                        int fontStyle = (int)FontStyles.Normal;
                        if (style.m_Bold) fontStyle++;
                        if (style.m_Italics) fontStyle += (int)FontStyles.Italic;
                        if (style.m_Underline) fontStyle += (int)FontStyles.Underline;
                        if (style.m_LowerCase) fontStyle += (int)FontStyles.LowerCase;
                        if (style.m_UpperCase) fontStyle += (int)FontStyles.UpperCase;

                        textControl.fontStyle = (FontStyles)fontStyle;
                    }
                }
            }
        }
    }
}
