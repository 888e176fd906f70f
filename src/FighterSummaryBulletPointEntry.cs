/*
 * Shows one bullet line of a fighter summary: a fight result, injury or ban length, return from
 * injury, league, rank, stat or level change, or a coach that can't improve a stat. Every public
 * setter writes localized text to m_TextLine, then sets the up and down arrows and the backing and
 * text palettes through SetArrowState and SetBackingState. EStateChange values double as indices
 * into m_BackingColours and m_TextColours, so the enum order and the three-entry arrays must stay
 * aligned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class FighterSummaryBulletPointEntry : MonoBehaviour
{
	public TextMeshProUGUI m_TextLine = null;
	public PalleteSwapComponent m_Backing = null;
	public PalleteSwapComponent m_TextColour = null;

	public GameObject m_UpArrow = null;
	public GameObject m_DownArrow = null;

	/// <summary>
	/// Indexed by EStateChange in the order None, Positive, Negative. SetBackingState ignores
	/// arrays with fewer than three entries.
	/// </summary>
	public ColourPaletteType[] m_BackingColours = new ColourPaletteType[] {
		ColourPaletteType.TWEET_BACKING,
		ColourPaletteType.SLIDER_FOREGROUND_POSITIVE,
		ColourPaletteType.SLIDER_FOREGROUND_NEGATIVE
	};

	/// <summary>
	/// Text palette for each EStateChange, in the same order as m_BackingColours.
	/// </summary>
	public ColourPaletteType[] m_TextColours = new ColourPaletteType[] {
		ColourPaletteType.CAMERA_BACKGROUND_COLOUR,
		ColourPaletteType.MONTH_END_WHITE_BUTTON,
		ColourPaletteType.MONTH_END_WHITE_BUTTON
	};

	/// <summary>
	/// The numeric values are used directly as array indices, so renumbering them changes the
	/// chosen colours.
	/// </summary>
	enum EStateChange
	{
		None = 0,
		Positive = 1,
		Negative = 2
	};

	/// <summary>
	/// At most one arrow is active, and None hides both.
	/// </summary>
	void SetArrowState(EStateChange change)
	{
		Utils.SetObjectActive( m_UpArrow, (change == EStateChange.Positive) );
		Utils.SetObjectActive( m_DownArrow, (change == EStateChange.Negative) );
	}

	public void SetOutcome(FROutcome outcome)
	{
		if (outcome != null)
		{
			// Fight results show win or loss through the arrow and keep the neutral backing.
			EStateChange change = EStateChange.Positive;

			string fightResult = "FighterReportsWonFightFormat";
			if (!outcome.Won)
			{
				fightResult = "FighterReportsLostFightFormat";
				change = EStateChange.Negative;
			}

			SetArrowState(change);
			SetBackingState(EStateChange.None);

			List<Pair<string, string>> var_params = new List<Pair<string, string>>();
			var_params.Add(new Pair<string, string>("opponentName", outcome.OpponentName));
			var_params.Add(new Pair<string, string>("leagueName", BalanceDatabase.GetLeagueNameShort(outcome.League)));
			fightResult = I2.Loc.LocUtils.GetTermTranslationWithParameters(fightResult, var_params);
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_TextLine, fightResult);
		}
	}

	void SetBackingState(EStateChange change)
	{
		if (m_Backing != null && m_BackingColours.Length >= 3)
		{
			// For example, Negative casts to 2 and selects the third backing and text palettes.
			m_Backing.SetPaletteType( m_BackingColours[(int)change] );
		}

		if (m_TextColour != null && m_TextColours.Length >= 3)
		{
			m_TextColour.SetPaletteType( m_TextColours[(int)change] );
		}
	}

	public void SetInjuredLength(int monthsOfInjuryRemaining)
	{
		string fightResult = string.Empty;
		// Exactly 1 uses the singular term; any other value, including 0, is passed as a number to
		// the plural format.
		if (monthsOfInjuryRemaining == 1)
			fightResult = I2.Loc.LocUtils.GetTranslationWithDefault( "InjurySingleWeekOutFormat" );
		else
			fightResult = I2.Loc.LocUtils.GetTermTranslationWithParameters("InjuryWeeksOutFormat", new List<string> {monthsOfInjuryRemaining.ToString()} );
		
		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_TextLine, fightResult);

		// Injury and ban lines show no arrow and use the negative backing and text colours.
		SetArrowState(EStateChange.None);
		SetBackingState(EStateChange.Negative);
	}

	public void SetReadyToReturnFromInjury()
	{
		// Shows the term name directly rather than a formatted string, with a positive backing and
		// no arrow.
		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_TextLine, "FighterReadyToReturn", false, false);
		SetArrowState(EStateChange.None);
		SetBackingState(EStateChange.Positive);
	}
	
	public void SetDrugBanLength(int banLength)
	{
		string fightResult = string.Empty;
		if (banLength == 1)
			fightResult = I2.Loc.LocUtils.GetTranslationWithDefault( "DrugBanSingleWeekOutFormat" );
		else
			fightResult = I2.Loc.LocUtils.GetTermTranslationWithParameters("DrugBanWeeksOutFormat", new List<string> {banLength.ToString()} );
		
		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_TextLine, fightResult);

		SetArrowState(EStateChange.None);
		SetBackingState(EStateChange.Negative);
	}

	public void SetLeagueChange(FRLeagueChange leagueChange)
	{
		if (leagueChange != null)
		{
			List<Pair<string, string>> var_params = new List<Pair<string, string>>();
			var_params.Add(new Pair<string, string>("from", BalanceDatabase.GetLeagueNameShort(leagueChange.OldLeague)));
			var_params.Add(new Pair<string, string>("to", BalanceDatabase.GetLeagueNameShort(leagueChange.NewLeague)));
			
			string LeagueChange = I2.Loc.LocUtils.GetTermTranslationWithParameters("MonthEndFighterChangeLeagueFormat", var_params);
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_TextLine, LeagueChange);

			// The tier comparison decides the colour: a higher old tier than new gives Negative, a
			// lower one gives Positive, and equal tiers stay neutral. Arrows stay hidden for
			// league changes.
			EStateChange leagueChangeBool = EStateChange.None;
			int oldTier = BalanceDatabase.FightLeagues.GetTierForLeague(leagueChange.OldLeague);
			int newTier = BalanceDatabase.FightLeagues.GetTierForLeague(leagueChange.NewLeague);
			if (oldTier > newTier)
				leagueChangeBool = EStateChange.Negative;
			else
			if (oldTier < newTier)
				leagueChangeBool = EStateChange.Positive;
			
			SetArrowState(EStateChange.None);
			SetBackingState(leagueChangeBool);
		}
	}

	public void SetRankChange(FRRankChange rankChange, int leagueId)
	{
		if (rankChange != null)
		{
			List<Pair<string, string>> var_params = new List<Pair<string,string>>();
			
			var_params.Add(new Pair<string, string>("leagueName", BalanceDatabase.GetLeagueNameShort(leagueId)));
			
			// Old rank text is the digits for a positive number, the champion term for 0, the
			// interim term for the interim constant, and otherwise unranked.
			string Rank = "FighterUnranked";
			if (rankChange.OldRank > 0 )
			{
				Rank = rankChange.OldRank.ToString();
			}
			else if (rankChange.OldRank == 0)
			{
				Rank = "Champion";
			}
			else if (rankChange.OldRank == PlayerFighterInfo.INTERIM_CHAMP_RANK)
			{
				Rank = "InterimChampionLong";
			}
			var_params.Add(new Pair<string, string>("rankOld",Rank));
			
			Rank = rankChange.NewRank.ToString();
			if (rankChange.NewRank == 0)
			{
				Rank = "Champion";
			}
			// Any negative new rank other than the interim constant is shown as unranked.
			if (rankChange.NewRank < 0)
			{
				Rank = (rankChange.NewRank) == PlayerFighterInfo.INTERIM_CHAMP_RANK ? "InterimChampionLong" :  "FighterUnranked";
			}
			var_params.Add(new Pair<string,string>("rankNew",Rank));
			string RankChange = I2.Loc.LocUtils.GetTermTranslationWithParameters("MonthEndFighterRankChange", var_params);
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_TextLine, RankChange);

			// Arrow direction: leaving -1 is up and reaching -1 is down. Otherwise a smaller
			// number is better, so 5 to 3 is up, 3 to 5 is down, and an equal rank shows no arrow.
			EStateChange UpDown = EStateChange.None;
			if (rankChange.OldRank == -1)
				UpDown = EStateChange.Positive;
			else
			if (rankChange.NewRank == -1)
				UpDown = EStateChange.Negative;
			else
			if (rankChange.OldRank > rankChange.NewRank)
				UpDown = EStateChange.Positive;
			else
			if (rankChange.OldRank < rankChange.NewRank)
				UpDown = EStateChange.Negative;
			
			SetArrowState(UpDown);
			SetBackingState(EStateChange.None);
		}
	}

	public void SetStatChange(FRStatChange change)
	{
		if (change != null)
		{
			List<Pair<string, string>> var_params = new List<Pair<string,string>>();
			var_params.Add(new Pair<string, string>("statName", System.Enum.GetName(typeof(EFighterStats), change.Stat)));
			var_params.Add(new Pair<string, string>("from", change.From.ToString()));
			var_params.Add(new Pair<string, string>("to", change.To.ToString()));
			
			string statChange = I2.Loc.LocUtils.GetTermTranslationWithParameters("FighterReportsStatChangeFormat", var_params);
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_TextLine, statChange);

			// Equal From and To values count as Negative, since only a strict rise is Positive.
			EStateChange upDown = (change.To > change.From) ? EStateChange.Positive : EStateChange.Negative;
			SetArrowState(upDown);
			SetBackingState(EStateChange.None);
		}
	}

	public void SetLevelChange(int oldLevel, int newLevel)
	{
		List<Pair<string, string>> var_params = new List<Pair<string,string>>();
		var_params.Add(new Pair<string, string>("levelOld", oldLevel.ToString()));
		var_params.Add(new Pair<string, string>("levelNew", newLevel.ToString()));
				
		// Equal levels leave the text and arrows as they were; only the backing is reset to
		// neutral.
		if(newLevel > oldLevel)
		{	
			string levelChange = I2.Loc.LocUtils.GetTermTranslationWithParameters("MonthEndFighterSummaryLevelUp", var_params);
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_TextLine, levelChange);
			SetArrowState(EStateChange.Positive);
		}
		else if(oldLevel > newLevel)
		{	
			string levelChange = I2.Loc.LocUtils.GetTermTranslationWithParameters("MonthEndFighterSummaryLevelDown", var_params);
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_TextLine, levelChange);
			SetArrowState(EStateChange.Negative);
		}

		
		SetBackingState(EStateChange.None);
	}

	public void SetCantImprove(FRCantImproveWithCoach cant_improve)
	{
		if(cant_improve != null)
		{
			SetArrowState(EStateChange.None);
			SetBackingState(EStateChange.Negative);
			// Parameters are positional: the stat's enum name first, then the coach name.
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_TextLine, I2.Loc.LocUtils.GetTermTranslationWithParameters("CantImproveWithCoach", new List<string>{System.Enum.GetName(typeof(EFighterStats), cant_improve.Stat), cant_improve.CoachName}));
		}
	}
}
