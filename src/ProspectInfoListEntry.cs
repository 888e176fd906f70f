/*
 * Shows a prospective or returning fighter in a list row: name, league, record, level with weight
 * class, best stat and portrait. It also wires the row's Button to open the fighter details
 * screen. SetUpFighterInfo stores the fighter and a returning-from-injury flag, and ShowDetails
 * later reads that flag to choose which details-screen call to make.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ProspectInfoListEntry : MonoBehaviour
{
    private const string LEVEL_AND_WEIGHT_CLASS = "FighterLevelAndWeightClass";
    private const string STAT_WITH_VALUE = "FightStatWithValue";

    public TextMeshProUGUI m_FighterName;
    public TextMeshProUGUI m_League;
    public TextMeshProUGUI m_WeightClass;
    public TextMeshProUGUI m_Record;
    public TextMeshProUGUI m_BestStat;
    public Portrait m_FighterPortrait;
    private PlayerFighterInfo m_Fighter;
    private string m_FighterNameString;
    /// <summary>
    /// True when the entry was set up for a fighter returning from injury. ShowDetails then opens
    /// the details screen with the one-argument call.
    /// </summary>
    private bool m_AlreadyGymMember;

    public void SetUpFighterInfo(PlayerFighterInfo fighter, bool returningFromInjury)
    {
        // Stored before the null check, so a null fighter clears the entry's fighter and later
        // clicks do nothing.
        m_Fighter = fighter;

        if (fighter != null)
        {
            m_FighterNameString = fighter.NameFull;
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_FighterName, m_FighterNameString, true);

            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_League, BalanceDatabase.GetLeagueName(fighter.CurrentLeague, true), false);

            string record = I2.Loc.LocUtils.GetFighterRecord(fighter.Fighter);
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Record, record, true);

            // The level and weight class line is written only when the fighter has stats.
            // Otherwise the text keeps its previous content.
            if (fighter.Fighter.Stats != null)
            {
                string levelAndWeightClass = I2.Loc.LocUtils.GetTermTranslationWithParameters(LEVEL_AND_WEIGHT_CLASS, new List<string>()
                                                {
                                                    fighter.Fighter.Level.ToString(),
														I2.Loc.LocUtils.GetTranslationWithDefault(WeightClassNames.GetName(fighter.Fighter.WeightClass), false)
                                                });
                I2.Loc.LocUtils.SetTranslatedStringOnUI(m_WeightClass, levelAndWeightClass, true);
            }

            if (m_FighterPortrait != null)
            {
                m_FighterPortrait.SetPortrait(fighter.Fighter.GetPortraitData(), false);
            }

            string stat;
            // GetBestStat returns the value and puts the stat's name in stat. Both fill the two
            // parameters of FightStatWithValue.
            int bestStat = fighter.Fighter.GetBestStat(out stat);
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_BestStat, I2.Loc.LocUtils.GetTermTranslationWithParameters(STAT_WITH_VALUE, new List<string>()
                                                {
                                                  stat, bestStat.ToString()
                                                }), true);

            Button butt = GetComponent<Button>();
            if (butt != null)
            {
                // Listeners are cleared first so a reused entry does not stack handlers and open
                // the details screen more than once per click.
                butt.onClick.RemoveAllListeners();
                butt.onClick.AddListener(ShowDetails);
            }

            m_AlreadyGymMember = returningFromInjury;
        }
    }

    private void ShowDetails()
    {
        if (m_Fighter != null)
        {
            if (m_AlreadyGymMember)
            {
                Singleton<ScreenFlowManager>.Instance.ShowFighterDetailsScreen(m_Fighter);
            }
            else
            {
                Singleton<ScreenFlowManager>.Instance.ShowFighterDetailsScreen(m_Fighter, true);
            }
        }
    }
}
