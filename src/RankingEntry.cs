/*
 * Fills one rankings row with rank, name and record. All three texts are tinted with the player
 * colour when the fighter belongs to the player, through each text's palette swap component.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class RankingEntry : MonoBehaviour
{
    public TextMeshProUGUI m_Rank;
    public TextMeshProUGUI m_FighterName;
    public TextMeshProUGUI m_Record;
    /// <summary>
    /// These palette entries are used for other fighters and for the player's fighters, and can be
    /// set per prefab.
    /// </summary>
    public ColourPaletteType m_NormalColour = ColourPaletteType.RANKINGS_TEXT;
    public ColourPaletteType m_PlayerColour = ColourPaletteType.RANKINGS_TEXT_PLAYER_FIGHTER;

    public void SetData(int rank, Fighter fighter, bool interim_champ)
    {
        if (fighter != null)
        {
	        string rankString = I2.Loc.LocUtils.GetTermTranslationWithParameters("FighterRankFormat", new List<string>() { "QuestionMark" }, false);
			// A positive rank is shown as a number, for example 5 through FighterRankFormat. Zero
			// or below shows Champion, or InterimChampionLong when interim_champ is set.
			if (rank > 0)
			{
				rankString = I2.Loc.LocUtils.GetTermTranslationWithParameters("FighterRankFormat", new List<string>() { rank.ToString() }, false);
			}
			else
			{
				rankString = I2.Loc.LocUtils.GetTranslationWithDefault(interim_champ ? "InterimChampionLong" : "Champion", false);
			}
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Rank, rankString, true);
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_FighterName, fighter.Name, true);
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Record, I2.Loc.LocUtils.GetFighterRecord(fighter), true);
			SetColour(m_Rank, fighter.IsPlayerFighter ? m_PlayerColour : m_NormalColour);
			SetColour(m_FighterName, fighter.IsPlayerFighter ? m_PlayerColour : m_NormalColour);
			SetColour(m_Record, fighter.IsPlayerFighter ? m_PlayerColour : m_NormalColour);
        }
    }

	private void SetColour(TextMeshProUGUI textComp, ColourPaletteType colourPaletteType)
	{
		if (textComp != null)
		{
			// Texts without a palette swap component keep their colour.
			PalleteSwapComponent palletteSwap = textComp.GetComponent<PalleteSwapComponent>();
			if (palletteSwap != null)
			{
				palletteSwap.SetPaletteType(colourPaletteType);
			}
		}
	}
}
