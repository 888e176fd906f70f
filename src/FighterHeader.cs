/*
 * Fills a fighter summary panel from a PlayerFighterInfo, using SetFighter as the single entry
 * point. It shows the portrait, name, league, record, rank, and level with weight class. For the
 * player's own fighters it can also show an info strip with either the next fight date or a ban or
 * injury countdown. Every text goes through SetTranslatedStringOnUI. A null fighter changes
 * nothing, so the panel keeps whatever it showed before.
 */
using UnityEngine;
using TMPro;
using I2.Loc;

public class FighterHeader : MonoBehaviour
{
    public Portrait m_FighterPortrait = null;
    public TextMeshProUGUI m_FighterName = null;
    public TextMeshProUGUI m_WeightClass = null;
    public TextMeshProUGUI m_Record = null;
    public TextMeshProUGUI m_League = null;
    public TextMeshProUGUI m_Rank = null;
    public TextMeshProUGUI m_InjuryStatus = null;
    public TextMeshProUGUI m_NextFight = null;
    /// <summary>
    /// Parent of the next-fight text. It is shown instead of m_InjuryStatus when a bout is booked
    /// and nothing blocks it.
    /// </summary>
    public GameObject m_NextFightHolder = null;
    public GameObject m_ImportantInfoBacking = null;

    /// <summary>
    /// Localisation term filled with two parameters: the fighter's level, then the translated
    /// weight class name.
    /// </summary>
    private const string LEVEL_AND_WEIGHT_CLASS = "FighterLevelAndWeightClass";

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    /// <summary>
    /// When showNextFightOrInjury is false, the info backing is always hidden, whatever the
    /// fighter's state.
    /// </summary>
    public void SetFighter(PlayerFighterInfo pf, bool showNextFightOrInjury)
    {
        if (pf != null)
        {
            SetActive(true);

            // The portrait is optional, so a header without one still works. The text fields below
            // are used without a null check and must be assigned.
            if (m_FighterPortrait != null)
            {
                m_FighterPortrait.SetPortrait(pf.Fighter.GetPortraitData(), false);
            }

            Fighter fighter = pf.Fighter;

            m_FighterName.SetTranslatedStringOnUI(pf.NameFull);
            // The second argument is true when the fighter does not belong to the player.
            m_League.SetTranslatedStringOnUI(BalanceDatabase.GetLeagueName(pf.CurrentLeague, !PlayerData.IsPlayerFighter(pf.Fighter.ID)));

            string record = fighter.GetFighterRecord();
            m_Record.SetTranslatedStringOnUI(record);


            // Stays as the unranked term for the local league and when GetRank returns -1.
            string rankString = "FighterUnranked";
            if (pf.CurrentLeague != BalanceDatabase.GetLocalLeagueID())
            {
                int rank = PlayerData.GetRank(fighter.ID, pf.CurrentLeague, fighter.WeightClass);
                if (rank != -1)
                {
                    // Rank 0 is the title holder, shown as interim champion if the league has one
                    // in this weight class. Any other rank is formatted with its number, so rank 3
                    // gives "FighterRankFormat" with the parameter "3".
                    if (rank == 0)
                    {
                        rankString = PlayerData.DoesLeagueHaveInterimChampion(pf.CurrentLeague, fighter.WeightClass) ? "InterimChampionLong" : "Champion";
                    }
                    else
                    {
                        rankString = I2.Loc.LocUtils.GetTermTranslationWithParameters("FighterRankFormat", new System.Collections.Generic.List<string>() { rank.ToString() }, false);
                    }
                }
            }
            m_Rank.SetTranslatedStringOnUI(rankString);

            // When Stats is null, the weight class text is not updated and keeps its previous
            // value.
            if (fighter.Stats != null)
            {
                string levelAndWeightClass = I2.Loc.LocUtils.GetTermTranslationWithParameters(LEVEL_AND_WEIGHT_CLASS, new System.Collections.Generic.List<string>() { fighter.Level.ToString(), WeightClassNames.GetName(fighter.WeightClass).GetTranslationWithDefault() }, false);
                m_WeightClass.SetTranslatedStringOnUI(levelAndWeightClass);
            }

            BoutAgreement boutAgreement = PlayerData.GetBookedFightForFighter(pf.Fighter.ID);

            // The strip is only worth showing when there is something to report: a nonzero injury
            // count, a booked bout, or a drug ban.
            bool bShowHolder = showNextFightOrInjury && fighter.IsPlayerFighter && (pf.MonthsOfInjuryRemaining != 0 || boutAgreement != null || pf.DrugBanned);

            Utils.SetObjectActive(m_ImportantInfoBacking, bShowHolder);

            // If either status reference is missing, the backing is still toggled above, but its
            // contents are left untouched.
            if (bShowHolder && m_InjuryStatus != null && m_NextFightHolder != null)
            {
                // A booked fight is shown only when the fighter is neither banned nor injured.
                // Otherwise the status text takes the slot, even if a bout exists.
                if (boutAgreement != null && !pf.DrugBanned && pf.MonthsOfInjuryRemaining <= 0)
                {
                    Utils.SetObjectActive(m_NextFightHolder, true);
                    Utils.SetObjectActive(m_InjuryStatus.gameObject, false);

                    string nextFight = PlayerData.GetDateOfNextFightForFighter(pf.Fighter.ID);
                    m_NextFight.SetTranslatedStringOnUI(nextFight);
                }
                else
                {
                    Utils.SetObjectActive(m_NextFightHolder, false);
                    Utils.SetObjectActive(m_InjuryStatus.gameObject, true);

                    string injuryText;
                    // The ban countdown takes priority over injury. A count of 1 uses the singular
                    // term, and 4 uses "DrugBanWeeksOutFormat" with "4". With no time left on
                    // either count, the uninjured title is shown.
                    if (pf.DrugBanTimeRemaining > 0)
                    {
                        if (pf.DrugBanTimeRemaining == 1)
                        {
                            injuryText = "DrugBanSingleWeekOutFormat".GetTranslationWithDefault();
                        }
                        else
                        {
                            injuryText = I2.Loc.LocUtils.GetTermTranslationWithParameters("DrugBanWeeksOutFormat", new System.Collections.Generic.List<string>() { pf.DrugBanTimeRemaining.ToString() }, false);
                        }
                    }
                    else if (pf.MonthsOfInjuryRemaining > 0)
                    {
                        if (pf.MonthsOfInjuryRemaining == 1)
                        {
                            injuryText = "InjurySingleWeekOutFormat".GetTranslationWithDefault();
                        }
                        else
                        {
                            injuryText = I2.Loc.LocUtils.GetTermTranslationWithParameters("InjuryWeeksOutFormat", new System.Collections.Generic.List<string>() { pf.MonthsOfInjuryRemaining.ToString() }, false);
                        }
                    }
                    else
                    {
                        injuryText = "UninjuredTitle".GetTranslationWithDefault();
                    }
                    m_InjuryStatus.SetTranslatedStringOnUI(injuryText);
                }
            }
        }
    }
}
