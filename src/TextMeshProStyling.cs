/*
 * Holds TextMeshPro style data. TextStyle bundles font, material, colour, size, alignment and
 * formatting flags for one TextStyleType, and AutoSizeParams holds an auto-size font range copied
 * from an existing component. ToString gives a one-line dump of a style.
 */
using System;
using TMPro;
using UnityEngine;

[Serializable]
public class AutoSizeParams
{
    /// <summary>
    /// With a null component both sizes stay 0.
    /// </summary>
    public AutoSizeParams(TextMeshProUGUI comp)
    {
        if(comp != null)
        {
            m_MinSize = comp.fontSizeMin;
            m_MaxSize = comp.fontSizeMax;
        }
    }

    public float m_MinSize;
    public float m_MaxSize;
}

[Serializable]
public class TextStyle
{
    public TextStyleType m_Type;

    public TextMeshProFont m_Font;
    public Material m_FontMaterial;
    public Color m_Color;
    public float m_FontSize;
    public AutoSizeParams m_AutoSizeParams;

    public TextAlignmentOptions m_Alignment;

    public bool m_EnableAutoSize;
    public bool m_EnableWordWrapping;
    public bool m_Bold; 
    public bool m_Italics;
    public bool m_Underline;
    public bool m_LowerCase;
    public bool m_UpperCase;

    public TextStyle(TextStyleType style)
    {
        m_Type = style;
        // Without this line the Color field would be (0, 0, 0, 0), which is transparent black.
        m_Color = Color.white;
    }

    public override string ToString()
    {
        // AutoSizeParams has no ToString override, so this prints its type name rather than its
        // min and max sizes.
        return "type: " + m_Type.ToString() +
                ", Font: " + (m_Font != null ? m_Font.ToString() : "NULL") +
                ", FontMat: " + (m_FontMaterial != null ? m_FontMaterial.ToString() : "NULL") +
                ", Colour: " + m_Color.ToString() +
                ", FontSize: " + m_FontSize.ToString() +
                ", AutoSizeParams: " + (m_AutoSizeParams != null ? m_AutoSizeParams.ToString() : "NULL") +
                ", Alignment: " + m_Alignment.ToString() +
                ", EnableWordWrapping: " + m_EnableWordWrapping.ToString() +
                ", Bold: " + m_Bold.ToString() +
                ", Italics: " + m_Italics.ToString() +
                ", Underline: " + m_Underline.ToString() +
                ", LowerCase: " + m_LowerCase.ToString() +
                ", UpperCase: " + m_UpperCase.ToString()
                ;
    }
}
