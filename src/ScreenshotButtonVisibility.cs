using UnityEngine;
using AUP;

/// <summary>
/// This script is used to determine whether or not to display the screenshot button
/// usually JUST after the tutorial is finished or when stage is finished and 
/// in the main menu, so uses ScreenFlowManager to determine visibility.
/// </summary>
public class ScreenshotButtonVisibility : Singleton<ScreenshotButtonVisibility>
{
	private bool m_Visible = true;

	protected ScreenshotButtonVisibility() {}
	
	//███████╗████████╗ █████╗ ████████╗██╗ ██████╗
	//██╔════╝╚══██╔══╝██╔══██╗╚══██╔══╝██║██╔════╝
	//███████╗   ██║   ███████║   ██║   ██║██║     
	//╚════██║   ██║   ██╔══██║   ██║   ██║██║     
	//███████║   ██║   ██║  ██║   ██║   ██║╚██████╗
	//╚══════╝   ╚═╝   ╚═╝  ╚═╝   ╚═╝   ╚═╝ ╚═════╝

	public static void RefreshVisibility()
	{
		if ( Singleton<ScreenshotButtonVisibility>.Instance != null )
		{
			Singleton<ScreenshotButtonVisibility>.Instance.RefreshVisibilityOfButton();
		}
	}
	
	private void RefreshVisibilityOfButton()
	{
		var show_it = TutorialManager.Stage == TutorialStage.FINISHED && Singleton<ScreenFlowManager>.Instance.ShowScreenshotButton();
		
		if ( m_Visible != show_it )
		{
			this.gameObject.SetObjectActive(show_it);
			m_Visible = show_it;
		}
	}

    public static void Hide()
    {
        if (Singleton<ScreenshotButtonVisibility>.Instance != null)
        {
            Singleton<ScreenshotButtonVisibility>.Instance.HideInternal();
        }
    }

    private void HideInternal()
    {
        m_Visible = false;
        this.gameObject.SetObjectActive(m_Visible);
    }
}
