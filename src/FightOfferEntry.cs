/*
 * Renders one fight offer card: the opponent's identity and rank, event title, date, location,
 * card placement, travel cost estimate, the player fighter's purse for that placement, and a
 * colour scheme keyed to the placement. SetFightOffer reads the offer and the player's fighter
 * together. The player's league decides the champion wording and whether the event title and
 * record are shown.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

using TMPro;

public class FightOfferEntry : MonoBehaviour
{
    public TextMeshProUGUI m_FighterName;
    public TextMeshProUGUI m_Record;
    public TextMeshProUGUI m_FightFee;
    public TextMeshProUGUI m_Date;
    public TextMeshProUGUI m_EventTitle;
    public TextMeshProUGUI m_Location;
    public TextMeshProUGUI m_CardPlacement;
    public TextMeshProUGUI m_TravelCost;
    public TextMeshProUGUI m_OpponentLevel;
    
    public Portrait m_FighterPortrait;
    public GameObject m_UnknownOpponent;

    public PalleteSwapComponent m_Background;
    public PalleteSwapComponent m_TitleText;
    public PalleteSwapComponent m_CardPlacementText;
    
    public ColourPaletteType m_Undercard;
    public ColourPaletteType m_MainCard;
    public ColourPaletteType m_MainEvent;
    public ColourPaletteType m_TitleFight;
    
    /// <summary>
    /// The travel cost text is this prefix plus the numeric value of the distance enum.
    /// </summary>
    public string m_TravelCostBaseTag = "FightOffersTravelCostEst_";
    public string m_OpponentLevelFormat = "FightOfferOpponentLevel";
    public string m_TitleFightTag = "TitleFight";

    public void SetFightOffer(FightOffer offer, PlayerFighterInfo player_fighter)
    {
        if (offer != null)
        {
            // Opponent name.
            string opponentName = "UnknownOpponent";
            string opponentRank;
            // Without an opponent, the name stays as the UnknownOpponent term and no rank is
            // built.
            if (offer.Opponent != null)
            {
                // Starts as the rank format filled with the QuestionMark term and is replaced once
                // the rank is read.
                opponentRank = LocUtils.GetTermTranslationWithParameters("FighterRankFormat", new List<string>() { "QuestionMark" });
                if (offer.Opponent != null)
                {
                    int rank = offer.OpponentRank;
                    // A positive rank is shown as a number, so rank 3 fills FighterRankFormat with
                    // 3. Rank 0 or below means champion, worded as interim champion when the
                    // player fighter's league and weight class have one.
                    if (rank > 0)
                    {
                        opponentRank = LocUtils.GetTermTranslationWithParameters("FighterRankFormat", new List<string>() { rank.ToString() });
                    }
                    else
                    {
                        if (PlayerData.DoesLeagueHaveInterimChampion(player_fighter.CurrentLeague, player_fighter.Fighter.WeightClass))
                        {
                            opponentRank = LocUtils.GetTranslationWithDefault("InterimChampion");
                        }
                        else
                        {
                            opponentRank = LocUtils.GetTranslationWithDefault("Champion");
                        }
                    }
                }

                List<Pair<string, string>> arguments = new List<Pair<string, string>>();
                arguments.Add(new Pair<string, string>("name", offer.Opponent.NameFull));
                arguments.Add(new Pair<string, string>("rank", opponentRank));
                opponentName = LocUtils.GetTermTranslationWithParameters("FightOffersRankNameFormat", arguments);

                if (m_FighterPortrait != null)
                {
                    // The portrait and the unknown-opponent placeholder are swapped only when a
                    // portrait is assigned; without one, this branch leaves the placeholder as it
                    // was.
                    m_FighterPortrait.gameObject.SetActive(true);
                    m_FighterPortrait.SetPortrait(offer.Opponent.GetPortraitData());
                    Utils.SetObjectActive(m_UnknownOpponent, false);
                }
                LocUtils.SetTranslatedStringOnUI(m_OpponentLevel, LocUtils.GetTermTranslationWithParameters(m_OpponentLevelFormat, new List<string>() { offer.OpponentLevel.ToString() }));
                // Re-enabled here because the no-opponent branch disables it, and the same card
                // can be set up again with another offer.
                m_OpponentLevel.enabled = true;
            }
            else
            {
                if (m_FighterPortrait != null)
                {
                    m_FighterPortrait.gameObject.SetActive(false);
                }
                Utils.SetObjectActive(m_UnknownOpponent, true);
                m_OpponentLevel.enabled = false;
            }

            string titleStr = string.Empty;
            // Outside the local league, the title is the short league name, a space and the event
            // number, and both the title and the record are shown. In the local league both are
            // hidden.
            if (player_fighter.CurrentLeague != BalanceDatabase.GetLocalLeagueID())
            {
                titleStr = BalanceDatabase.GetLeagueNameShortTranslated(player_fighter.CurrentLeague);
                titleStr += " " + offer.EventNumber.ToString();

                if (m_EventTitle != null)
                {
                    Utils.SetObjectActive(m_EventTitle.gameObject, true);
                }
                if (m_Record != null)
                {
                    Utils.SetObjectActive(m_Record.gameObject, true);
                }

                LocUtils.SetTranslatedStringOnUI(m_EventTitle, titleStr);
            }
            else
            {
                if (m_EventTitle != null)
                {
                    Utils.SetObjectActive(m_EventTitle.gameObject, false);
                }
                if (m_Record != null)
                {
                    Utils.SetObjectActive(m_Record.gameObject, false);
                }
            }
            
            LocUtils.SetTranslatedStringOnUI(m_FighterName, opponentName);
            LocUtils.SetTranslatedStringOnUI(m_Record, LocUtils.GetFighterRecord(offer.Opponent)); // record of opponent here so use utility function
            LocUtils.SetTranslatedStringOnUI(m_Date, PlayerData.DateString(offer.Month, offer.Year, false));

			LocUtils.SetTranslatedStringOnUI(m_Location, LocUtils.GetLocationString(offer.Location));

            if (offer.IsTitleFight)
            {
                // A title fight shows the title-fight term. Otherwise the ECardPlacement member's
                // name is used as the term, for example MainCard.
                LocUtils.SetTranslatedStringOnUI(m_CardPlacement, m_TitleFightTag, false);
            }
            else
            {
                LocUtils.SetTranslatedStringOnUI(m_CardPlacement, System.Enum.GetName(typeof(ECardPlacement), offer.CardPlacement), false);
            }

            // The distance lookup takes the location by ref, so a local copy is passed and any
            // change it makes stays out of the offer.
            string loc = offer.Location;
            ETravelDistance distance = BalanceDatabase.Regions.GetDistanceToLocation(ref loc, offer.Region);
            LocUtils.SetTranslatedStringOnUI(m_TravelCost, m_TravelCostBaseTag + ((int)distance).ToString());

            if (player_fighter != null)
            {
                // The purse is the player fighter's show fee for this placement, prefixed with the
                // translated purse title.
                int fightPurse = player_fighter.GetShowFee(offer.CardPlacement);
                LocUtils.SetTranslatedStringOnUI(m_FightFee, LocUtils.GetTranslationWithDefault("TravelScreenFightPurseTitle") + " " + LocUtils.GetCostString(fightPurse));
            }

            // Colours are applied only when all three palette components are assigned, and all
            // three get the same type.
            if (m_Background != null && m_CardPlacementText != null && m_TitleText != null)
            {
                // Undercard is the default. A main event gets the title-fight colour when it is a
                // title fight and the main-event colour otherwise, and a main card gets the
                // main-card colour.
                ColourPaletteType type = m_Undercard;
                if (offer.CardPlacement == ECardPlacement.MainEvent)
                {
                    type = offer.IsTitleFight ? m_TitleFight : m_MainEvent;
                }
                else if (offer.CardPlacement == ECardPlacement.MainCard)
                {
                    type = m_MainCard;
                }
                m_Background.SetPaletteType(type);
                m_CardPlacementText.SetPaletteType(type);
                m_TitleText.SetPaletteType(type);
            }
        }
    }
}
