/*
 * Monthly income and outgoings screen. Show records whether it was opened from the month-end menu,
 * opens the shared scroll list with the title tag and adds the layout object as its single entry,
 * and Hide closes the list again. The single footer button always leads to the month-end menu,
 * labelled Back or Next. On the Next path it first lets MainScreen.ShowGameOverOrWarning act.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using I2.Loc;

/// Used to show the monthly income and outgoings for the month.
/// This appears as part of the End Of Month Progress Stack.

public class MonthlyFinance : ScreenBaseComponent
{
	public GameObject		m_LayoutObject;

	public string			m_TitleTextTag = "MonthlyIncomeTitle";

	private bool			m_FromMonthEndMenu;

	public override bool SubMenu
	{
		get { return true; }
	}
	
	public override void Show(EScreen screenReplacing)
	{
		// Set first, since SetupFooterButtons and Exit both read it.
		m_FromMonthEndMenu = (screenReplacing == EScreen.MONTH_END_MAIN_SCREEN);
		base.Show(screenReplacing);	
		if (m_LayoutObject != null)
		{
			SharedScrollListManager.Show(m_TitleTextTag, true, EScrollRectConfig.MonthEndFinance, true);
			SharedScrollListManager.SetTitleStyle(TextStyleType.EVENT_TITLE);

			SharedScrollListManager.AddNewEntryToList(ref m_LayoutObject, "finance");
		}
	}
	
	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide(screenReplacingThis);
		SharedScrollListManager.Hide(true);
	}
	
	public override void SetupFooterButtons()
	{
		if (m_FromMonthEndMenu)
		{
			FooterButtonsControl.SetRHSButtonFull("Back", 
				new UnityAction(Exit),
				ColourPaletteType.POSITIVE_BUTTON);
		}
		else
		{
			FooterButtonsControl.SetRHSButtonFull("Next", 
				new UnityAction(Exit),
				ColourPaletteType.POSITIVE_BUTTON);
		}
	}	
	
	private void Exit()
	{
		// Only on the progress-stack path: if ShowGameOverOrWarning returns true, this screen does
		// no navigation itself.
		if (!m_FromMonthEndMenu && MainScreen.ShowGameOverOrWarning()) return;
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MONTH_END_MAIN_SCREEN);
	}
}
