/*
 * Shows the monthly outgoings in detail by refreshing the finance layout with true on Show. Its
 * Back button returns to the screen stored through SetScreenReplaced, which is the main hub unless
 * a caller sets another before showing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;

/// Shows the detail of the monthly outgoings
/// It utilises the FinanceLayoutDisplay with mode.Refresh(true) to display this information.

public class MonthlyCostsScreen : ScreenBaseComponent
{
	public FinanceLayoutDisplay			m_Layout;
	/// <summary>
	/// Show does not change this, so Back returns to MAIN unless SetScreenReplaced was called
	/// first.
	/// </summary>
	private EScreen						m_ScreenReplaced = EScreen.MAIN;

	public override bool SubMenu
	{
		get { return true; }
	}
	
	public EScreen ScreenReplaced
	{
		get { return m_ScreenReplaced; }
	}
	
	public void SetScreenReplaced(EScreen replaced)
	{
		m_ScreenReplaced = replaced;
	}
	
	public override void Show(EScreen screenReplacing)
	{
		base.Show(screenReplacing);
		if (m_Layout != null)
		{
			m_Layout.Refresh(true);
		}
	}
	
	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide(screenReplacingThis);
	}
	
	public override void SetupFooterButtons()
	{
		FooterButtonsControl.SetLHSButtonFull("Back",
			new UnityAction(Exit),
			ColourPaletteType.NEGATIVE_BUTTON);
	}
	
	private void Exit()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(m_ScreenReplaced);
	}
}
