/*
 * Colours the Graphic on its GameObject from a palette type. GetColour looks the type up in the
 * assigned palette asset first, then in the built-in defaults, and falls back to white. The colour
 * is applied once in Start, or earlier if SetPaletteType is called first. m_Applied stops Start
 * from overwriting a colour that was set before it ran.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Gives the Graphic on this object the colour of a palette entry.
/// </summary>
public class PalleteSwapComponent : MonoBehaviour
{
    public ColourPaletteType m_PaletteType = ColourPaletteType.STANDARD_BUTTON;
    public ColourPalleteScriptableObject m_Pallete;

    /// <summary>
    /// Set by ApplyColour even when no Graphic is found, so Start does not try again.
    /// </summary>
    private bool m_Applied = false;

    // Used when no palette asset holds the colour
    private static readonly Dictionary<ColourPaletteType, Color> g_DefaultColours = new Dictionary<ColourPaletteType, Color>
    {
        { ColourPaletteType.ACTION_BUTTON,                  new Color(0.98f, 0.60f, 0.0f, 1.0f) },
        { ColourPaletteType.BLUE_GREY_500,                  new Color(0.38f, 0.49f, 0.55f, 1.0f) },
        { ColourPaletteType.CAMERA_BACKGROUND_COLOUR,       new Color(0.13f, 0.13f, 0.13f, 1.0f) },
        { ColourPaletteType.FIGHT_BUTTON,                   new Color(0.83f, 0.18f, 0.18f, 1.0f) },
        { ColourPaletteType.LIGHT_GRAY,                     new Color(0.88f, 0.88f, 0.88f, 1.0f) },
        { ColourPaletteType.MONTH_END_WHITE_BUTTON,         new Color(1.0f, 1.0f, 1.0f, 1.0f) },
        { ColourPaletteType.NEGATIVE_BUTTON,                new Color(0.62f, 0.62f, 0.62f, 1.0f) },
        { ColourPaletteType.NEGATIVE_RHS_FOOTER_BUTTON,     new Color(0.90f, 0.22f, 0.21f, 1.0f) },
        { ColourPaletteType.NEGATIVE_TEXT,                  new Color(0.90f, 0.22f, 0.21f, 1.0f) },
        { ColourPaletteType.PANEL_BACK,                     new Color(0.26f, 0.26f, 0.26f, 1.0f) },
        { ColourPaletteType.POSITIVE_BUTTON,                new Color(0.26f, 0.63f, 0.28f, 1.0f) },
        { ColourPaletteType.POSITIVE_TEXT,                  new Color(0.30f, 0.69f, 0.31f, 1.0f) },
        { ColourPaletteType.RANKINGS_TEXT,                  new Color(1.0f, 1.0f, 1.0f, 1.0f) },
        { ColourPaletteType.RANKINGS_TEXT_PLAYER_FIGHTER,   new Color(1.0f, 0.76f, 0.03f, 1.0f) },
        { ColourPaletteType.SLIDER_FOREGROUND_NEGATIVE,     new Color(0.90f, 0.22f, 0.21f, 1.0f) },
        { ColourPaletteType.SLIDER_FOREGROUND_POSITIVE,     new Color(0.30f, 0.69f, 0.31f, 1.0f) },
        { ColourPaletteType.STANDARD_BUTTON,                new Color(0.13f, 0.59f, 0.95f, 1.0f) },
        { ColourPaletteType.STANDARD_BUTTON_OPAQUE,         new Color(0.13f, 0.59f, 0.95f, 0.5f) },
        { ColourPaletteType.TAB_BUTTON_SELECTED,            new Color(0.13f, 0.59f, 0.95f, 1.0f) },
        { ColourPaletteType.TAB_BUTTON_UNSELECTED,          new Color(0.47f, 0.56f, 0.61f, 1.0f) },
        { ColourPaletteType.TITLE_TEXT,                     new Color(1.0f, 1.0f, 1.0f, 1.0f) },
        { ColourPaletteType.TRIPLE_BUTTON_SELECTED,         new Color(0.13f, 0.59f, 0.95f, 1.0f) },
        { ColourPaletteType.TWEET_BACKING,                  new Color(0.93f, 0.95f, 0.96f, 1.0f) },
    };

    void Start()
    {
        // A SetPaletteType call made before Start has already coloured the object. This check
        // keeps that choice instead of reapplying the inspector's type.
        if (!m_Applied)
        {
            ApplyColour();
        }
    }

    public Color GetColour(ColourPaletteType type)
    {
        Color colour;
        // A null m_Pallete, or a type missing from it, falls through to the defaults and then to
        // white, so a usable colour is always returned.
        if (m_Pallete != null && m_Pallete.TryGetColour(type, out colour))
        {
            return colour;
        }
        if (g_DefaultColours.TryGetValue(type, out colour))
        {
            return colour;
        }
        return Color.white;
    }

    public void SetPaletteType(ColourPaletteType type, bool force = false)
    {
        // Skips the work when the same type is already applied; force repaints anyway. Example:
        // with STANDARD_BUTTON applied, calling with STANDARD_BUTTON and force false does nothing,
        // while calling with NEGATIVE_BUTTON repaints.
        if (force || !m_Applied || type != m_PaletteType)
        {
            m_PaletteType = type;
            ApplyColour();
        }
    }

    private void ApplyColour()
    {
        // Marked before the Graphic lookup, so an object without a Graphic still counts as done.
        m_Applied = true;
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null)
        {
            graphic.color = GetColour(m_PaletteType);
        }
    }
}
