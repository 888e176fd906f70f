/*
 * Lays out one fight poster for a bout agreement: two portraits and surnames, the event name,
 * date, weight class and fight type. It looks up the player's fighter and then the opponent in the
 * player's weight class. It orders the two sides by their league rank. Nothing is written unless
 * the agreement and both fighters resolve. Surnames can optionally be stacked one character per
 * line for vertical poster designs.
 */
using UnityEngine;
using TMPro;
using I2.Loc;

public class EventPosterLayout : MonoBehaviour
{
    /// <summary>
    /// Both constants go to the same translate-and-set call as the other labels; which one is used
    /// depends on IsTitleFight.
    /// </summary>
    const string TITLE_FIGHT = "TitleFight";
    const string BOUT = "Bout";

    public Portrait m_Fighter1Portrait;
    public Portrait m_Fighter2Portrait;
    public TextMeshProUGUI m_Event;
    public TextMeshProUGUI m_WeightClass;
    public TextMeshProUGUI m_FightType;
    public TextMeshProUGUI m_NameFighter1;
    public TextMeshProUGUI m_NameFighter2;
    public TextMeshProUGUI m_Date;
    /// <summary>
    /// Controls whether InsertNewLinesAfterEachCharacter stacks each name vertically.
    /// </summary>
    public bool m_InserNewLineAfterCharactersInName;

    public void Setup(BoutAgreement agreement)
    {
        if (agreement != null)
        {
            PlayerFighterInfo playerFighter = PlayerData.GetFighter(agreement.PlayersFighterID);
            // The opponent is looked up only when the player's fighter exists, and it uses the
            // player's weight class for that lookup.
            Fighter opponentFighter = playerFighter != null ? PlayerData.GetNonPlayerFighter(agreement.OpponentID, agreement.LeagueID, playerFighter.Fighter.WeightClass) : null;

            if (playerFighter != null && opponentFighter != null)
            {
                int playerFighterRank = PlayerData.GetRank(playerFighter.Fighter.ID,agreement.LeagueID,playerFighter.Fighter.WeightClass);
                int oppFighterRank = PlayerData.GetRank(opponentFighter.ID,agreement.LeagueID,opponentFighter.WeightClass);

                // The fighter with the smaller rank number takes the fighter-1 slot. With ranks 2
                // and 5, the player's fighter goes first. With equal ranks, or when the opponent's
                // number is smaller, the opponent takes slot 1.
                if (playerFighterRank < oppFighterRank)
                {
                    // Portrait slots are optional on a layout and are skipped when unassigned. The
                    // name labels are always written.
                    if (m_Fighter1Portrait != null)
                    {
                        m_Fighter1Portrait.SetPortrait(playerFighter.Fighter.GetPortraitData());
                    }
                    LocUtils.SetTranslatedStringOnUI(m_NameFighter1, InsertNewLinesAfterEachCharacter(playerFighter.Fighter.Surname), true, false);

                    if (m_Fighter2Portrait != null)
                    {
                        m_Fighter2Portrait.SetPortrait(opponentFighter.GetPortraitData());
                    }
                    LocUtils.SetTranslatedStringOnUI(m_NameFighter2, InsertNewLinesAfterEachCharacter(opponentFighter.Surname), true, false);
                }
                else
                {
                    if (m_Fighter1Portrait != null)
                    {
                        m_Fighter1Portrait.SetPortrait(opponentFighter.GetPortraitData());
                    }
                    LocUtils.SetTranslatedStringOnUI(m_NameFighter1, InsertNewLinesAfterEachCharacter(opponentFighter.Surname), true, false);

                    if (m_Fighter2Portrait != null)
                    {
                        m_Fighter2Portrait.SetPortrait(playerFighter.Fighter.GetPortraitData());
                    }
                    LocUtils.SetTranslatedStringOnUI(m_NameFighter2, InsertNewLinesAfterEachCharacter(playerFighter.Fighter.Surname), true, false);
                }

                LocUtils.SetTranslatedStringOnUI(m_Event, agreement.GetEventName(), true, false);

                LocUtils.SetTranslatedStringOnUI(m_Date, PlayerData.DateString(agreement.DateMonth, agreement.DateYear, false), true, false);

                // The weight class always comes from the player's fighter. This call passes false
                // as its first flag, unlike the other labels.
                LocUtils.SetTranslatedStringOnUI(m_WeightClass, WeightClassNames.GetName(playerFighter.Fighter.WeightClass), false, false);

                LocUtils.SetTranslatedStringOnUI(m_FightType, agreement.IsTitleFight ? TITLE_FIGHT : BOUT, true, false);
            }
        }       
    }

    /// <summary>
    /// Puts a newline between characters and adds none after the last one, so "Lee" becomes
    /// "L\ne\ne". An empty name, or a layout with the flag off, is returned unchanged.
    /// </summary>
    string InsertNewLinesAfterEachCharacter(string name)
    {
        if (name != string.Empty && m_InserNewLineAfterCharactersInName)
        {
            string outString = string.Empty;

            for (int i = 0; i < name.Length; ++i)
            {
                outString += name[i];

                if (i != name.Length - 1)
                {
                    outString += "\n";
                }
            }

            return outString;
        }
        return name;
    }
}
