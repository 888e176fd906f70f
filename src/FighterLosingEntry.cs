/*
 * Fills one fighter row in a list from a PlayerFighterInfo: name, league, record, level and weight
 * class, portrait, rank and a status line. It also wires the row's own Button to open that
 * fighter's details screen. SetUpFighterInfo does all display work in one pass and stores the
 * fighter in m_Fighter, which ShowDetails reads when the button is clicked, so the row must be set
 * up before it is clicked. Each optional widget is only touched when its reference is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class FighterLosingEntry : MonoBehaviour
{
	const string LEVEL_AND_WEIGHT_CLASS = "FighterLevelAndWeightClass";
	const string STAT_WITH_VALUE = "FightStatWithValue";

	//Info about the fighter
	public TextMeshProUGUI m_FighterName = null;
	public TextMeshProUGUI m_League = null;
	public TextMeshProUGUI m_WeightClass = null;
	public TextMeshProUGUI m_Record = null;
	public TextMeshProUGUI m_Rank = null;
	public TextMeshProUGUI m_Status = null;
	public GameObject		m_StatusHolder = null;
	
	//Fighter portrait
	public Portrait m_FighterPortrait = null;

	/// <summary>
	/// Fighter last passed to SetUpFighterInfo. It is null after a null call, which makes
	/// ShowDetails do nothing.
	/// </summary>
	private PlayerFighterInfo m_Fighter = null;
	private string m_FighterNameString = null;

    public void SetUpFighterInfo(PlayerFighterInfo fighter)
	{
		m_Fighter = fighter;
		// A null fighter leaves every text and the portrait showing whatever they held before.
		if (fighter != null)
		{
			m_FighterNameString = fighter.NameFull;
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_FighterName, m_FighterNameString);
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_League, BalanceDatabase.GetLeagueName(fighter.CurrentLeague, true), false, false);
			string record = I2.Loc.LocUtils.GetFighterRecord(fighter.Fighter);
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Record, record);

			// Get fighters attributes
			if (fighter.Fighter.Stats != null)
			{
				// The fighter's level and translated weight class name fill the two parameters of
				// the level-and-weight term, in that order.
				string weightClass = I2.Loc.LocUtils.GetTermTranslationWithParameters( LEVEL_AND_WEIGHT_CLASS, new List<string>{fighter.Fighter.Level.ToString(), I2.Loc.LocUtils.GetTranslationWithDefault( WeightClassNames.GetName( fighter.Fighter.WeightClass) ) } );
				I2.Loc.LocUtils.SetTranslatedStringOnUI(m_WeightClass, weightClass);
			}

			//finally, set the portrait
			if (m_FighterPortrait != null)
			{
				m_FighterPortrait.SetPortrait(fighter.Fighter.GetPortraitData(), false);
			}		

			if (m_Rank != null)
			{
				string RankString = "FighterUnranked";
				// Fighters in the local league always show the unranked term, and only other
				// leagues are looked up. A rank of -1 keeps the unranked term. 0 picks a champion
				// term, using the interim one if the league has an interim champion in that weight
				// class. Any other value, e.g. 4, is formatted with "4".
				if (m_Fighter.CurrentLeague != BalanceDatabase.GetLocalLeagueID())
				{
					int rank = PlayerData.GetRank(m_Fighter.Fighter.ID, m_Fighter.CurrentLeague, m_Fighter.Fighter.WeightClass);
					if (rank != -1)
					{
						if (rank == 0)
							RankString = PlayerData.DoesLeagueHaveInterimChampion(m_Fighter.CurrentLeague,m_Fighter.Fighter.WeightClass) ? "InterimChampionLong" : "Champion";
						else
							RankString = I2.Loc.LocUtils.GetTermTranslationWithParameters("FighterRankFormat", new List<string> {rank.ToString()} );
					}
				}
				I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Rank, RankString);
			}

			if (m_Status != null)
			{
				BoutAgreement bookedFight = PlayerData.GetBookedFightForFighter(m_Fighter.Fighter.ID);
				// The status holder appears only when the fighter is injured, booked for a fight
				// or banned.
				bool showStatus = (m_Fighter.MonthsOfInjuryRemaining != 0 || bookedFight != null || m_Fighter.DrugBanned);
				Utils.SetObjectActive(m_StatusHolder, showStatus);
				if (showStatus)
				{
					if (m_Status != null && m_StatusHolder != null)
					{
						// The booked fight's date is shown only when neither a ban nor an injury
						// stands in the way. Otherwise ban time takes precedence over injury time:
						// 1 uses the singular term, and e.g. 3 uses the plural format with "3".
						if (bookedFight != null && !m_Fighter.DrugBanned && m_Fighter.MonthsOfInjuryRemaining <= 0)
						{
							string fightDate = PlayerData.GetDateOfNextFightForFighter(m_Fighter.Fighter.ID);
							List<string> parametersList = new List<string>  { fightDate } ;
							I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Status, I2.Loc.LocUtils.GetTermTranslationWithParameters("FighterNextFightFormat", parametersList));
						}
						else
						{
							string statusText;
							if (m_Fighter.DrugBanTimeRemaining > 0)
							{
								if (m_Fighter.DrugBanTimeRemaining == 1)
									statusText = I2.Loc.LocUtils.GetTranslationWithDefault( "DrugBanSingleWeekOutFormat" );
								else
									statusText = I2.Loc.LocUtils.GetTermTranslationWithParameters("DrugBanWeeksOutFormat", new List<string> {m_Fighter.DrugBanTimeRemaining.ToString()} );
							}
							else if (m_Fighter.MonthsOfInjuryRemaining > 0)
							{
								if (m_Fighter.MonthsOfInjuryRemaining == 1)
									statusText = I2.Loc.LocUtils.GetTranslationWithDefault( "InjurySingleWeekOutFormat" );
								else
									statusText = I2.Loc.LocUtils.GetTermTranslationWithParameters("InjuryWeeksOutFormat", new List<string> {m_Fighter.MonthsOfInjuryRemaining.ToString()} );
							}
							else
							{
								statusText = I2.Loc.LocUtils.GetTranslationWithDefault( "UninjuredTitle" );
							}
							I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Status, statusText );
						}
					}
				}
			}

			Button homeButton = this.GetComponent<Button>();
			if (homeButton != null)
			{
				// Clearing listeners first keeps repeated setups of a reused row from stacking
				// several ShowDetails handlers.
				homeButton.onClick.RemoveAllListeners();
				homeButton.onClick.AddListener(ShowDetails);
			}
		}
	}

	void ShowDetails()
	{
		if (m_Fighter != null)
		{
			Singleton<ScreenFlowManager>.Instance.ShowFighterDetailsScreen(m_Fighter, false, false );
		}
	}
}
