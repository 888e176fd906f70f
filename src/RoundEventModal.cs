/*
 * Shows a timed event prompt with a title, a line of text and one button per option, and sends the
 * chosen option index back to the round screen. Show fills the texts and buttons and starts the
 * timer bar draining. Each button's click calls SelectEventOption with its own index, which
 * forwards the choice, refills the bar and hides the modal. Update picks option 0 once the bar
 * empties.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine.UI;
using TMPro;

public class RoundEventModal : MonoBehaviour
{
    [System.Serializable]
    public class ButtonData
    {
        public TextMeshProUGUI m_Label = null;
        public Button m_Button = null;
        RoundEventModal m_Screen = null;
        int m_Index = 0;

        /// <summary>
        /// Stores the owner and index first so the click handler forwards the right choice. An
        /// empty label hides the button and leaves its old text in place. Listeners are cleared
        /// before one is added, so repeated Show calls don't stack handlers.
        /// </summary>
        public void SetLabel(RoundEventModal screen, string lab, int index)
        {
            m_Index = index;
            m_Screen = screen;
            if (lab != string.Empty)
            {
                LocUtils.SetTranslatedStringOnUI(m_Label, lab);
            }
            if(m_Button != null)
            {
                bool visible = lab != string.Empty;
                m_Button.gameObject.SetActive(visible);
                if(visible)
                {
                    m_Button.onClick.RemoveAllListeners();
                    m_Button.onClick.AddListener(new UnityEngine.Events.UnityAction(SelectIndex));
                }
            }
        }

        void SelectIndex()
        {
            if(m_Screen != null)
            {
                m_Screen.SelectEventOption(m_Index);
            }
        }
    }

    public TextMeshProUGUI m_EventTitle = null;
    public TextMeshProUGUI m_EventLine = null;
    public ButtonData[] m_Buttons = new ButtonData[3];
    public ReputationSlider m_TimerSlider = null;

    RoundScreen m_Screen = null;

    public void Show(RoundScreen screen, ref string title, ref string line, ref List<string> options)
    {
        gameObject.SetActive(true);
        LocUtils.SetTranslatedStringOnUI(m_EventTitle, title);
        LocUtils.SetTranslatedStringOnUI(m_EventLine, line);
        m_Screen = screen;
        // Buttons past the option count get an empty label and are hidden, and options past the
        // button count are dropped. With two options and three buttons, the third button is
        // hidden.
        for(int a = 0; a < m_Buttons.Length; ++a)
        {
            ButtonData data = m_Buttons[a];
            if(data != null)
            {
                if(a < options.Count)
                {
                    data.SetLabel(this, options[a], a);
                }
                else
                {
                    data.SetLabel(this, string.Empty, 0);
                }
            }
        }

        //timer slider
        if(m_TimerSlider != null)
        {
            // The bar starts full at the balance value (default 10) and is then tweened toward
            // zero.
            float timerSizeMs = BalanceDatabase.GetMiscBalanceInt(405727492, 10);
            m_TimerSlider.m_FullBarChangeDuration = timerSizeMs;
            m_TimerSlider.MaxValue = timerSizeMs;
            m_TimerSlider.SetValue(timerSizeMs);
            m_TimerSlider.SetValueWithTween(0);
        }
    }

    public void SelectEventOption(int index)
    {
        if(m_Screen != null)
        {
            m_Screen.SelectEventOption(index);
        }
        //stop the timer
        if (m_TimerSlider != null)
        {
            m_TimerSlider.StopTween();
            // Refilling the bar keeps Update from making another automatic selection.
            m_TimerSlider.SetValue(m_TimerSlider.MaxValue);
        }
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if(m_TimerSlider.Value <= 0)
        {
            SelectEventOption(0);
        }
    }
}
