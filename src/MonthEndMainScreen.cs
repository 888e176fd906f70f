/*
 * Month-end menu hub. On Show it enables or greys out the optional team comms, investment and
 * fighter report buttons, and sets the team comms and losing-money badges from player data. Each
 * public Show method asks the screen flow manager for one sub-screen. Next goes to upcoming events
 * when fights are booked this month and to the main hub otherwise. Hiding the menu toward either
 * of those screens clears the month's reports, income, outgoings and simulated fights, then saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;

/// Main menu of options at the end of the month.

public class MonthEndMainScreen : ScreenBaseComponent
{
	/// <summary>
	/// Ties a menu button to its text palette and a "not available" object.
	/// </summary>
	[System.Serializable]
	public class OptionalButtonSetup
	{
		public Button				m_Button;
		
		public GameObject			m_NotAvailableText;
		public PalleteSwapComponent	m_TextPallete;
		
		/// <summary>
		/// When unavailable, the button is made non-interactable and its text uses the unselected
		/// palette, and the not-available object is shown only then. The palette is only touched if
		/// the button exists.
		/// </summary>
		public void SetAvailable(bool available)
		{
			if (m_Button != null)
			{
				m_Button.interactable = available;
				if (m_TextPallete != null)
				{
					m_TextPallete.SetPaletteType(available ? ColourPaletteType.TAB_BUTTON_SELECTED : ColourPaletteType.TAB_BUTTON_UNSELECTED);
				}
			}
			
			if (m_NotAvailableText != null)
			{
				m_NotAvailableText.SetActive(!available);
			}
		}
	}

	public GameObject 				m_LosingMoneyBadge;
	public GameObject				m_TeamCommsBadge;

	public OptionalButtonSetup		m_InvestmentButton = new OptionalButtonSetup();
	public OptionalButtonSetup		m_FighterReports = new OptionalButtonSetup();
	public OptionalButtonSetup		m_TeamComms = new OptionalButtonSetup();

	
	public override bool ShowDefaultScreenHeader
	{
		get { return true; }
	}
	
	public override bool SubMenu
	{
		get { return false; }
	}
	
	/// <summary>
	/// Investment stays locked until the tutorial reaches the income stage, which depends on the
	/// order of the TutorialStage values.
	/// </summary>
	private bool CanShowInvestmentScreen()
	{
		if (TutorialManager.Stage < TutorialStage.IncomeWillComeInNextFew_Part1)
		{
			return (false);
		}
		
		return (true);
	}
	
	public override void Show(EScreen screenReplacing)
	{
		base.Show(screenReplacing);
		
		// Team comms needs at least one fighter or coach and the screen itself wanting to show;
		// the badge follows the same flag.
		bool teamComms = HasTeamMembers() && TeamCommunicationScreen.ShouldShowScreen();
		m_TeamComms.SetAvailable(teamComms);
		m_TeamCommsBadge.SetObjectActive(teamComms);
			
		m_InvestmentButton.SetAvailable(CanShowInvestmentScreen());
		m_FighterReports.SetAvailable(HasFighterReports());
		
		SetMoneyInOut();
	}
	
	/// <summary>
	/// The badge shows when incomings fall below outgoings. Outgoings are the four fixed monthly
	/// costs plus each non-null listed outgoing. Incomings are the first income entry only, plus
	/// sponsorship and gym training income. For example, 500 out against 200 + 100 + 150 = 450 in
	/// shows the badge, while equal totals hide it.
	/// </summary>
	private void SetMoneyInOut()
	{
		int outgoings = PlayerData.MonthlyGymCost + PlayerData.MonthlyDormCost + PlayerData.MonthlyCoachingCost + PlayerData.MonthlyCrossTraining;
		List<OutgoingsInfo> outList = PlayerData.MonthlyOutgoings;
		for (int i = 0; i < outList.Count; ++i)
		{
			if (outList[i] != null)
			{
				outgoings += outList[i].m_Cost;
			}
		}
		
		int incomings = 0;
		List<IncomeInfo> inList = PlayerData.MonthlyIncome;
		if (inList.Count > 0)
		{
			IncomeInfo iI = inList[0];
			incomings += iI.m_Cost;
		}
		
		int corpSp = PlayerData.MonthlyCorporateSponsorship;
		incomings += corpSp;
		
		int servicesIncome = PlayerData.MonthlyGymTrainingIncome;
		incomings += servicesIncome;
		
		m_LosingMoneyBadge.SetObjectActive(incomings < outgoings);
	}
	
	private bool HasTeamMembers()
	{
		return (PlayerData.Fighters.Count > 0 || PlayerData.Coaches.Count > 0);
	}
	
	private bool HasFighterReports()
	{
		return (PlayerData.FighterReports.Count > 0);
	}
	
	/// <summary>
	/// A null or empty booking list both count as no events.
	/// </summary>
	private bool HasEventsThisMonth()
	{
		List<BoutAgreement> bookings = PlayerData.GetBookedFightsForMonth(); 
		if (bookings != null && bookings.Count > 0)
		{
			return (true);
		}
		
		return (false);
	}
	
	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide(screenReplacingThis);

		// Leaving the month end (for the hub, or the upcoming events that lead to it) ends its lists, in the save too
		if (screenReplacingThis == EScreen.MAIN || screenReplacingThis == EScreen.UPCOMING_EVENTS)
		{
			PlayerData.FighterReports.Clear();
			PlayerData.MonthlyOutgoings.Clear();
			PlayerData.MonthlyIncome.Clear();	
			PlayerData.ClearSimulatedFights();
			PlayerData.Save();
		}
	}
	
	public override void SetupFooterButtons()
	{	
		FooterButtonsControl.SetRHSButtonFull("Next", 
			new UnityAction(Exit),
			ColourPaletteType.POSITIVE_BUTTON);
	}
	
	public void ShowFinanceScreen()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.END_OF_MONTH);
	}
	
	public void ShowTeamCommunications()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.TEAM_COMMUNICATIONS);
	}
	
	public void ShowFighterReports()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MONTH_END_BULLET_POINTS);
	}
	
	public void ShowUpcomingEvents()
	{
		Singleton<ScreenFlowManager>.Instance.ShowUpcomingEvents();
	}
	
	public void ShowObjectives()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.OBJECTIVES);
	}
	
	public void ShowSimulatedFights()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.SIMULATED_FIGHTS);
	}
	
	/// <summary>
	/// Upcoming events come first when fights are booked, and they lead on to the hub. Otherwise
	/// the tutorial may be advanced before going straight to the hub.
	/// </summary>
	private void Exit()
	{
		if (HasEventsThisMonth())
		{
			ShowUpcomingEvents();
		}
		else
		{
			// backup, the don't hire coach tutorial should finish & go into advancing as this was called after hiring first coach
			if (TutorialManager.Stage == TutorialStage.HireCoach_AdvancingMonth)
			{
				TutorialManager.Advance();
			}
		
			Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MAIN);
		}
	}
}
