/*
 * Fills the fight result panel in one call and then activates it: winner name and portrait, the
 * result, a signed popularity change and an optional performance bonus badge; Hide just
 * deactivates it.
 */
using UnityEngine;
using TMPro;
using I2.Loc;
using System;
using System.Collections.Generic;

/// <summary>
/// Shown over the round screen when the fight ends: who won, how, and what it did for the player's fighter.
/// </summary>
public class FightResultModal : MonoBehaviour
{
    public Portrait m_WinnerPortrait;
    public TextMeshProUGUI m_Winner;
    public TextMeshProUGUI m_Result;
    public TextMeshProUGUI m_PopularityChange;
    public GameObject m_PerformanceBonus;
    public TextMeshProUGUI m_PerformanceBonusText;

    public string m_WinnerFormat = "FightResultWinnerFormat";
    public string m_PopularityFormat = "FightResultPopularityFormat";
    public string m_PerformanceBonusTerm = "FightResultPerformanceBonus";

    public void ShowResult(BoutAgreement agreement, Fighter winner, EFightResult result, float popularityChange, bool performanceBonus)
    {
        // With a null winner the name text and portrait are not touched, so they keep whatever a
        // previous call set.
        if (winner != null)
        {
            LocUtils.SetTranslatedStringOnUI(m_Winner, LocUtils.GetTermTranslationWithUntranslatedParameters(m_WinnerFormat, new List<string> { winner.NameFull }), true);
            if (m_WinnerPortrait != null)
            {
                m_WinnerPortrait.SetPortrait(winner.GetPortraitData(), false);
            }
        }

        // The enum member's name is used directly as the term key for the result text.
        LocUtils.SetTranslatedStringOnUI(m_Result, Enum.GetName(typeof(EFightResult), result));

        // A plus sign is added only for positive values, and invariant culture keeps the dot
        // separator: 2.5 gives +2.5, 3 gives +3 and -1 gives -1.
        string popularity = (popularityChange > 0.0f ? "+" : string.Empty) + popularityChange.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
        LocUtils.SetTranslatedStringOnUI(m_PopularityChange, LocUtils.GetTermTranslationWithUntranslatedParameters(m_PopularityFormat, new List<string> { popularity }), true);

        // The bonus text is only set when the badge is shown.
        Utils.SetObjectActive(m_PerformanceBonus, performanceBonus);
        if (performanceBonus)
        {
            LocUtils.SetTranslatedStringOnUI(m_PerformanceBonusText, m_PerformanceBonusTerm);
        }

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
