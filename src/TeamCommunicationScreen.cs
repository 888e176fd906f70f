/*
 * Month-end screen that, on Show, adds a message entry to the shared scroll list for each player
 * fighter and each coach with something to raise. Static predicates decide who speaks, and
 * ShouldShowScreen runs the same tests so callers can skip the screen when nobody would get an
 * entry. Created entries are kept in two lists so the filter handlers can show fighters, coaches
 * or both.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using I2.Loc;

public class TeamCommunicationScreen : ScreenBaseComponent
{
	public GameObject m_CommunicationPrefab;
	public TripleButtonOptionsContainer m_Options;

	/// <summary>
	/// Filled by SpeakForFighters and SpeakForCoaches; the ShowAll, ShowFighters and ShowCoaches
	/// filters toggle every object in them.
	/// </summary>
	public List<GameObject> m_FighterEntries = new List<GameObject>();
	public List<GameObject> m_CoachEntries = new List<GameObject>();

	public string m_TitleTag = "TeamCommunicationTitle";

    public override bool ShowDefaultScreenHeader
    {
        get { return false; }
    }
	public override bool SubMenu
	{
		get { return true; }
	}

	public override void Show(EScreen screenReplacing)
	{
		base.Show (screenReplacing);

		SharedScrollListManager.Show(m_TitleTag, true, EScrollRectConfig.TeamCommunication, true);
		SharedScrollListManager.SetTitleStyle(TextStyleType.EVENT_TITLE);

		// Puts the option selection back on index 0 and refreshes its highlight each time the
		// screen opens.
		if ( m_Options != null )
		{
			m_Options.m_InitialSelected = 0;
			m_Options.m_CurrentSelected = 0;
			m_Options.RefreshSelectionColour();
		}

		SpeakForFighters();
		SpeakForCoaches();

	}

	/// <summary>
	/// Returns true at the first fighter that passes the test; an empty roster gives false.
	/// </summary>
	private static bool DoFightersHaveAnythingToSay()
	{
		List<PlayerFighterInfo> fighters = PlayerData.Fighters;
		for ( int i=0 ; i<fighters.Count ; i++ )
		{
			PlayerFighterInfo fighter = fighters[i];
			if ( DoesFighterHaveSomethingToSay(fighter) )
			{
				return true;
			}
		}

		return false;
	}

	private static bool DoCoachesHaveAnythingToSay()
	{
		List<Coach> coaches = PlayerData.Coaches;
		for ( int i=0 ; i<coaches.Count ; i++ )
		{
			if ( DoesCoachHaveSomethingToSay(coaches[i]) )
			{
				return true;
			}
		}

		return false;
	}

	public static bool ShouldShowScreen()
	{
		return DoFightersHaveAnythingToSay() || DoCoachesHaveAnythingToSay();
	}

	/// <summary>
	/// A fighter speaks when it has no sponsor (Sponsor 0), is unhappy with its contract
	/// percentage, or has happiness below 0.5. The percentage out value is discarded, and null
	/// gives false.
	/// </summary>
	private static bool DoesFighterHaveSomethingToSay(PlayerFighterInfo fighter)
	{
		if ( fighter != null )
		{
			float unused = 0.0f;
			if ( fighter.Sponsor == 0 || !fighter.IsHappyWithContractPercentage(out unused) || fighter.Happiness < 0.5f )
			{
				return true;
			}
		}

		return false;
	}

	private void SpeakForFighters()
	{
		if ( m_CommunicationPrefab != null )
		{
			List<PlayerFighterInfo> fighters = PlayerData.Fighters;
			for ( int i=0 ; i<fighters.Count ; i++ )
			{
				PlayerFighterInfo fighter = fighters[i];
				if ( DoesFighterHaveSomethingToSay(fighter) )
				{
					// Entries are only made when the prefab is set, and a null entry from the list
					// manager is neither filled nor tracked.
					GameObject fighterListEntry = SharedScrollListManager.AddNewEntryToList(ref m_CommunicationPrefab, "fighterTweet", true);
					if ( fighterListEntry != null )
					{
						TeamCommunicationEntry entryScript = fighterListEntry.GetComponent<TeamCommunicationEntry>();
						if ( entryScript != null )
						{
							entryScript.SaySomething(fighters[i]);
						}

						m_FighterEntries.Add(fighterListEntry);
					}
				}
			}
		}
	}

	/// <summary>
	/// A coach speaks when its contract is near its end, or when any fighter report lists a badge
	/// whose CoachName equals this coach's Name. Matching is by name, so coaches sharing a name
	/// share badges.
	/// </summary>
	private static bool DoesCoachHaveSomethingToSay(Coach coach)
	{
		if ( coach != null )
		{
			if (coach.IsComingToEndOfContract())
			{
				return true;
			}

			string coachName = coach.Name;
            List<FighterReport> reports = PlayerData.FighterReports;
			for ( int i=0 ; i<reports.Count ; i++ )
			{
				FighterReport report = reports[i];
				if ( report != null )
				{
					List<FRBadgeEarned> badgesEarned = report.BadgesAwarded;
					for ( int j=0 ; j<badgesEarned.Count ; j++ )
					{
						FRBadgeEarned badge = badgesEarned[j];
						if ( badge != null && badge.CoachName == coachName )
						{
							return true;
						}
					}
				}
			}
		}

		return false;
	}

	private void SpeakForCoaches()
	{
		if ( m_CommunicationPrefab != null )
		{
			List<Coach> coaches = PlayerData.Coaches;
			for ( int i=0 ; i<coaches.Count ; i++ )
			{
				if ( DoesCoachHaveSomethingToSay(coaches[i]) )
				{
					GameObject coachListEntry = SharedScrollListManager.AddNewEntryToList(ref m_CommunicationPrefab, "coachTweet", true);
					if ( coachListEntry != null )
					{
						TeamCommunicationEntry entryScript = coachListEntry.GetComponent<TeamCommunicationEntry>();
						if ( entryScript != null )
						{
							entryScript.SaySomething(coaches[i]);
						}

						m_CoachEntries.Add(coachListEntry);
					}
				}
			}
		}
	}

	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide (screenReplacingThis);

		SharedScrollListManager.Hide(true);
	}

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetRHSButtonFull("Back", Exit, ColourPaletteType.POSITIVE_BUTTON);
    }

	/// <summary>
	/// Back always returns to the month-end main screen.
	/// </summary>
	private void Exit()
	{
		ScreenFlowManager.Instance.ShowScreen(EScreen.MONTH_END_MAIN_SCREEN);
	}

	/// <summary>
	/// Each filter handler sets the active state of both entry lists and scrolls to the top; null
	/// lists and null entries are skipped.
	/// </summary>
	public void ShowAll()
	{
		SetListVisible(m_FighterEntries, true);
		SetListVisible(m_CoachEntries, true);
		SharedScrollListManager.ScrollToTop();
	}
	public void ShowFighters()
	{
		SetListVisible(m_FighterEntries, true);
		SetListVisible(m_CoachEntries, false);
		SharedScrollListManager.ScrollToTop();
	}
	public void ShowCoaches()
	{
		SetListVisible(m_FighterEntries, false);
		SetListVisible(m_CoachEntries, true);
		SharedScrollListManager.ScrollToTop();
	}

	private void SetListVisible(List<GameObject> objects, bool b)
	{
		if ( objects != null )
		{
			for ( int i=0 ; i<objects.Count ; ++i )
			{
				if ( objects[i] != null )
				{
					objects[i].SetActive(b);
				}
			}
		}
	}
}
