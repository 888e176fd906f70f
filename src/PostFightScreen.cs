/*
 * Settles a player fighter's purse after a bout and then records the result. SetupScreen takes the
 * bout agreement and outcome, applies title-fight effects to popularity, happiness and league
 * reputation, and builds the income breakdown from fees, merchandise (CalculateMerchandiseCut),
 * performance bonus, sponsorship and any weight-miss adjustment. It then subtracts travel,
 * accommodation and coach costs, credits the gym's share to the player and fills the text fields.
 * The agreement, outcome and bonus are kept in private fields that ProgressToNextScreen reads when
 * the footer Confirm button is pressed; that method updates records, streak objectives, belts and
 * fight history, then opens the feedback screen. SetupScreen must therefore run before Confirm is
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using I2.Loc;

public class PostFightScreen : ScreenBaseComponent
{
    // Text objects for breakdown
    public TextMeshProUGUI m_ShowFee;
    public TextMeshProUGUI m_WinFee;
    public TextMeshProUGUI m_Merchandising;
    public TextMeshProUGUI m_PerformanceBonus;
    public TextMeshProUGUI m_Sponsorship;

    /// <summary>
    /// m_FighterTotal shows income after the weight-miss adjustment; m_DeductionTitle and
    /// m_DeductionAmount are only activated when either fighter missed weight.
    /// </summary>
    public TextMeshProUGUI m_FighterTotal;
    public TextMeshProUGUI m_DeductionAmount;
    public TextMeshProUGUI m_DeductionTitle;

    /// <summary>
    /// Camp costs are read straight from the agreement, and m_Deductions shows their sum.
    /// </summary>
    public TextMeshProUGUI m_Travel;
    public TextMeshProUGUI m_Accomodation;
    public TextMeshProUGUI m_Coaches;
    public TextMeshProUGUI m_Deductions;

    /// <summary>
    /// Filled from the gym split at the end of SetupScreen; exactly one of the two holder objects
    /// is active, and m_GymLoss with m_GymLossTitle is only enabled when the fighter's total does
    /// not exceed the camp costs.
    /// </summary>
    public TextMeshProUGUI m_FighterTotalAdjusted;
    public TextMeshProUGUI m_GymCut;
    public TextMeshProUGUI m_GymLoss;
    public TextMeshProUGUI m_GymPercent;
    public GameObject m_FighterCannotCoverCostsHolder;
    public GameObject m_FighterCanCoverCostsHolder;
    public TextMeshProUGUI m_FighterCanCoverCosts;
    public TextMeshProUGUI m_FighterCannotCoverCosts;
    public TextMeshProUGUI m_GymLossTitle;

    /// <summary>
    /// Localisation term set directly onto m_GymPercent with no parameters.
    /// </summary>
    public string m_GymCutFormatString = "PostFightGymPercentage";
    public string m_GymCutTakeHalf = "PostFightGymTakeHalf";

    /// <summary>
    /// Term hashed into the badge given to a fighter who loses a title defence in
    /// ProgressToNextScreen.
    /// </summary>
    private const string EX_CHAMP_BADGE = "FB_EXCHAMP";
    /// <summary>
    /// Terms for the split explanation; the cover-costs term takes fighterName and gymPercent
    /// parameters, and both are resolved with the fighter's gender.
    /// </summary>
    const string FIGHTER_CAN_COVER_COSTS = "PostFightCoverCostsFormat";
    const string FIGHTER_CANNOT_COVER_COSTS = "PostFightCannotCoverCosts";

	/// <summary>
	/// Copied from SetupScreen's arguments so ProgressToNextScreen acts on the same bout after
	/// Confirm; m_FighterInfo is looked up from the agreement's player fighter ID and may be null.
	/// </summary>
	private BoutAgreement m_AgreementData = null;
	private bool m_WonFight = false;
	private EFightResult m_ResultType;
	private int m_PerformanceBonusVal = 0;
	private float m_FighterPopularityChange = 0;
	private PlayerFighterInfo m_FighterInfo = null;

    public override bool SubMenu
    {
        get { return true; }
    }

    public override bool ShowDefaultScreenHeader
    {
        get { return false; }
    }

    /// <summary>
    /// Besides filling the UI, this changes game state (WonLastFight, LastOpponentID, popularity,
    /// happiness, league reputation, player income), so each call applies those changes again.
    /// agreement must not be null, because its PlayersFighterID is read before any check.
    /// </summary>
    public void SetupScreen( BoutAgreement agreement, bool wonFight, EFightResult resultType, int performanceBonus, float fighterPopChange )
    {
		m_AgreementData = agreement;
        m_WonFight = wonFight;
		m_FighterInfo = PlayerData.GetFighter( m_AgreementData.PlayersFighterID );
		m_ResultType = resultType;
		m_PerformanceBonusVal = performanceBonus;
		m_FighterPopularityChange = fighterPopChange;

		// With no fighter found, no breakdown is shown and nothing is earned, but the tweet and
		// rating steps below still run.
		if (m_FighterInfo != null)
		{
			m_FighterInfo.WonLastFight = wonFight;
            m_FighterInfo.LastOpponentID = agreement.OpponentID;

			int showFee = m_FighterInfo.GetShowFee(agreement.CardPlacement);
			// A loss pays no win fee; the show fee is paid either way, its size set by card
			// placement.
			int winFee = wonFight ? m_FighterInfo.GetWinFee(agreement.CardPlacement) : 0;

            // Title fight bonus
            if(m_AgreementData.IsTitleFight && m_WonFight)
            {
                // Winning a title fight scales both fees by a balance-data multiplier, rounded to
                // nearest; for example with 2.0, a 1500 show fee becomes 3000.
                float titleFightMultiplier = BalanceDatabase.GetMiscBalanceFloat(1306286466, 2.0f);
                showFee = Mathf.RoundToInt(showFee * titleFightMultiplier);
                winFee = Mathf.RoundToInt(winFee * titleFightMultiplier);

                // Only a newly won belt, not a successful defence, raises popularity, happiness
                // and league reputation; the branch below removes the same balance amounts, but
                // only for a lost defence.
                if(!m_AgreementData.WasTitleDefence)
                {
                    // Increase popularity and happiness
                    m_FighterInfo.Popularity += BalanceDatabase.GetMiscBalanceFloat(-386044025, 0.2f);
                    float newHappiness = m_FighterInfo.Happiness + BalanceDatabase.GetMiscBalanceFloat(-523000445, 0.2f);
                    m_FighterInfo.RelationshipTracking.SetHappinessPercentage(newHappiness);

                    // Player rep increase
                    PlayerData.ModifyLeagueReputation(m_AgreementData.LeagueID, BalanceDatabase.GetMiscBalanceFloat(276903708, 0.2f));
                }
            }
            else if (m_AgreementData.IsTitleFight && m_AgreementData.WasTitleDefence && m_WonFight == false)
            {
                // Popularity and happiness loss
                m_FighterInfo.Popularity -= BalanceDatabase.GetMiscBalanceFloat(-386044025, 0.2f);
                float newHappiness = m_FighterInfo.Happiness - BalanceDatabase.GetMiscBalanceFloat(-523000445, 0.2f);
                m_FighterInfo.RelationshipTracking.SetHappinessPercentage(newHappiness);

                // Player rep loss
                float rep = BalanceDatabase.GetMiscBalanceFloat(276903708, 0.2f);
                PlayerData.ModifyLeagueReputation(m_AgreementData.LeagueID, -rep);
            }


            // Two parts of the weight-miss adjustment: deductionPerc holds the show-fee part and
            // deductionAmount the win-fee part, both money amounts. Positive values reduce
            // fighterTotal; the opponent branch stores them negated so they add to it.
            int deductionPerc = 0;
            int deductionAmount = 0;
            if(agreement.PlayerFighterMissesWeight)
            {
                // Deduction
                // Show money as well
                float costPc = BalanceDatabase.GetMiscBalanceFloat(-1241107207, 0.0f);
                // Each part is floored separately; for example costPc 0.1 with fees 1500 and 1500
                // gives 150 + 150 = 300, shown with a leading minus.
                deductionPerc = Mathf.FloorToInt((float)(showFee) * costPc);
                deductionAmount = Mathf.FloorToInt((float)(winFee) * costPc);

                if(m_DeductionTitle != null)
                {
                    Utils.SetObjectActive(m_DeductionTitle.gameObject, true);
                }
                if(m_DeductionAmount != null)
                {
                    Utils.SetObjectActive(m_DeductionAmount.gameObject, true);
                }
                // The label shows the sum of both parts and is coloured with the negative slider
                // colour only when it carries a PalleteSwapComponent.
                string loseString = "-" + LocUtils.GetCostString(deductionAmount + deductionPerc);
                if(m_DeductionAmount != null)
                {
                    PalleteSwapComponent swapComp = m_DeductionAmount.gameObject.GetComponent<PalleteSwapComponent>();
                    if(swapComp != null)
                    {
                        loseString = Utils.WrapTextWithColorTags(loseString, swapComp.GetColour(ColourPaletteType.SLIDER_FOREGROUND_NEGATIVE));
                    }
                }
                LocUtils.SetTranslatedStringOnUI(m_DeductionAmount, loseString);
                // costPc is passed as the title term's single parameter, formatted by a percentage
                // helper.
                string title = LocUtils.GetTermTranslationWithParameters("PostFightMissedWeightDeductionFormat",
                                                                                         new List<string>() {LocUtils.GetPercentageStringToOneDPFromZeroToOne(costPc)});
                LocUtils.SetTranslatedStringOnUI(m_DeductionTitle, title);
            }
            else if(agreement.OppFighterMissesWeight)
            {
                // Bonus! Money += Amount
                float costPc = BalanceDatabase.GetMiscBalanceFloat(-1241107207, 0.0f);
                int oppDeductionPerc = Mathf.FloorToInt((float)(showFee) * costPc);
                // winFee is zero on a loss, so here the win-fee part comes from GetWinFee
                // directly; on a win this part is zero and only the show-fee part counts.
                int oppDeductionAmount = wonFight ? 0 : Mathf.FloorToInt((float)(m_FighterInfo.GetWinFee(agreement.CardPlacement)) * costPc);
                // Negating both parts turns the subtraction in fighterTotal into an addition; for
                // example a show-fee part of 150 gives deductionPerc -150, raising the total by
                // 150.
                deductionPerc = 0 - oppDeductionPerc;
                deductionAmount = 0 - oppDeductionAmount;

                if(m_DeductionTitle != null)
                {
                    Utils.SetObjectActive(m_DeductionTitle.gameObject, true);
                }
                if(m_DeductionAmount != null)
                {
                    Utils.SetObjectActive(m_DeductionAmount.gameObject, true);
                }
                string gainString = "+" + LocUtils.GetCostString(oppDeductionPerc + oppDeductionAmount);
                if(m_DeductionAmount != null)
                {
                    PalleteSwapComponent swapComp = m_DeductionAmount.gameObject.GetComponent<PalleteSwapComponent>();
                    if(swapComp != null)
                    {
                        gainString = Utils.WrapTextWithColorTags(gainString, swapComp.GetColour(ColourPaletteType.SLIDER_FOREGROUND_POSITIVE));
                    }
                }
                LocUtils.SetTranslatedStringOnUI(m_DeductionAmount, gainString);
                string title = LocUtils.GetTermTranslationWithParameters("PostFightOppMissedWeightDeductionFormat",
                                                                                         new List<string>() {LocUtils.GetPercentageStringToOneDPFromZeroToOne(costPc)});
                LocUtils.SetTranslatedStringOnUI(m_DeductionTitle, title);
            }
            else
            {
                // With no weight miss both adjustment labels are hidden and both parts stay zero.
                if(m_DeductionTitle != null)
                {
                    Utils.SetObjectActive(m_DeductionTitle.gameObject, false);
                }
                if(m_DeductionAmount != null)
                {
                    Utils.SetObjectActive(m_DeductionAmount.gameObject, false);
                }
            }

            LocUtils.SetTranslatedStringOnUI(m_ShowFee, LocUtils.GetCostString(showFee));
            LocUtils.SetTranslatedStringOnUI(m_WinFee, LocUtils.GetCostString(winFee));

            int merch = CalculateMerchandiseCut(); // Extra $ because of merch stuff
            LocUtils.SetTranslatedStringOnUI(m_Merchandising, LocUtils.GetCostString(merch));

            // The performance bonus is shown and added exactly as passed in, with no scaling.
            LocUtils.SetTranslatedStringOnUI(m_PerformanceBonus, LocUtils.GetCostString(performanceBonus));

            int sponsor = m_FighterInfo.GetSponsorPay(agreement.CardPlacement);
            LocUtils.SetTranslatedStringOnUI(m_Sponsorship, LocUtils.GetCostString(sponsor));
			
            // Income minus the weight-miss parts; for example 3000 + 3000 + 500 + 0 + 200 - 300 =
            // 6400.
            int fighterTotal = showFee + winFee + merch + performanceBonus + sponsor - ( deductionAmount + deductionPerc );
            LocUtils.SetTranslatedStringOnUI(m_FighterTotal, LocUtils.GetCostString(fighterTotal));

            LocUtils.SetTranslatedStringOnUI(m_Travel, LocUtils.GetCostString(m_AgreementData.TravelCost));
            LocUtils.SetTranslatedStringOnUI(m_Accomodation, LocUtils.GetCostString(m_AgreementData.AccomodationCost));
            LocUtils.SetTranslatedStringOnUI(m_Coaches, LocUtils.GetCostString(m_AgreementData.CoachesCost));

            // Camp costs are not part of fighterTotal; they only decide the split below.
            int allDeductions = m_AgreementData.TravelCost + m_AgreementData.AccomodationCost + m_AgreementData.CoachesCost;
            LocUtils.SetTranslatedStringOnUI(m_Deductions, LocUtils.GetCostString(allDeductions));

            int fightersTotalAdjusted = 0;
            int gymCut = 0;

            // A total exactly equal to the costs falls to the else branch.
            if(fighterTotal > allDeductions)
            {
                // Costs come off first, then the ContractPercentage share of what remains goes to
                // the gym together with the costs; for example total 10000, costs 2000,
                // ContractPercentage 20 gives adjusted 8000, fightersCut floor(8000 × 0.20) = 1600
                // and gymCut 3600.
                fightersTotalAdjusted = fighterTotal - allDeductions;
                int fightersCut = Mathf.FloorToInt((float)fightersTotalAdjusted * ((float)m_FighterInfo.ContractPercentage * 0.01f));
                gymCut = allDeductions + fightersCut;

                Utils.SetObjectActive(m_FighterCannotCoverCostsHolder, false);
                Utils.SetObjectActive(m_FighterCanCoverCostsHolder, true);

                List<Pair<string,string>> nameValues = new List<Pair<string, string>>();
                nameValues.Add(new Pair<string,string>("fighterName", m_FighterInfo.NameFull));
                nameValues.Add(new Pair<string,string>("gymPercent", m_FighterInfo.ContractPercentage.ToString()));
                string canCover = LocUtils.GetTermTranslationWithParameters(FIGHTER_CAN_COVER_COSTS, nameValues, m_FighterInfo.IsFemaleFighter());
                LocUtils.SetTranslatedStringOnUI(m_FighterCanCoverCosts, canCover);
                // m_GymLoss and m_GymLossTitle are used without null checks here and in the else
                // branch, so both must be assigned.
                m_GymLoss.enabled = false;
                m_GymLossTitle.enabled = false;
            }
            else
            {
                LocUtils.SetTranslatedStringOnUI(m_FighterCannotCoverCosts, FIGHTER_CANNOT_COVER_COSTS, false, m_FighterInfo.IsFemaleFighter());
                // When costs are not covered the total is halved with integer division and the gym
                // takes the extra unit; for example fighterTotal 1001 gives the fighter 500 and
                // the gym 501, and with costs 2000 the gym loss shown is 1499.
                fightersTotalAdjusted = fighterTotal / 2;
                gymCut = fighterTotal - fightersTotalAdjusted;
                LocUtils.SetTranslatedStringOnUI(m_GymLoss, LocUtils.GetCostString(allDeductions - gymCut));

                Utils.SetObjectActive(m_FighterCannotCoverCostsHolder, true);
                Utils.SetObjectActive(m_FighterCanCoverCostsHolder, false);

                m_GymLoss.enabled = true;
                m_GymLossTitle.enabled = true;
            }
            LocUtils.SetTranslatedStringOnUI(m_FighterTotalAdjusted, LocUtils.GetCostString(fightersTotalAdjusted));

            LocUtils.SetTranslatedStringOnUI(m_GymPercent, m_GymCutFormatString);
            LocUtils.SetTranslatedStringOnUI(m_GymCut, LocUtils.GetCostString(gymCut));

            // Only gymCut is credited to the player; fightersTotalAdjusted is for display.
            PlayerData.Earn(EIncomeReason.FighterPurseIncome, gymCut);
        }
        // Runs whether or not fighter info was found.
        TweetAboutResult();

        if (m_WonFight)
        {
            RatingModal.SetCanShowNextMainScreen();
        }

    }

    /// <summary>
    /// Merchandise income for the fighter's current league at their current popularity, then a
    /// badge multiplier; returns 0 when the fighter or league is missing. FanFavourite or
    /// SecondPlaceSonnen take precedence over JudgesPet, so a fighter with both gets only the first
    /// multiplier. For example a base of 1000 becomes 1500 with a 1.5 multiplier or 500 with 0.5.
    /// </summary>
    private int CalculateMerchandiseCut()
    {
        if (m_FighterInfo != null)
        {
            FightLeague league = BalanceDatabase.FightLeagues.GetLeague(m_FighterInfo.CurrentLeague);
            if (league != null)
            {
                int merch = league.GetMerchandiseIncome(m_FighterInfo.Popularity);
                if (m_FighterInfo.Fighter.HasBadgeWithEffect(EBadgeEffect.FanFavourite)
                    || m_FighterInfo.Fighter.HasBadgeWithEffect(EBadgeEffect.SecondPlaceSonnen))
                {
                    merch = Mathf.RoundToInt(merch * BalanceDatabase.GetMiscBalanceFloat(-1259468009, 1.5f));
                }
                else if (m_FighterInfo.Fighter.HasBadgeWithEffect(EBadgeEffect.JudgesPet))
                {
                    merch = Mathf.RoundToInt(merch * BalanceDatabase.GetMiscBalanceFloat(311543815, 0.5f));
                }
                return merch;
            }
        }
        return 0;
    }

    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);
    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);
    }

    /// <summary>
    /// be in charge of the tweeting. :)
    /// </summary>
    private void TweetAboutResult()
    {
        TweetHelpers.TweetAboutFightResult(m_AgreementData, m_FighterInfo, m_WonFight, m_ResultType);
    }

    /// <summary>
    /// Objective progress needs the league to exist; the career-goal check runs independently of
    /// that lookup.
    /// </summary>
    private void WonBeltObjective(int league_id, WeightClassEnums weight_class)
    {
        FightLeague league = BalanceDatabase.FightLeagues.GetLeague(league_id);
        if (league != null)
        {
            PlayerData.ObjectivesWonBelt(league.Name, weight_class, league.Tier);
        }
        if (m_FighterInfo != null)
        {
            m_FighterInfo.CheckCareerGoalWonTitle(league_id);
        }
    }

    /// <summary>
    /// Confirm handler: applies the stored result to fighter, team and opponent records, then opens
    /// the feedback screen with the stored values, even when m_FighterInfo is null.
    /// </summary>
    private void ProgressToNextScreen()
    {
        
        if (m_FighterInfo != null)
        {
            m_FighterInfo.DecrementNumLeagueFightsReamining();
            // Update relevant fighter records
            if (m_WonFight)
            {
                // Win and loss branches mirror each other: each updates the fighter and team
                // record, logs the league result, advances its own streak objective and resets the
                // opposite one.
                m_FighterInfo.Fighter.Record.Wins++;
                m_FighterInfo.RecordWinForTier();
                PlayerData.UpdateTeamRecord(1, 0, 0, 0);
                PlayerData.AddFightTeamLeagueResult(m_AgreementData.PlayersFighterID, m_AgreementData.OpponentID, m_ResultType, EFightOutcome.Win, m_AgreementData.LeagueID);
                PlayerData.ModifyObjectiveProgress(EObjective.WinStreak, 1);
                PlayerData.ResetObjectiveProgress(EObjective.LosingStreak);
            }
            else
            {
                m_FighterInfo.Fighter.Record.Losses++;
				PlayerData.UpdateTeamRecord(0, 1, 0, 0);
                PlayerData.AddFightTeamLeagueResult(m_AgreementData.PlayersFighterID, m_AgreementData.OpponentID, m_ResultType, EFightOutcome.Lose, m_AgreementData.LeagueID);
                PlayerData.ModifyObjectiveProgress(EObjective.LosingStreak, 1);
                PlayerData.ResetObjectiveProgress(EObjective.WinStreak);
            }
            // Title, history and opponent updates only happen outside the local league.
            if (m_AgreementData.LeagueID != BalanceDatabase.GetLocalLeagueID())
            {
                WeightClassEnums weightClass = m_FighterInfo.Fighter.WeightClass;
                if (m_AgreementData.IsTitleFight)
                {
                    bool interimChampWasInterimChamp = false;
                    // An interim champion for this league and weight class is cleared, and the
                    // agreement flagged as an interim title, before the belt checks below run.
                    if (PlayerData.DoesLeagueHaveInterimChampion(m_AgreementData.LeagueID, weightClass))
                    {
                        m_AgreementData.WasInterimTitle = true;
                        interimChampWasInterimChamp = true;
                        PlayerData.ClearLeagueHasInterimChampion(m_AgreementData.LeagueID, weightClass);
                    }

                    // Three outcomes change belts: a won non-defence awards the belt; a lost
                    // defence adds the ex-champion badge and records a lost belt; a won defence
                    // while an interim champion existed records a lost belt and then a won belt. A
                    // won defence with no interim champion changes no belt records.
                    if (m_AgreementData.WasTitleDefence == false && m_WonFight)
                    {
                        WonBeltObjective(m_AgreementData.LeagueID, weightClass);
                        PlayerData.TeamRecordWonBelt(m_FighterInfo, false);
                    }

                    if (m_AgreementData.WasTitleDefence && m_WonFight == false)
                    {
                        m_FighterInfo.Fighter.AddBadge(NamedStrings.GetHashCode(EX_CHAMP_BADGE));
                        PlayerData.TeamRecordLostBelt(m_FighterInfo);
                    }

                    if (interimChampWasInterimChamp && m_AgreementData.WasTitleDefence && m_WonFight)
                    {
                        if (interimChampWasInterimChamp == true)
                        {
                            PlayerData.TeamRecordLostBelt(m_FighterInfo);
                        }
                        WonBeltObjective(m_AgreementData.LeagueID, weightClass);
                        PlayerData.TeamRecordWonBelt(m_FighterInfo, false);
                    }
                    // The history entry marks a title win as new when the bout was not a defence.
                    m_FighterInfo.History.RecordTitleFight(m_AgreementData.OpponentID, m_AgreementData.LeagueID, 
                                                           m_AgreementData.DateMonth, m_AgreementData.DateYear,
                                                           m_WonFight, !m_AgreementData.WasTitleDefence,
                                                           m_ResultType);
                }
                else
                {
                    m_FighterInfo.History.RecordFight(m_AgreementData.OpponentID, m_WonFight, m_ResultType);
                }

                // Update opponent record
                Fighter opponent = PlayerData.GetNonPlayerFighter(m_AgreementData.OpponentID, m_AgreementData.LeagueID, weightClass);
                // The opponent is looked up with the player fighter's weight class; when not
                // found, only the player's side is updated.
                if (opponent != null)
                {
                    // Passes true only when the opponent won a title fight.
                    opponent.NPFRandomMonthsToNextFight(m_AgreementData.IsTitleFight && m_WonFight == false);
                    if (m_WonFight)
                    {
                        opponent.Record.Losses++;
                    }
                    else
                    {
                        opponent.Record.Wins++;
                    }
                }
            }
            // Career goals are checked after all the records above have changed, in the local
            // league as well.
            m_FighterInfo.CheckCareerGoalsStats();
        }
        Singleton<ScreenFlowManager>.Instance.ShowPostFightFeedbackScreen(m_AgreementData, m_WonFight, m_ResultType, m_PerformanceBonusVal, m_FighterPopularityChange);
    }

    public override void SetupFooterButtons()
    {
        // Confirm is the only footer button, so the player leaves this screen through
        // ProgressToNextScreen.
        FooterButtonsControl.SetRHSButtonFull("Confirm", ProgressToNextScreen, ColourPaletteType.POSITIVE_BUTTON);
    }
}
