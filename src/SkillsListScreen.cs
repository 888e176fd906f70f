/*
 * Shows a scrollable list of badges for either a fighter or a coach. A caller first runs
 * SetupFighterData or SetupCoachData, which store the badge IDs, the mode flag, the return screen
 * and any in-progress badges; Show then builds the list from that state. Badge rows come first,
 * then, only if there are in-progress badges, a title row followed by one row each. Hide clears
 * the in-progress badges and hides the shared list, and disables the fighter details canvas unless
 * that screen is the one taking over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One partly earned badge: its ID, progress value and coach name, handed whole to
/// InProgressBadgeEntry.SetProgress.
/// </summary>
public class InProgressBadge
{
	public int m_Badge;
	public float m_Progress;
	public string m_CoachName;

	public InProgressBadge(int badge, float prog, string coach)
	{
		m_Badge = badge;
		m_Progress = prog;
		m_CoachName = coach;
	}
}

/// <summary>
/// Fighter and Coach Screens
/// </summary>
public class SkillsListScreen : ScreenBaseComponent
{
	#region Public and exposed variables
	
	public string m_NameFormatTag = "SkillsListTitleFormat";
	public string m_InProgressTitle = "SkillsInProgressTitle";
	public string m_FighterDetailsSkillsList = "FighterDetailsSkillsList";

	public GameObject m_EntryPrefab;
	public GameObject m_LineOfTextPrefab;
	public GameObject m_InProgressPrefab;
	public GameObject m_CoachSkillFightersCanLearnPrefab;



	#endregion
	
	#region Private variables
	
	/// <summary>
	/// Picks the scroll list config, the help tag and whether coach-only prefabs may be used; only
	/// the two Setup methods change it.
	/// </summary>
	bool m_IsFighter = true;

	/// <summary>
	/// Screen that ReturnToPreviousScreen goes back to, stored by whichever Setup method ran last.
	/// </summary>
	EScreen m_ReturnScreen;

	List<int> m_Badges;
	bool m_IsFemaleFighter;
	const string COACH_HELP_STRING = "CoachDetails";	
	/// <summary>
	/// Filled only in fighter mode and emptied by Hide and by coach setup, so coach lists never
	/// show in-progress rows.
	/// </summary>
	List <InProgressBadge> m_InProgressBadges = new List<InProgressBadge>();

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
			return false;
		}
	}

	public override string HelpTextTag
	{
		get
		{
			if (m_IsFighter)
				return m_FighterDetailsSkillsList;
			else
				return COACH_HELP_STRING;
		}
	}

	public override void Show(EScreen screenReplacing)
	{
		base.Show(screenReplacing);

		if (!m_IsFighter)
		{
			SharedScrollListManager.Show(string.Empty, true, EScrollRectConfig.CoachSkillsList);
		}
		else
		{
			SharedScrollListManager.Show(string.Empty, true, EScrollRectConfig.FighterSkillsList);
		}
		
		// Stays null until a Setup method receives a non-null fighter or coach, in which case no
		// badge rows are added.
		if (m_Badges != null)
		{		
			for (int i = 0; i < m_Badges.Count; i++)
			{
				AddBadgeEntry(m_Badges[i]);
			}
		}

		if (m_InProgressBadges != null && m_InProgressBadges.Count > 0)
		{
			AddInProgressTitle();
			for (int i = 0; i < m_InProgressBadges.Count; i++)
			{
				AddInProgressBadge(m_InProgressBadges[i]);
			}
		}


	}


	void AddInProgressTitle()
	{
		if (m_LineOfTextPrefab != null && SharedScrollListManager.ContentHolder != null)
		{
			GameObject go = SharedScrollListManager.AddNewEntryToList(ref m_LineOfTextPrefab, "title");
			if (go != null)
			{
				LineOfTextEntry lote = go.GetComponent<LineOfTextEntry>();
				if (lote != null)
					lote.SetText(m_InProgressTitle);
			}
		}

	}

	void AddInProgressBadge(InProgressBadge badge)
	{
		if (badge != null && m_InProgressPrefab != null && SharedScrollListManager.ContentHolder != null)
		{
			GameObject go = SharedScrollListManager.AddNewEntryToList(ref m_InProgressPrefab, "title");
			if (go != null)
			{
				InProgressBadgeEntry lote = go.GetComponent<InProgressBadgeEntry>();
				if (lote != null)
				{
					lote.SetProgress(badge);
				}
			}
		}
	}
	
	public override void Hide(EScreen screenReplacingThis)
	{
		// Leaving for the fighter details screen keeps its canvas on; leaving for any other screen
		// disables it so it does not remain visible underneath.
		if (screenReplacingThis != EScreen.FIGHTER_DETAILS)
		{
			HideFighterDetails();
		}
		base.Hide(screenReplacingThis);

		SharedScrollListManager.Hide();

		m_InProgressBadges.Clear();
	}
	
	void HideFighterDetails()
	{
		ScreenBaseComponent fighterDetailsScreen = ScreenFlowManager.Instance.FindScreenBaseForScreen(EScreen.FIGHTER_DETAILS);
		if (fighterDetailsScreen != null)
		{
			fighterDetailsScreen.SetCanvasEnabled(false);
		}
	
	}
		

	/// <summary>
	/// Closes the skills list screen and returns to the coach or fighter details screen they came from
	/// </summary>
	void ReturnToPreviousScreen()
	{
		// Shows the return screen before disabling the fighter details canvas, and only does so
		// when the return screen is something else.
		ScreenFlowManager.Instance.ShowScreen(m_ReturnScreen);
		if (m_ReturnScreen != EScreen.FIGHTER_DETAILS)
		{
			HideFighterDetails();
		}
	
	}
	
	#region implemented abstract members of ScreenBaseComponent
	
	public override void SetupFooterButtons ()
	{
	}
	
	#endregion
	
	/// <summary>
	/// Show the badge info screen for a fighter
	/// </summary>
	public void SetupFighterData(PlayerFighterInfo fighter, EScreen returnScreen)
	{

		// A null fighter leaves every stored value from the previous setup in place.
		if (fighter != null)
		{
			m_ReturnScreen = returnScreen;
			m_Badges = fighter.Fighter.Badges;
			m_IsFighter = true;

			m_IsFemaleFighter = fighter.IsFemaleFighter();

			m_InProgressBadges = PlayerData.GetInProgressBadgesForFighter(fighter.Fighter.ID);

		}
		
	}
	
	/// <summary>
	/// Show the badge info screen for a coach
	/// </summary>
	public void SetupCoachData(Coach coach, EScreen returnScreen)
	{
		if (coach != null)
		{
			
			m_ReturnScreen = returnScreen;
			m_Badges = coach.Badges;
			m_IsFighter = false;
			m_InProgressBadges.Clear();
		}
		

	}
	
	/// <summary>
	/// Add a badge entry to the list
	/// </summary>
	void AddBadgeEntry(int badgeID)
	{		
		if (m_EntryPrefab != null && SharedScrollListManager.ContentHolder != null)
		{		
			Badge badge = BalanceDatabase.Badges.GetBadge(badgeID);
			if (badge != null)
			{
				GameObject go = null;
				// Only coach badges with CanPassOn use the separate prefab; in fighter mode every
				// badge uses m_EntryPrefab.
				if (!m_IsFighter && badge.CanPassOn == true)
				{
					go = SharedScrollListManager.AddNewEntryToList(ref m_CoachSkillFightersCanLearnPrefab, "badgeEntry");
				}
				else
				{
					go = SharedScrollListManager.AddNewEntryToList(ref m_EntryPrefab, "badgeEntry");
				}
				if (go != null)
				{
					BadgeInfoListEntry bile = go.GetComponent<BadgeInfoListEntry>();
					if (bile != null)
					{
						// m_IsFemaleFighter is set only by fighter setup, so in coach mode it
						// keeps the last fighter's value.
						bile.SetBadge(badge, m_IsFighter, m_IsFemaleFighter);
					}
				}
			}
		}
	}
	
	#endregion
	
}
