/*
 * Shows or hides a help button according to ScreenFlowManager.ShowHelpButton, and recolours the
 * button and its outline while a tutorial header is on screen. The header callbacks are static
 * events, so they are subscribed in OnEnable and removed in OnDisable; otherwise a disabled or
 * destroyed instance would still be called. The static entry points go through the singleton
 * instance and leave the button alone when no instance exists.
 */
using UnityEngine;

public class HelpButtonControl : Singleton<HelpButtonControl>
{
	protected HelpButtonControl() {} // guarantee this will be always a singleton only - can't use the constructor!

	public GameObject m_Button;
    ColourPaletteType m_CurrentColour;

    public PalleteSwapComponent m_OutlinePaletteSwap;
	public PalleteSwapComponent m_ButtonPaletteSwap;
	
	public ColourPaletteType m_StandardColour = ColourPaletteType.MONTH_END_WHITE_BUTTON;
	public ColourPaletteType m_HeaderColour = ColourPaletteType.SLIDER_FOREGROUND_NEGATIVE;
	
	void Start() {
        m_CurrentColour = m_StandardColour;	
	}
	
	void OnEnable()
    {
        TutorialHeader.TutorialHeaderShowCallback += TutorialHeaderShow;
        TutorialHeader.TutorialHeaderHideCallback += TutorialHeaderHide;
    }

    void OnDisable()
    {
        TutorialHeader.TutorialHeaderShowCallback -= TutorialHeaderShow;
        TutorialHeader.TutorialHeaderHideCallback -= TutorialHeaderHide;
    }

	/// <summary>
	/// Also refreshes the screenshot button, even when no help button instance exists.
	/// </summary>
	public static void RefreshVisibility()
	{
		if( null != Singleton<HelpButtonControl>.Instance)
		{
			Singleton<HelpButtonControl>.Instance.RefreshVisibilityOfButton();
		}
		
		ScreenshotButtonVisibility.RefreshVisibility ();
	}
	
	public static void Hide()
	{
		if( null != Singleton<HelpButtonControl>.Instance)
		{
			(Singleton<HelpButtonControl>.Instance).m_Button.SetActive(false);
		}
	}
	
	void RefreshVisibilityOfButton()
	{
		if (null != m_Button)
		{
			m_Button.SetActive(Singleton<ScreenFlowManager>.Instance.ShowHelpButton());
		}
	}
	
	void ChangeColour(ColourPaletteType colour)
	{
		// Skips repeated requests, so the two palette components are updated only when the colour
		// actually changes.
		if ( m_CurrentColour != colour)
		{
			m_CurrentColour = colour;
			
			if(null != m_ButtonPaletteSwap)
			{
				m_ButtonPaletteSwap.SetPaletteType(m_CurrentColour, false);	
			}
			
			if(null != m_OutlinePaletteSwap)
			{
				m_OutlinePaletteSwap.SetPaletteType(m_CurrentColour, false);
			}
		}
	}
	
	void TutorialHeaderShow()
	{
		ChangeColour(m_HeaderColour);
	}
	
	void TutorialHeaderHide()
	{
		ChangeColour(m_StandardColour);
	}
}
