/*
 * Runs the hub screen: on Show it sends a finished game to the game over screen, advances certain
 * tutorial stages, repopulates the fighter and coach lists and picks the footer action. The footer
 * offers a pending dilemma first, then the month's fight, else ending the month, which may first
 * ask to book a fight and warn about having no coaches before PlayerData ends the month and saves.
 * Navigation methods only open other screens, some after setting a value on the target. After
 * Show, update notes or at most one tutorial nudge appear.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// The hub: the gym's fighters and coaches, the ways to every other screen and the month's main action.

public class MainScreen : ScreenBaseComponent
{
	public FightersHorizontalList	m_FightersList;
	public CoachesHorizontalList	m_CoachesList;

	public Button					m_InvestmentButton;

	public string					m_OptionsTitle = "Options";
	public string					m_NextMonthTitle = "NextMonthTitle";
	public string					m_TakeFightTitle = "MainScreenTakeFightTitle";
	public string					m_DilemmaTitle = "DilemmaButton";
	public string					m_BookFightQuery = "EndMonthBookFightQuery";
	public string					m_NoCoachWarning = "Tutorial/NoCoachWarning";
	public string					m_GymUpgradeUnlocked = "Tutorial/GymUpgradeUnlocked";
	public string					m_GymEquipmentNudge = "Tutorial/GymEquipmentNudgeMessage";
	public string					m_CorpSponsorNudge = "Tutorial/CorpSponsorNudgeMessage";
	public string					m_DebtNudge = "Tutorial/DebtNudgeMessage";
	public string					m_EasyModeNudge = "Tutorial/EasyModeNudgeMessage";

	public override void Show(EScreen screenReplacing)
	{
		// A game that is over (as a continued save can be) has the game over screen in place of the hub
		if (PlayerData.GameOver)
		{
			Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.GAME_OVER);
			return;
		}

		base.Show(screenReplacing);

		// Stages that only show their message on the hub
		if (TutorialManager.Stage == TutorialStage.Intro ||
			TutorialManager.Stage == TutorialStage.IncomeWillComeInNextFew_Part1 ||
			TutorialManager.Stage == TutorialStage.CoachSpecials_Details ||
			TutorialManager.Stage == TutorialStage.Complete ||
			TutorialManager.Stage == TutorialStage.SponsorFighter_FindSponsors)
		{
			TutorialManager.Advance();
		}

		Refresh();
		TutorialManager.Instance.ShowPointer();

		// Stage comparison uses the enum's order, so the button unlocks from
		// IncomeWillComeInNextFew_Part1 onwards.
		SetButtonInteractable(m_InvestmentButton, TutorialManager.Stage >= TutorialStage.IncomeWillComeInNextFew_Part1);

		RatingModal.ShowRatingBoxCheck();

		// Update notes and nudges are exclusive for one Show; nudges wait for a Show without
		// pending notes.
		if (PlayerData.NeedsToShowUpdateNotes)
		{
			UpdateNotesModal.Show();
		}
		else
		{
			DoNudgeCheck();
		}
	}

	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide(screenReplacingThis);

		// Leaving for the prospect list or fighter details advances only the matching tutorial
		// stages; other screens leave the stage alone.
		if ((TutorialManager.Stage == TutorialStage.Start || TutorialManager.Stage == TutorialStage.RecruitSecondFighter_Main) &&
			screenReplacingThis == EScreen.PROSPECT_LIST)
		{
			TutorialManager.Advance();
		}
		else if (TutorialManager.Stage == TutorialStage.SponsorFighter_Main && screenReplacingThis == EScreen.FIGHTER_DETAILS)
		{
			TutorialManager.Advance();
		}
	}

	public void Refresh()
	{
		if (m_FightersList != null)
		{
			m_FightersList.Populate();
		}
		if (m_CoachesList != null)
		{
			m_CoachesList.Populate();
		}

		ScreenHeaderControl.RefreshText();

		// Footer buttons are rebuilt only while IsVisible is true.
		if (IsVisible)
		{
			SetupFooterButtons();
		}
	}

	public override void SetupFooterButtons()
	{
		// A pending dilemma takes the action slot before the month's fight, so neither the fight
		// nor next month is offered until it is handled.
		if (PlayerData.EventManager.ActiveDilemma != null)
		{
			FooterButtonsControl.SetDoubleButtons(m_OptionsTitle, m_DilemmaTitle, ShowOptions, ShowDilemma, ColourPaletteType.STANDARD_BUTTON, ColourPaletteType.ACTION_BUTTON);
		}
		else if (PlayerData.HasFightThisMonth())
		{
			FooterButtonsControl.SetDoubleButtons(m_OptionsTitle, m_TakeFightTitle, ShowOptions, TakeFight, ColourPaletteType.STANDARD_BUTTON, ColourPaletteType.FIGHT_BUTTON);
		}
		else
		{
			FooterButtonsControl.SetDoubleButtons(m_OptionsTitle, m_NextMonthTitle, ShowOptions, NextMonth, ColourPaletteType.STANDARD_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
		}
	}

	#region Navigation

	public void ShowFighters()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.FIGHTERS_LIST);
	}

	public void ShowCoaches()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.COACHES_LIST);
	}

	public void ShowGym()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.GYM);
	}

	public void ShowRankings()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.LEAGUE_RANKINGS);
	}

	public void ShowReputation()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.REPUTATION);
	}

	public void ShowObjectives()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.OBJECTIVES);
	}

	public void ShowInvestment()
	{
		Singleton<ScreenFlowManager>.Instance.ShowInvestmentScreen();
	}

	public void ShowFightBookings()
	{
		// The flag is set before ShowScreen so the screen already has it when shown.
		UpcomingEventsScreen screen = Singleton<ScreenFlowManager>.Instance.FindScreenBaseForScreen(EScreen.UPCOMING_EVENTS) as UpcomingEventsScreen;
		if (screen != null)
		{
			screen.ShowAllFights = true;
		}
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.UPCOMING_EVENTS);
	}

	public void ShowMonthlyCosts()
	{
		MonthlyCostsScreen screen = Singleton<ScreenFlowManager>.Instance.FindScreenBaseForScreen(EScreen.MONTHLY_COSTS) as MonthlyCostsScreen;
		if (screen != null)
		{
			// Marks the hub as the screen that the costs screen replaced, before it is shown.
			screen.SetScreenReplaced(EScreen.MAIN);
		}
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MONTHLY_COSTS);
	}

	public void ShowOptions()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.OPTIONS_SCREEN);
	}

	#endregion

	#region Month actions

	public void ShowDilemma()
	{
		// Does nothing when no dilemma is active; otherwise the dilemma screen is set up before it
		// is shown.
		EventManager.CurrentDilemma dilemma = PlayerData.EventManager.ActiveDilemma;
		if (dilemma != null)
		{
			DilemmaScreen screen = Singleton<ScreenFlowManager>.Instance.FindScreenBaseForScreen(EScreen.DILEMMA) as DilemmaScreen;
			if (screen != null)
			{
				screen.Setup(dilemma);
			}
			Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.DILEMMA);
		}
	}

	public void TakeFight()
	{
		// With no fight this month nothing happens; otherwise the next fight is handed to the
		// poster screen before it opens.
		if (PlayerData.HasFightThisMonth())
		{
			if (TutorialManager.Stage == TutorialStage.FirstFight_Fight)
			{
				TutorialManager.Advance();
			}

			EventPosterScreen screen = Singleton<ScreenFlowManager>.Instance.FindScreenBaseForScreen(EScreen.EVENT_POSTER) as EventPosterScreen;
			if (screen != null)
			{
				screen.SetAgreement(PlayerData.GetNextFight());
			}
			Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.EVENT_POSTER);
		}
	}

	public void NextMonth()
	{
		// When a fighter still needs a booking, Yes opens that fighter's fight offers and the
		// month is not ended; No carries on to the coach check.
		PlayerFighterInfo fighter = PlayerData.GetFighterWithNoFightThatNeedsBooking();
		if (fighter != null)
		{
			string query = LocUtils.GetTermTranslationWithParameters(m_BookFightQuery, new List<string>() { fighter.NameFull });
			ModalWindow.ShowQuery(query, "No", CheckCoachesAndEndMonth, "Yes", delegate
			{
				Singleton<ScreenFlowManager>.Instance.ShowFightOffers(fighter, null);
			});
		}
		else
		{
			CheckCoachesAndEndMonth();
		}
	}

	void CheckCoachesAndEndMonth()
	{
		// The no-coach warning shows at most once, only after the tutorial and with zero coaches;
		// the flag is set first and the month ends from the message's Confirm callback.
		if (TutorialManager.Stage == TutorialStage.FINISHED && !TutorialManager.HasWarnedAboutCoaches && PlayerData.Coaches.Count == 0)
		{
			TutorialManager.HasWarnedAboutCoaches = true;
			ModalWindow.ShowMessage(m_NoCoachWarning, "Confirm", EndMonth, false);
		}
		else
		{
			EndMonth();
		}
	}

	void EndMonth()
	{
		if (TutorialManager.Stage == TutorialStage.FirstFight_EndMonth ||
			TutorialManager.Stage == TutorialStage.HireCoach_AdvanceMonth)
		{
			TutorialManager.Advance();
		}

		// Saving comes after EndOfMonth so the saved data holds the new month, and the month end
		// screen follows.
		PlayerData.EndOfMonth();
		PlayerData.Save();

		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MONTH_END_BULLET_POINTS);
	}

	/// The month end stack's step after the finances: game over, or the warning that it is coming.
	/// Returns false when neither applies and the stack goes on to the month end menu.
	public static bool ShowGameOverOrWarning()
	{
		// Game over is checked before the warning, so a finished game never shows the warning.
		if (PlayerData.GameOver)
		{
			Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.GAME_OVER);
			return true;
		}

		if (PlayerData.ShouldWarnAboutImpendingGameOver)
		{
			EndGameWarningScreen screen = Singleton<ScreenFlowManager>.Instance.FindScreenBaseForScreen(EScreen.END_GAME_WARNING) as EndGameWarningScreen;
			if (screen != null)
			{
				// The first value is 13 minus the current month, e.g. month 10 passes 3.
				screen.SetData(13 - PlayerData.Month, BalanceDatabase.GetMiscBalanceInt(-14777480, -10000), PlayerData.BankBalance);
			}
			Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.END_GAME_WARNING);
			return true;
		}

		return false;
	}

	#endregion

	void DoNudgeCheck()
	{
		// No nudge until the tutorial is finished, nudging is allowed and no modal is open.
		if (TutorialManager.Stage != TutorialStage.FINISHED || !PlayerData.CanNudge || ModalWindow.Showing)
		{
			return;
		}

		// At most one nudge per call, in this order; each flag is set before its message so that
		// nudge is never shown again.
		if (!TutorialManager.GymUpgradesUnlocked)
		{
			TutorialManager.GymUpgradesUnlocked = true;
			ModalWindow.ShowMessage(m_GymUpgradeUnlocked, "Confirm", null, false);
		}
		else if (!TutorialManager.GymEquipmentNudged && !PlayerData.HasGymEquipment())
		{
			TutorialManager.GymEquipmentNudged = true;
			ModalWindow.ShowMessage(m_GymEquipmentNudge, "Confirm", null, false);
		}
		else if (!TutorialManager.CorporateSponsorshipNudged && PlayerData.CurrentCorporateSponsor == null)
		{
			TutorialManager.CorporateSponsorshipNudged = true;
			ModalWindow.ShowMessage(m_CorpSponsorNudge, "Confirm", null, false);
		}
		else if (!TutorialManager.HasSeenDebtNudge && PlayerData.BankBalance < 0)
		{
			TutorialManager.HasSeenDebtNudge = true;
			// The debt nudge is a query whose second button opens the investment screen.
			ModalWindow.ShowQuery(m_DebtNudge, "Confirm", null, "OpenInvestmentScreen", ShowInvestment);
		}
		else if (!TutorialManager.HasSeenEasyModeNudge && !PlayerData.EasyMode &&
				 PlayerData.TeamRecord.Record.Losses > PlayerData.TeamRecord.Record.Wins)
		{
			TutorialManager.HasSeenEasyModeNudge = true;
			ModalWindow.ShowMessage(m_EasyModeNudge, "Confirm", null, false);
		}
		else
		{
			// When nothing applies the method returns before SetCantNudge, leaving nudging
			// allowed.
			return;
		}

		// After a nudge, nudging is blocked and that is saved at once.
		PlayerData.SetCantNudge();
		PlayerData.Save();
	}
}
