/*
 * Displays one past fight from a fighter's history as an event line, the opponent's name and a
 * result line. The result's wording and colour depend on win, loss or no contest and on title
 * status. SetEntry calls SetColour, GetEventName and GetOpponentName, then picks a format term for
 * the result from the outcome.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class FighterHistoricalFight : MonoBehaviour
{
    /// <summary>
    /// Localisation term keys for the result and event-title lines.
    /// </summary>
    private const string m_WinTitleFormat     = "FighterHistoryWinTitleFormat";
    private const string m_DefendedTitleFormat = "FighterHistoryDefendedTitleFormat";
    private const string m_WinFormat          = "FighterHistoryWinFormat";
    private const string m_LoseTitleFormat    = "FighterHistoryLoseTitleFormat";
    private const string m_LoseFormat         = "FighterHistoryLoseFormat";
    private const string m_NoContestFormat    = "FighterHistoryNCFormat";
    private const string m_TitleFormat     = "FighterHistoryEventTitleFormat";

    public TextMeshProUGUI m_OppName;
    public TextMeshProUGUI m_Event;
    public TextMeshProUGUI m_Result;

    public PalleteSwapComponent m_ColourSwapComp;

    /// <summary>
    /// One palette per outcome; a title win uses its own colour, while a plain win uses
    /// m_WinColour.
    /// </summary>
    public ColourPaletteType m_WinColour;
    public ColourPaletteType m_TitleWinColour = ColourPaletteType.RANKINGS_TEXT_PLAYER_FIGHTER;
    public ColourPaletteType m_LoseColour = ColourPaletteType.NEGATIVE_RHS_FOOTER_BUTTON;
    public ColourPaletteType m_NCColour = ColourPaletteType.BLUE_GREY_500;

    public void SetEntry(FighterHistoryEntry entry, WeightClassEnums wc)
    {
        if (entry != null)
        {
            SetColour(entry);

            LocUtils.SetTranslatedStringOnUI(m_Event, GetEventName(entry));
            LocUtils.SetTranslatedStringOnUI(m_OppName, GetOpponentName(entry, wc));

            List<Pair<string, string>> arguments = new List<Pair<string, string>>();
            // Every result format gets the weight class's abbreviation term, which is the weight
            // class name with Abbr appended, and the fight method as the EFightResult member's
            // name.
            arguments.Add(new Pair<string, string>("weightClass", WeightClassNames.GetName(wc) + "Abbr"));
            arguments.Add(new Pair<string, string>("method", System.Enum.GetName(typeof(EFightResult), entry.Result.FightResult)));
            string resultStr = string.Empty;
            switch (entry.Result.FightOutcome)
            {
                case EFightOutcome.Win:
                    {
                        // A win splits three ways: title defence, title won, or a non-title win.
                        if (entry.WasTitleFight)
                        {
                            if (entry.WasTitleDefence)
                            {
                                resultStr = LocUtils.GetTermTranslationWithParameters(m_DefendedTitleFormat, arguments);
                            }
                            else
                            {
                                resultStr = LocUtils.GetTermTranslationWithParameters(m_WinTitleFormat, arguments);
                            }
                        }
                        else
                        {
                            resultStr = LocUtils.GetTermTranslationWithParameters(m_WinFormat, arguments);
                        }
                    }
                    break;
                case EFightOutcome.Lose:
                    {
                        resultStr = LocUtils.GetTermTranslationWithParameters(entry.WasTitleFight ? m_LoseTitleFormat : m_LoseFormat, arguments);
                    }
                    break;
                case EFightOutcome.NoContest:
                    {
                        // A no contest passes the term itself with no parameters; any outcome not
                        // listed leaves the result empty.
                        resultStr = m_NoContestFormat;
                    }
                    break;
            }
            LocUtils.SetTranslatedStringOnUI(m_Result, resultStr);
        }
    }

    private string GetEventName(FighterHistoryEntry entry)
    {
        string eventName = BalanceDatabase.GetLeagueNameTranslated(entry.League);
        // Outside the local league the event number is appended to the league name. The line then
        // combines the date and that name through the event-title format.
        if (entry.League != BalanceDatabase.GetLocalLeagueID())
        {
            eventName += " " + entry.Event;
        }
        
        return LocUtils.GetTermTranslationWithParameters(m_TitleFormat, new List<string>() { PlayerData.DateString(entry.Month, entry.Year, true), eventName });
    }

    private string GetOpponentName(FighterHistoryEntry entry, WeightClassEnums wc)
    {
        string oppName = string.Empty;
        // An opponent ID of 0 skips both lookups. Active fighters in the entry's league and the
        // given weight class are checked before retired fighters.
        if (entry.Result.OpponentID != 0)
        {
            Fighter opponent = PlayerData.GetNonPlayerFighter(entry.Result.OpponentID, entry.League, wc);
            if (opponent != null)
            {
                oppName = opponent.NameFull;
            }
            else
            {
                RetiredNonPlayerFighter retiredOpponent = PlayerData.GetRetiredNonPlayerFighter(entry.Result.OpponentID);
                if (retiredOpponent != null)
                {
                    oppName = retiredOpponent.NameFull;
                }
            }
        }
        
        // When no name was found, a randomly chosen tweet text tag under TweetsFighters is used,
        // so the fallback can differ between calls.
        if (oppName == string.Empty)
        {
            oppName = "TweetsFighters/" + BalanceDatabase.Tweets.GetRandomTextTagForTweet(UniqueTextID.CAREER_MILESTONE_16);
        }

        return oppName;
    }

    private void SetColour(FighterHistoryEntry entry)
    {
        if (entry != null && m_ColourSwapComp != null)
        {
            // Outcomes other than the three listed leave the palette unchanged.
            switch (entry.Result.FightOutcome)
            {
                case EFightOutcome.Win:
                    m_ColourSwapComp.SetPaletteType(entry.WasTitleFight ? m_TitleWinColour : m_WinColour);
                    break;
                case EFightOutcome.Lose:
                    m_ColourSwapComp.SetPaletteType(m_LoseColour);
                    break;
                case EFightOutcome.NoContest:
                    m_ColourSwapComp.SetPaletteType(m_NCColour);
                    break;
            }
        }
    }
}
