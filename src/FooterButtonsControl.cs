/*
 * Drives a shared footer with two half-width buttons and two full-width buttons, reached through
 * static calls on the singleton instance. Each Set call chooses one layout: it switches which
 * buttons are active, clears every listener, then sets the callback, label and colour on the
 * active ones. Activation must come before colouring, because SetButtonColour skips inactive
 * buttons. Every static call does nothing when no instance exists.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class FooterButtonsControl : Singleton<FooterButtonsControl>
{
    /// <summary>
    /// Pairs a button with its label text. SetTextOnButton searches this table to find the text for
    /// a given button.
    /// </summary>
    [System.Serializable]
    public class ButtonToText
    {
        public Button m_Button;
        public TextMeshProUGUI m_TextItem;
    }

    public Button m_RHSButton = null;
    public Button m_RHSButtonFull = null;

    public Button m_LHSButton = null;
    public Button m_LHSButtonFull = null;

    public Image m_Backing = null;

    /// <summary>
    /// Shown only in the two-button layout and hidden in the full-width and hidden states.
    /// </summary>
    public GameObject m_DoubleButtonText = null;

    public ButtonToText[] m_ButtonToText = null;

    //this is a singleton, so we mustn't have a public constructor. 
    protected FooterButtonsControl() { }

    public static void Hide()
    {
        FooterButtonsControl instance = Singleton<FooterButtonsControl>.Instance;
        if (instance != null)
        {
            instance.SetButtonsActive(false, false, false, false);
            Utils.SetObjectActive(instance.m_DoubleButtonText, false);
        }
    }

    public static void SetDoubleButtons(string leftLabel, string rightLabel, UnityEngine.Events.UnityAction leftCallback, UnityEngine.Events.UnityAction rightCallback,
        ColourPaletteType leftColour = ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType rightColour = ColourPaletteType.POSITIVE_BUTTON)
    {
        FooterButtonsControl instance = Singleton<FooterButtonsControl>.Instance;
        if (instance != null)
        {
            instance.SetButtonsActive(true, true, false, false);
            instance.AddActionToButton(instance.m_LHSButton, leftLabel, leftCallback);
            instance.AddActionToButton(instance.m_RHSButton, rightLabel, rightCallback);

            // These set both buttons on a side, but only the one just activated changes, since
            // inactive buttons are skipped.
            instance.SetLHSButtonColour(leftColour);
            instance.SetRHSButtonColour(rightColour);

            Utils.SetObjectActive(instance.m_DoubleButtonText, true);
        }
    }

    public static void SetLHSButtonFull(string leftLabel, UnityEngine.Events.UnityAction leftCallback, ColourPaletteType leftColour = ColourPaletteType.NEGATIVE_BUTTON)
    {
        FooterButtonsControl instance = Singleton<FooterButtonsControl>.Instance;
        if (instance != null)
        {
            instance.SetButtonsActive(false, false, true, false);
            instance.AddActionToButton(instance.m_LHSButtonFull, leftLabel, leftCallback);

            instance.SetLHSButtonColour(leftColour);

            Utils.SetObjectActive(instance.m_DoubleButtonText, false);
        }
    }

    public static void SetRHSButtonFull(string rightLabel, UnityEngine.Events.UnityAction rightCallback, ColourPaletteType rightColour = ColourPaletteType.POSITIVE_BUTTON)
    {
        FooterButtonsControl instance = Singleton<FooterButtonsControl>.Instance;
        if (instance != null)
        {
            instance.SetButtonsActive(false, false, false, true);
            instance.AddActionToButton(instance.m_RHSButtonFull, rightLabel, rightCallback);

            instance.SetRHSButtonColour(rightColour);

            Utils.SetObjectActive(instance.m_DoubleButtonText, false);
        }
    }

    /// <summary>
    /// Listeners are removed even when the button is being hidden, so no earlier callback survives
    /// into the next layout. SetActive is called only when the state actually changes.
    /// </summary>
    private void SetButtonActive(Button button, bool active)
    {
        if (button != null)
        {
            if (button.gameObject.activeSelf != active)
            {
                button.gameObject.SetActive(active);
            }
            button.onClick.RemoveAllListeners();
        }
    }

    private void SetButtonsActive(bool leftDoubleActive, bool rightDoubleActive, bool leftFullActive, bool rightFullActive)
    {
        SetButtonActive(m_LHSButton, leftDoubleActive);
        SetButtonActive(m_LHSButtonFull, leftFullActive);

        SetButtonActive(m_RHSButton, rightDoubleActive);
        SetButtonActive(m_RHSButtonFull, rightFullActive);

        if (m_Backing != null)
        {
            // The backing stays visible while any of the four buttons is shown.
            m_Backing.gameObject.SetActive(leftDoubleActive || rightDoubleActive || leftFullActive || rightFullActive);
        }
    }

    private void SetLHSButtonColour(ColourPaletteType leftColour)
    {
        SetButtonColour(m_LHSButton, leftColour);
        SetButtonColour(m_LHSButtonFull, leftColour);
    }

    private void SetRHSButtonColour(ColourPaletteType rightColour)
    {
        SetButtonColour(m_RHSButton, rightColour);
        SetButtonColour(m_RHSButtonFull, rightColour);
    }

    private void SetButtonColour(Button button, ColourPaletteType colour)
    {
        if (button != null && button.gameObject.activeSelf)
        {
            PalleteSwapComponent comp = button.GetComponent<PalleteSwapComponent>();
            if (comp != null)
            {
                comp.SetPaletteType(colour, false);
            }
        }
    }

    /// <summary>
    /// A null action leaves the button with no listener. An empty label leaves its previous text in
    /// place.
    /// </summary>
    private void AddActionToButton(Button button, string label, UnityEngine.Events.UnityAction action)
    {
        if (button != null)
        {
            button.onClick.RemoveAllListeners();

            if (action != null)
            {
                button.onClick.AddListener(action);
            }

            if (label.Length > 0)
            {
                SetTextOnButton(button, label);
            }
        }
    }

    /// <summary>
    /// Every table entry for this button is updated. If the button has no entry, the label is
    /// silently not shown.
    /// </summary>
    private void SetTextOnButton(Button button, string label)
    {
        for (int i = 0; i < m_ButtonToText.Length; i++)
        {
            ButtonToText item = m_ButtonToText[i];
            if (item != null)
            {
                if (button == item.m_Button)
                {
                    item.m_TextItem.SetTranslatedStringOnUI(label, true);
                }
            }
        }
    }
}
