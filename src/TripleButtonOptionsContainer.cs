/*
 * Drives a row of option buttons with one highlighted selection: SetData localises the title and
 * button labels, optionally resets the selection to m_InitialSelected and shows one button per
 * text slot, and SelectButton moves the highlight and fires m_CallBack. RefreshSelectionColour
 * recolours backgrounds, swaps sprites and recolours label text by matching each array position
 * against m_CurrentSelected.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;
using System.Collections.Generic;

public class TripleButtonOptionsContainer : MonoBehaviour
{
    public TMPro.TextMeshProUGUI m_Title;
    public TMPro.TextMeshProUGUI[] m_ButtonText;

    public PalleteSwapComponent[] m_ButtonColourComponents;
    public Image[] m_ButtonImageComponents;

    /// <summary>
    /// Index into the button arrays; a value matching no index shows every button as deselected.
    /// </summary>
    public int m_CurrentSelected = 1;
    public int m_InitialSelected = 1;
    public ColourPaletteType m_SelectedColour;
    public ColourPaletteType m_DeSelectedColour = ColourPaletteType.STANDARD_BUTTON;
    public ColourPaletteType m_SelectedTextColour = ColourPaletteType.POSITIVE_TEXT;
    public ColourPaletteType m_DeSelectedTextColour = ColourPaletteType.MONTH_END_WHITE_BUTTON;

    public Sprite m_SelectedSprite;
    public Sprite m_DeselectedSprite;

    public UnityEvent m_CallBack;

    public void SetData(string titleTag, List<string> optionText, bool reset = true)
    {
        LocUtils.SetTranslatedStringOnUI(m_Title, titleTag);

        // Labels beyond the text slots are ignored; slots without a label keep their previous
        // text.
        for (int index = 0; index < optionText.Count; ++index)
        {
            if (index < m_ButtonText.Length)
            {
                LocUtils.SetTranslatedStringOnUI(m_ButtonText[index], optionText[index]);
            }
        }

        if (reset)
        {
            m_CurrentSelected = m_InitialSelected;
        }
        // Runs even when reset is false, so the kept selection stays highlighted after
        // relabelling.
        RefreshSelectionColour();

        if (reset)
        {
            // Enables one button per text slot, not per label: two labels with three slots still
            // show the third button.
            SetNumButtonsEnabled(m_ButtonText.Length);
        }
    }

    public void SetNumButtonsEnabled(int count)
    {
        if (m_ButtonColourComponents != null)
        {
            for (int index = 0; index < m_ButtonColourComponents.Length; ++index)
            {
                PalleteSwapComponent rend = m_ButtonColourComponents[index];
                if (rend != null)
                {
                    // Hides each button from index count upward.
                    rend.gameObject.SetActive(index < count);
                }
            }
        }
    }

    public void RefreshSelectionColour()
    {
        if (m_ButtonColourComponents != null)
        {
            for (int index = 0; index < m_ButtonColourComponents.Length; ++index)
            {
                if (m_ButtonColourComponents[index] != null)
                {
                    m_ButtonColourComponents[index].SetPaletteType(index == m_CurrentSelected ? m_SelectedColour : m_DeSelectedColour);
                }
            }
        }

        if (m_ButtonImageComponents != null)
        {
            for (int index = 0; index < m_ButtonImageComponents.Length; ++index)
            {
                if (m_ButtonImageComponents[index] != null)
                {
                    m_ButtonImageComponents[index].sprite = index == m_CurrentSelected ? m_SelectedSprite : m_DeselectedSprite;
                }
            }
        }

        if (m_ButtonText != null)
        {
            for (int index = 0; index < m_ButtonText.Length; ++index)
            {
                TMPro.TextMeshProUGUI text = m_ButtonText[index];
                if (text != null)
                {
                    // Label colour comes from a palette component on the text object itself;
                    // labels without one are skipped.
                    PalleteSwapComponent comp = text.GetComponent<PalleteSwapComponent>();
                    if (comp != null)
                    {
                        comp.SetPaletteType(index == m_CurrentSelected ? m_SelectedTextColour : m_DeSelectedTextColour);
                    }
                }
            }
        }
    }

    public void SelectButton(int index)
    {
        // Indices at or past the number of colour components are ignored and fire no callback.
        if (index < m_ButtonColourComponents.Length)
        {
            m_CurrentSelected = index;
            RefreshSelectionColour();

            // Fires on every accepted selection, including choosing the button already selected.
            if (m_CallBack != null)
            {
                m_CallBack.Invoke();
            }
        }
    }
}
