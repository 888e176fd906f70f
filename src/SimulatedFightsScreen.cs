using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// Lists the simulated fights in the NPC's league 
/// </summary>
public class SimulatedFightsScreen : ScreenBaseComponent
{

	#region Public and exposed variables

	public TMPro.TextMeshProUGUI m_EventName;
	public Button m_PrevButton;
	public Button m_NextButton;
	public GameObject m_FightPrefab;
		
	#endregion
							
	#region Private variables
		
	int m_LeagueIndex;
					
	#endregion
	
	#region Public functions
	
	public override void Show(EScreen screenReplacing)
	{
		base.Show(screenReplacing);

		SharedScrollListManager.Show("SimFightScreenTitle", false, EScrollRectConfig.SimulatedFights, false);

		SharedScrollListManager.SetTitleStyle(TextStyleType.EVENT_TITLE);
		ShowFightsInLeague(0);
		RefreshButtons();
	}

	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide(screenReplacingThis);

	    SharedScrollListManager.Hide();
	}

	
	#endregion
	
	#region Private, protected functions
	
	/// <summary>
	/// Enable/ disable buttons so can't advance past the start/ end of the list
	/// </summary>
	void RefreshButtons()
	{
		SetButtonInteractable(m_PrevButton, m_LeagueIndex > 0);

		int leaguesCount = PlayerData.Leagues.Length;
		SetButtonInteractable(m_NextButton, leaguesCount > 0 && m_LeagueIndex < leaguesCount - 1);
	}
	
	public void AdvanceLeague()
	{
		if (m_LeagueIndex < PlayerData.Leagues.Length - 1)
		{
			ShowFightsInLeague(m_LeagueIndex + 1);
			RefreshButtons();
		}
	}
	
	public void DecreaseLeague()
	{
		if (m_LeagueIndex > 0)
		{
			ShowFightsInLeague(m_LeagueIndex - 1);
			RefreshButtons();
		}
	}

	void Exit()
	{
		ScreenFlowManager.Instance.ShowScreen(EScreen.MONTH_END_MAIN_SCREEN);
	}
	
	#region implemented abstract members of ScreenBaseComponent
	
	public override void SetupFooterButtons ()
	{		
		FooterButtonsControl.SetLHSButtonFull("Back", Exit, ColourPaletteType.NEGATIVE_BUTTON);
		
	}
	
	#endregion
	
		
	/// <summary>
	/// Add the fights in the league to the fight list
	/// </summary>
	void ShowFightsInLeague(int index)
	{
		if (index >= 0 && PlayerData.Leagues.Length > index)
		{
			SharedScrollListManager.ScrollToTop();
			m_LeagueIndex = index;
						
			SharedScrollListManager.Clear();
			League l = PlayerData.Leagues[index];
			if (l != null)
			{
				// Add the fights from oldest to newest (backwards through database list)
				for (int i = l.EventFights.Count - 1; i >= 0; i--)
				{
					LeagueEventFight leaf = l.EventFights[i];
					if (leaf != null)
						AddFight(l.FightLeagueID, leaf);
				}
			}
	
			//show appropriate title - if we add not for local league, then add the number of the fight to show how many fights the npc has had
			if (BalanceDatabase.GetLocalLeagueID() != l.FightLeagueID)
			{
				LocUtils.SetTranslatedStringOnUI(m_EventName, BalanceDatabase.GetLeagueNameTranslated(l.FightLeagueID) + " " + (l.EventNumber - 1).ToString(), true, false);
			}
			else
			{
				LocUtils.SetTranslatedStringOnUI(m_EventName, BalanceDatabase.GetLeagueNameTranslated(l.FightLeagueID), true, false);
			}
		}
	}
	
	/// <summary>
	/// Add a fight
	/// </summary>
	void AddFight(int fightLeagueID, LeagueEventFight leagueEventFight)
	{
		if (leagueEventFight!= null)
		{
			GameObject go = SharedScrollListManager.AddNewEntryToList(ref m_FightPrefab, "fight");
			if (go != null)
			{
				SimulatedFightEntry sfe = go.GetComponent<SimulatedFightEntry>();
				if (sfe != null)
				{
					sfe.SetFight(fightLeagueID, leagueEventFight);
				}
			}
		}
	}
	
	#endregion
	
}
