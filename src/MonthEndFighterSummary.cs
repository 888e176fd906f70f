/*
 * Builds the month-end list of what changed for each fighter, in the shared scroll list and titled
 * with the name of the month just ended. Show first works out which footer button to offer from
 * the screen it replaces. It then passes every fighter report to AddReport, which writes a name
 * line and then bullet rows cloned from the line prefab. The rows cover return from injury, injury
 * and ban lengths, league and rank moves, blocked improvements, level change and stat changes.
 * Reports with nothing to show are skipped. Hide closes the shared list, and the footer leads
 * either back to the month-end menu or on to the finance screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;

/// Allows the player to go back to the main menu or the finances

public class MonthEndFighterSummary : ScreenBaseComponent
{
	/// <summary>
	/// Prefab cloned for every bullet row; its FighterSummaryBulletPointEntry component is
	/// configured per row. If it is unset, AddReport returns at once, so not even the name lines
	/// are added.
	/// </summary>
	public GameObject						m_LinePrefab;
	
	/// <summary>
	/// Localisation term for the title; its single parameter is the previous month's name.
	/// </summary>
	public string							m_TitleTag = "MonthEndFighterSummaryTitle";
	
	public override bool SubMenu
	{
		get { return false; }
	}
	public override bool ShowDefaultScreenHeader
	{
		get { return false; }
	}
	
	/// <summary>
	/// True when opened from the month-end menu, which gives a Back button to that menu instead of
	/// Next to the finance screen.
	/// </summary>
	private bool							m_MonthEndVersion;
	
	public override void Show(EScreen screenReplacing)
	{
		base.Show(screenReplacing);
		
		// Must be set before SetupFooterButtons, which reads it.
		m_MonthEndVersion = (screenReplacing == EScreen.MONTH_END_MAIN_SCREEN);
		SetupFooterButtons();
		
		// The summary covers the month just ended, so the index wraps: Month 1 gives 0, which
		// becomes 12.
		int prevMonthIndex = PlayerData.Month - 1;
		if (prevMonthIndex <= 0)
		{
			prevMonthIndex = 12;
		}
		string monthName = LocUtils.GetMonthString(prevMonthIndex, false);
		
		List<string> paramList = new List<string>();
		paramList.Add(monthName);
		
		string title = LocUtils.GetTermTranslationWithParameters(m_TitleTag, paramList);
		SharedScrollListManager.Show(title, true, EScrollRectConfig.WithNoHeader, true);
		SharedScrollListManager.SetTitleStyle(TextStyleType.EVENT_TITLE);
		
		List<FighterReport> rep = PlayerData.FighterReports;
		for (int i = 0; i < rep.Count; ++i)
		{
			AddReport(rep[i]);
		}
	}
	
	/// <summary>
	/// True only when the report has outcomes and the fighter is currently drug banned or has
	/// injury months left. AddReport uses this to list such fighters even when HasChangesToReport
	/// is false. A null report or an unknown fighter gives false.
	/// </summary>
	private bool FighterWasInjuredOrBannedThisMonth(FighterReport rep)
	{
		if (rep == null)
		{
			return false;
		}
		
		if (rep.Outcomes.Count > 0)
		{
			PlayerFighterInfo pi = PlayerData.GetFighter(rep.FighterID);
			
			if (pi != null)
			{
				if (pi.DrugBanned || pi.MonthsOfInjuryRemaining > 0)
				{
					return (true);
				}
			}
		}
		
		return (false);
	}
	
	/// <summary>
	/// True only if the fighter exists and is flagged as returning from injury; an unknown id gives
	/// false.
	/// </summary>
	private bool FighterReadyForTraining(uint fighterId)
	{
		PlayerFighterInfo pi = PlayerData.GetFighter(fighterId);
		
		if (pi != null)
		{
			if (pi.ReturningFromInjury)
			{
				return (true);
			}
		} 
		
		return (false);
	}
	
	/// <summary>
	/// Adds one name line plus bullet rows for a report, in a fixed order: ready to return, injury
	/// length, ban length, league, rank, each blocked improvement, level, then each stat. Null
	/// reports, a missing prefab and unknown fighters add nothing.
	/// </summary>
	private void AddReport(FighterReport rep)
	{
		if (rep == null)
		{
			return;
		}
		
		if (m_LinePrefab == null)
		{
			return;
		}
		
		if (!rep.HasChangesToReport() && !FighterWasInjuredOrBannedThisMonth(rep))
		{
			return;
		}
		
		PlayerFighterInfo pi = PlayerData.GetFighter(rep.FighterID);
		if (pi != null)
		{
			// Injury takes priority over a ban, so a fighter who is both injured and banned gets
			// the injured name format. Either way the full name is the single parameter.
			string name = "{0}";
			if (pi.MonthsOfInjuryRemaining > 0)
			{
				name = "MonthEndNameInjuredFormat";
			}
			else if (pi.DrugBanned)
			{
				name = "MonthEndNameBannedFormat";
			}
			
			List<string> paramList = new List<string>();
			paramList.Add(pi.NameFull);
			
			name = LocUtils.GetTermTranslationWithParameters(name, paramList);
				
			SharedScrollListManager.AddTextLineToList(name);
			
			if (rep.ReadyToReturnFromInjury)
			{
				GameObject newObj = SharedScrollListManager.AddNewEntryToList(ref m_LinePrefab, "inj");
				if (newObj != null)
				{
					FighterSummaryBulletPointEntry entry = newObj.GetComponent<FighterSummaryBulletPointEntry>();
					if (entry != null)
					{
						entry.SetReadyToReturnFromInjury();
					}
				}
			}
			
			// Injury and ban length rows appear only when the report holds outcomes, so a fighter
			// still out from an earlier month with no new outcome gets no length row.
			if (rep.Outcomes.Count > 0)
			{
				if (pi.MonthsOfInjuryRemaining > 0)
				{
					GameObject newObj = SharedScrollListManager.AddNewEntryToList(ref m_LinePrefab, "inj");
					if (newObj != null)
					{
						FighterSummaryBulletPointEntry entry = newObj.GetComponent<FighterSummaryBulletPointEntry>();
						if (entry != null)
						{
							entry.SetInjuredLength(pi.MonthsOfInjuryRemaining);
						}
					}
				}
			
				if (pi.DrugBanTimeRemaining > 0)
				{
					GameObject newObj = SharedScrollListManager.AddNewEntryToList(ref m_LinePrefab, "ban");
					if (newObj != null)
					{
						FighterSummaryBulletPointEntry entry = newObj.GetComponent<FighterSummaryBulletPointEntry>();
						if (entry != null)
						{
							entry.SetDrugBanLength(pi.DrugBanTimeRemaining);
						}
					}
				}
			}
			
			// A league row is added only when the league actually differs.
			if (rep.LeagueChange != null && (rep.LeagueChange.NewLeague != rep.LeagueChange.OldLeague))
			{
				GameObject newObj = SharedScrollListManager.AddNewEntryToList(ref m_LinePrefab, "rank");
				if (newObj != null)
				{
					FighterSummaryBulletPointEntry entry = newObj.GetComponent<FighterSummaryBulletPointEntry>();
					if (entry != null)
					{
						entry.SetLeagueChange(rep.LeagueChange);
					}
				}
			}
			
			if (rep.RankChange != null)
			{
				// A rank row is added when the rank moved or the old rank is 0. For example, 3 to
				// 3 is skipped, while 0 to 5 or 0 to 0 is shown; the row also gets the fighter's
				// current league.
				if (rep.RankChange.OldRank != rep.RankChange.NewRank || rep.RankChange.OldRank == 0)
				{
					GameObject newObj = SharedScrollListManager.AddNewEntryToList(ref m_LinePrefab, "rank");
					if (newObj != null)
					{
						FighterSummaryBulletPointEntry entry = newObj.GetComponent<FighterSummaryBulletPointEntry>();
						if (entry != null)
						{
							entry.SetRankChange(rep.RankChange, pi.CurrentLeague);
						}
					}
				}
			}
			
			if (rep.CantImprove.Count > 0)
			{
				// One row for each entry in CantImprove.
				for (int i = 0; i < rep.CantImprove.Count; ++i)
				{
					GameObject newObj = SharedScrollListManager.AddNewEntryToList(ref m_LinePrefab, "rank");
					if (newObj != null)
					{
						FighterSummaryBulletPointEntry entry = newObj.GetComponent<FighterSummaryBulletPointEntry>();
						if (entry != null)
						{
							entry.SetCantImprove(rep.CantImprove[i]);
						}
					}
				}
			}
			
			if (rep.StatChanges.Count > 0)
			{
				// Works back from the current stats on a copy: each change lowers the copied stat
				// by (To - From) / 100, so a change from 250 to 300 reduces it by 0.5.
				FighterStats oldStats = new FighterStats(pi.Fighter.Stats);
				
				for (int i = 0; i < rep.StatChanges.Count; ++i)
				{
					FRStatChange sc = rep.StatChanges[i];
					if (sc != null)
					{
						oldStats.ReduceStat(sc.Stat, (sc.To - sc.From) / 100.0f);
					}
				}
				
				// Subtract the stat deltas to get what the stats and level were prior to the increases
				int oldLevel = oldStats.GetLevelImpl(true);
				int newLevel = pi.Fighter.Stats.GetLevelImpl(true);
				
				// A level row is shown only when the level changed and both levels are positive.
				if (newLevel != oldLevel && newLevel > 0 && oldLevel > 0)
				{
					GameObject newObj = SharedScrollListManager.AddNewEntryToList(ref m_LinePrefab, "lvl");
					if (newObj != null)
					{
						FighterSummaryBulletPointEntry entry = newObj.GetComponent<FighterSummaryBulletPointEntry>();
						if (entry != null)
						{
							entry.SetLevelChange(oldLevel, newLevel);
						}
					}
				}
			
				// Stat rows follow the level row, one for each non-null change.
				for (int i = 0; i < rep.StatChanges.Count; ++i)
				{
					FRStatChange sc = rep.StatChanges[i];
					if (sc != null)
					{
						GameObject newObj = SharedScrollListManager.AddNewEntryToList(ref m_LinePrefab, "stat");
						if (newObj != null)
						{
							FighterSummaryBulletPointEntry entry = newObj.GetComponent<FighterSummaryBulletPointEntry>();
							if (entry != null)
							{
								entry.SetStatChange(sc);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Closes the shared list before the base hide.
	/// </summary>
	public override void Hide(EScreen screenReplacingThis)
	{
		
		SharedScrollListManager.Hide(true);
		
		base.Hide(screenReplacingThis);
	}
	
	/// <summary>
	/// Offers one footer button, chosen by m_MonthEndVersion.
	/// </summary>
	public override void SetupFooterButtons()
	{
		if (m_MonthEndVersion)
		{
			FooterButtonsControl.SetLHSButtonFull("Back",
				new UnityAction(Exit),
				ColourPaletteType.NEGATIVE_BUTTON);
		}
		else
		{
			FooterButtonsControl.SetRHSButtonFull("Next", 
				new UnityAction(ExitShowFinanceScreen),
				ColourPaletteType.POSITIVE_BUTTON);
		}
	}
	
	private void ExitShowFinanceScreen()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.END_OF_MONTH);
	}
	
	private void Exit()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MONTH_END_MAIN_SCREEN);
	}
}
