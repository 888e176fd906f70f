/*
 * A Unity asset of type-and-colour pairs. TryGetColour searches them in array order and returns
 * the first match, skipping null entries.
 */
using UnityEngine;
using System;

public class ColourPalleteScriptableObject : ScriptableObject
{
    [Serializable]
    public class PaletteColour
    {
        public ColourPaletteType m_Type;
        public Color m_Colour = Color.white;
    }

    public PaletteColour[] m_Colours = new PaletteColour[0];

    public bool TryGetColour(ColourPaletteType type, out Color colour)
    {
        if (m_Colours != null)
        {
            for (int i = 0; i < m_Colours.Length; ++i)
            {
                if (m_Colours[i] != null && m_Colours[i].m_Type == type)
                {
                    colour = m_Colours[i].m_Colour;
                    return true;
                }
            }
        }
        // If no entry matches, or the array is null, the result is white and false.
        colour = Color.white;
        return false;
    }
}
