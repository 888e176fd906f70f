/*
 * Shows a scrollable list of sponsor options in one of two modes: corporate sponsors for the gym,
 * or sponsors for one player fighter. Callers pick the mode with SetupForGym or SetupFighterData
 * before Show, which uses m_ForGym to choose the list title, scroll config and which entries to
 * add. Each entry's button is wired to a select method that applies the choice at once when
 * nothing is currently held or the same sponsor is picked again; otherwise it asks for
 * confirmation in a modal query. After a choice the screen moves back to the fighter details or
 * gym screen. During one tutorial stage it points at the list and swaps the Back button for a
 * message.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System.Collections.Generic;

/// <summary>
/// Screen for maintaining the sponsors for this fighters
/// </summary>
public class SponsorsListScreen : ScreenBaseComponent
{
	#region Public and exposed variables
	
	public GameObject m_EntryPrefab;
	public GameObject m_CorporateEntryPrefab;

	public string m_TitleTag = "SponsorsListTitle";
	public string m_CorporateTitleTag = "SponsorsListCorporateTitle";

	const string DISABLED_MSG = "Tutorial/FighterSponsorship_Sponsors_BackDisabled";

	PlayerFighterInfo m_FighterFor;
	/// <summary>
	/// Defaults to true, so a screen shown without any setup call lists corporate sponsors.
	/// SetupFighterData sets it false and SetupForGym sets it back.
	/// </summary>
	bool m_ForGym = true;
	/// <summary>
	/// Taken from the fighter in SetupFighterData and used only to mark the matching entry as
	/// current. If that call gets a null fighter, the earlier value is kept.
	/// </summary>
	int m_CurrentSponsor;
	
	#endregion
	
	#region Private variables
	#endregion
	
	#region Public functions
	
	public override bool SubMenu
	{
		get
		{
			return true;
		}
	}
	
	public override bool ShowDefaultScreenHeader
	{
		get
		{
			// The default header is shown only in gym mode.
			return m_ForGym;
		}
	}
	
	public override void Show(EScreen screenReplacing)
	{
		base.Show(screenReplacing);

		SharedScrollListManager.Show(m_ForGym ? m_CorporateTitleTag : m_TitleTag, false, m_ForGym ? EScrollRectConfig.CorporateSponsorsListScreen : EScrollRectConfig.SponsorsListScreen);
		
		if (m_ForGym)
		{
			AddGymSponsors();
		}
		else
		{
			// In fighter mode with no fighter set, Show leaves the list empty.
			if (m_FighterFor != null)
				AddSponsorPossibilities();
		}
	}
	
	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide(screenReplacingThis);

		SharedScrollListManager.Hide();
	}

	/// <summary>
	/// Clears only the fighter; m_ForGym and m_CurrentSponsor keep their values until the next
	/// setup call.
	/// </summary>
	void Cleanup()
	{
		m_FighterFor = null;
	}
	
	void ReturnToFighterScreen()
	{
		ScreenFlowManager.Instance.ShowScreen(EScreen.FIGHTER_DETAILS);
		Cleanup();
	}

	void ReturnToGymScreen()
	{
		ScreenFlowManager.Instance.ShowScreen(EScreen.GYM);
		Cleanup();
	}
	
	#region implemented abstract members of ScreenBaseComponent
	
	public override void SetupFooterButtons ()
	{
		if (!m_ForGym)
		{		
			FooterButtonsControl.SetLHSButtonFull("Back", ReturnToFighterScreen, ColourPaletteType.NEGATIVE_BUTTON);
		}

		else
		{		
			FooterButtonsControl.SetLHSButtonFull("Back", ReturnToGymScreen, ColourPaletteType.NEGATIVE_BUTTON);
		}
	}
	
	#endregion
	
	/// <summary>
	/// Set this screen up for choosing a fighter's sponsors. Note that currentSponsor will be set, but not applied to the fighter.
	/// </summary>
	public void SetupFighterData(PlayerFighterInfo fighter)
	{
		m_FighterFor = fighter;
		if (m_FighterFor != null)
		{
			m_CurrentSponsor = m_FighterFor.GetSponsorID();
		}
		m_ForGym = false;
	}
	
	public void SetupForGym()
	{
		m_ForGym = true;
	}

	/// <summary>
	/// go through each sponsor available to this fighter and add it to the screen list
	/// </summary>
	void AddSponsorPossibilities()
	{
		if (m_EntryPrefab != null && m_EntryPrefab && SharedScrollListManager.ContentHolder != null)
		{

			// In the sponsor tutorial stage the pointer is aimed at the scroll list so the player
			// picks an entry.
			if (TutorialManager.Stage == TutorialStage.SponsorFighter_Sponsors)
			{
				TutorialPointerControl.Instance.SetTargetForPointer(TutorialPointer.Down, SharedScrollListManager.ScrollRectTransform);
			}

			List<Pair<int, int>> divisions = BalanceDatabase.Sponsors.GetAvailableSponsorsForFighter(m_FighterFor); 

			// A null result from the database adds nothing rather than throwing.
			for (int i = 0 ; divisions != null && i < divisions.Count; i++)
			{
				AddSponsorOption(divisions[i]);
			}				
		}
	}
	
	void AddGymSponsors()
	{
		if (m_EntryPrefab != null && m_EntryPrefab && SharedScrollListManager.ContentHolder != null)
		{
			List<Pair<int, int>> divisions = PlayerData.GetAvailableCorporateSponsors(); 
			for (int i = 0 ; i < divisions.Count; i++)
			{
				AddGymSponsorOption(divisions[i]);
			}				
		}
	}

		
	void ConfirmSelectSponsor(Pair<int,int> sponsorOption)
	{
		if (sponsorOption != null && m_FighterFor != null)
		{
			// First is the sponsor ID, the same value compared with GetSponsorID elsewhere; Second
			// is passed through unchanged.
			m_FighterFor.SetSponsor(sponsorOption.First, sponsorOption.Second);
		}

		// The tutorial is advanced before the fighter details screen is shown, and the pointer is
		// shown only after that screen change.
		if (TutorialManager.Stage == TutorialStage.SponsorFighter_Sponsors)
		{
			TutorialManager.Advance();
			ScreenFlowManager.Instance.ShowScreen(EScreen.FIGHTER_DETAILS);
			TutorialManager.Instance.ShowPointer();
		}
		else
		{
			ScreenFlowManager.Instance.ShowScreen(EScreen.FIGHTER_DETAILS);
		}
		Cleanup();
	}


	/// <summary>
	/// Assign this sponsor 
	/// </summary>
	void SelectSponsor(Pair<int, int> sponsorOption)
	{
		// No confirmation when the fighter has no sponsor (ID 0) or picks the current one again.
		// With current sponsor 3, picking 3 applies at once, while picking 5 opens the query.
		if (m_FighterFor.GetSponsorID() == 0 || sponsorOption.First == m_FighterFor.GetSponsorID())
		{
			ConfirmSelectSponsor(sponsorOption);
		}
		else
		{
			string warningMessage = LocUtils.GetTermTranslationWithParameters("SponsorChangeQuery", new List<string>(){m_FighterFor.GetSponsorName(), BalanceDatabase.Sponsors.GetSponsorName(sponsorOption.First)}, false);
			// "No" has no callback, so declining leaves the sponsor unchanged and keeps this
			// screen open.
			ModalWindow.ShowQuery(warningMessage, "No", null, "Yes", 
				delegate()
				{
					ConfirmSelectSponsor(sponsorOption);
				});
			
		}
	}

	void SelectCorporateSponsor(Pair<int, int> sponsorOption)
	{
		if (PlayerData.CorporateSponsorID == 0 || sponsorOption.First == PlayerData.CorporateSponsorID)
		{
			PlayerData.SetCorporateSponsor(sponsorOption.First, sponsorOption.Second);
			ScreenFlowManager.Instance.ShowScreen(EScreen.GYM);
			Cleanup();
		}
		else
		{
			CorporateSponsor currentSponsor = PlayerData.CurrentCorporateSponsor;
			CorporateSponsor newSponsor = BalanceDatabase.CorporateSponsors.GetCorporateSponsor(sponsorOption.First);

			// If either sponsor record can't be found there are no names for the query, so the
			// change is applied without asking.
			if (currentSponsor != null && newSponsor != null)
			{
				string warningMessage = LocUtils.GetTermTranslationWithParameters("SponsorChangeQuery", new List<string>(){currentSponsor.Name, newSponsor.Name}, false);
				ModalWindow.ShowQuery(warningMessage, "No", null, "Yes", 
					delegate()
					{
						PlayerData.SetCorporateSponsor(sponsorOption.First, sponsorOption.Second);
						ScreenFlowManager.Instance.ShowScreen(EScreen.GYM);
					});
			}
			else
			{
				PlayerData.SetCorporateSponsor(sponsorOption.First, sponsorOption.Second);
				ScreenFlowManager.Instance.ShowScreen(EScreen.GYM);
				Cleanup();
			}
		}
	}

	/// <summary>
	/// Adds a sponsor option.
	/// </summary>
	RectTransform AddSponsorOption(Pair<int, int> sponsorOption)
	{
		if (m_EntryPrefab != null && SharedScrollListManager.ContentHolder != null)
		{
			Sponsor sponsor = BalanceDatabase.Sponsors.GetSponsor(sponsorOption.First);
			if (sponsor != null)
			{
				GameObject go = SharedScrollListManager.AddNewEntryToList(ref m_EntryPrefab, "sponsorEntry");
				if (go != null)
				{		
					SponsorListEntry sle = go.GetComponent<SponsorListEntry>();
					if (sle != null)
					{
						// The entry is flagged as current when its ID matches m_CurrentSponsor;
						// the fighter's current league is passed so the entry can show
						// league-specific details.
						sle.SetSponsor(sponsorOption.First, sponsorOption.Second, sponsorOption.First == m_CurrentSponsor, m_FighterFor.CurrentLeague);
						
						Button b = sle.GetComponent<Button>();
						if (b != null)
						{
							// Removes any listeners already on the button so a click selects only
							// this option.
							b.onClick.RemoveAllListeners();
							b.onClick.AddListener(delegate{
								SelectSponsor(sponsorOption);
							});
						}
					}					
					// The RectTransform is returned even when no SponsorListEntry was found; null
					// comes back only when nothing was added.
					return go.GetComponent<RectTransform>();
				}
			}
		}
		return null;
	}
	
	
	void AddGymSponsorOption(Pair<int, int> sponsorOption)
	{
		if (m_CorporateEntryPrefab != null && SharedScrollListManager.ContentHolder != null)
		{
			CorporateSponsor sponsor = BalanceDatabase.CorporateSponsors.GetCorporateSponsor(sponsorOption.First);
			if (sponsor != null)
			{
				GameObject go = SharedScrollListManager.AddNewEntryToList(ref m_CorporateEntryPrefab, "corpSponsorEntry");
				if (go != null)
				{		
					CorporateSponsorListEntry csle = go.GetComponent<CorporateSponsorListEntry>();
					if (csle != null)
					{
						csle.SetSponsor(sponsorOption.First, sponsorOption.Second, sponsorOption.First == PlayerData.CorporateSponsorID);
						Button b = csle.GetComponent<Button>();
						if (b != null)
						{
							b.onClick.RemoveAllListeners();
							b.onClick.AddListener(delegate{
								SelectCorporateSponsor(sponsorOption);
							});
						}
					}					
				}
			}
		}
	}

	void ShowButtonDisabledMessage()
	{
		ModalWindow.ShowMessage(DISABLED_MSG, "Confirm", null);
	}

	/// <summary>
	/// Changes apply only during the sponsor tutorial stage; there the Back button shows a message
	/// instead of leaving.
	/// </summary>
	public override void ApplyTutorialRequirements()
	{
		if (TutorialManager.Stage == TutorialStage.SponsorFighter_Sponsors)
		{
			base.ApplyTutorialRequirements();

			FooterButtonsControl.SetLHSButtonFull("Back", ShowButtonDisabledMessage, ColourPaletteType.NEGATIVE_BUTTON);
		}
	}

	#endregion
	
}
