/*
 * Shows the contract offers a fighter can take up, as a scrolling list grouped under tier
 * headings. SetFighter must run before Show: it stores the fighter, copies any offers passed in,
 * sets the current-league label and caches the fighter's rank. Show either lists those offers or,
 * when the set is empty, builds offers from the leagues whose WouldOfferThisFighterAContract
 * accepts the fighter; both paths can first add a hint about the next tier. Each entry that gets a
 * click handler calls AcceptOffer, which looks the league up in m_ContractOffers and passes the
 * chosen offer and the whole set to the negotiation flow. Hide clears the offers.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class LeagueContractOffersScreen : ScreenBaseComponent
{
    /// <summary>
    /// Localization term keys; the tier and lowest-level formats each receive one number as their
    /// only parameter.
    /// </summary>
    public string m_TitleTag = "LeagueContractOffersTitle";
    public string m_TierTag = "LeagueContractOffersTierFormat";
    public string m_LowestFighterLevelTag = "LeagueContractOffersLowestFighterLevelFormat";
    public string m_CurrentLeagueFormat = "LeagueContractOffersCurrentLeagueFormat";

    public TMPro.TextMeshProUGUI m_CurrentLeague;
    public GameObject m_OfferPrefab;

    private PlayerFighterInfo m_Fighter;
    /// <summary>
    /// Offers keyed by league ID. Filled from SetFighter's copy or, on the generated path, by
    /// AddLeagueEntry; AcceptOffer acts only on IDs found here.
    /// </summary>
    private Dictionary<int, ContractOffer> m_ContractOffers = new Dictionary<int, ContractOffer>();
    /// <summary>
    /// Fighter's rank in its current league and weight class, read once in SetFighter and used by
    /// GetRankForLeague to choose the rank shown on each offer.
    /// </summary>
    private int m_FighterRank;

    public override bool SubMenu
    {
        get { return true; }
    }

    public override bool ShowDefaultScreenHeader
    {
        get { return false; }
    }

    /// <summary>
    /// With a null fighter nothing is set up and Show draws no list. A null offers dictionary
    /// leaves m_ContractOffers as it is, which is empty on first use or after Hide, so Show then
    /// generates offers itself.
    /// </summary>
    public void SetFighter(PlayerFighterInfo fighter, Dictionary<int, ContractOffer> offers)
    {
        m_Fighter = fighter;
        if(m_Fighter != null)
        {
            SharedScrollListManager.Show(m_TitleTag,true,EScrollRectConfig.LeagueContractOffers,true);
            SharedScrollListManager.SetTitleStyle(TextStyleType.EVENT_TITLE);

            string currLeague = BalanceDatabase.GetLeagueNameTranslated(m_Fighter.CurrentLeague);
            currLeague = LocUtils.GetTermTranslationWithParameters(m_CurrentLeagueFormat, new List<string>() { currLeague }, false);
            LocUtils.SetTranslatedStringOnUI(m_CurrentLeague, currLeague);

            if (offers != null)
            {
                // Copied so that adding generated entries or clearing in Hide leaves the caller's
                // dictionary untouched.
                m_ContractOffers = new Dictionary<int, ContractOffer>(offers);
            }

            m_FighterRank = PlayerData.GetRank(fighter.Fighter.ID, fighter.CurrentLeague, fighter.Fighter.WeightClass);
        }
    }

    public override void Show(EScreen screenReplacing)
    { 
        base.Show(screenReplacing);
        if(m_Fighter != null)
        {
            if(TutorialManager.Stage == TutorialStage.RecruitSecondFighter_LeagueOffersScreen)
            {
                Singleton<TutorialPointerControl>.Instance.SetTargetForPointer(TutorialPointer.Down, SharedScrollListManager.ScrollRectTransform);
            }

            // An empty offer set means none were passed in, so offers are built here from the
            // balance data.
            if(m_ContractOffers.Count == 0)
            {
                //If this was the result of the fighter asking, generate our own offers
                List<Pair<int, FightLeague>> leaguesIWouldOfferThemForLower = new List<Pair<int, FightLeague>>();
                foreach (KeyValuePair<int, FightLeague> league in BalanceDatabase.FightLeagues.Leagues)
                {
                    //Add any league that I'd be willing to offer this fighter a contract in
                    if(league.Value.WouldOfferThisFighterAContract(m_Fighter, league.Key))
                    {
                        leaguesIWouldOfferThemForLower.Add(new Pair<int, FightLeague>(league.Key, league.Value));
                    }
                }

                //sort by sort order
                leaguesIWouldOfferThemForLower.Sort((Pair<int, FightLeague> x, Pair<int, FightLeague> y) =>
                    {
                        return x.Second.SortOrder.CompareTo(y.Second.SortOrder);
                    }
                );

                if(leaguesIWouldOfferThemForLower.Count > 0)
                {
                    // Example: if the first league has tier 2, nextTier is 3, the heading shows 5
                    // - 3 = 2 and the level line shows the smallest MinLevelForLeague among tier-3
                    // leagues. With nextTier of 5 or more no hint is added.
                    int highestTier = leaguesIWouldOfferThemForLower[0].Second.Tier;
                    int nextTier = highestTier + 1;
                    if(nextTier < 5)
                    {
                        //Let the player know about higher leagues
                        int nextTierAsLeagueCount = 5 - nextTier;
                        string tierText = LocUtils.GetTermTranslationWithParameters(m_TierTag, new List<string>() { nextTierAsLeagueCount.ToString() });
                        SharedScrollListManager.AddTextLineToList(tierText);

                        int lowestFighterLevel = GetLowestFighterLevelForTier(nextTier);
                        string lowestLevelText = LocUtils.GetTermTranslationWithParameters(m_LowestFighterLevelTag, new List<string>() { lowestFighterLevel.ToString() });
                        SharedScrollListManager.AddTextLineToList(lowestLevelText);
                    }
                }

                //and sort add the offers from the generated leagues
                int currTier = 6;
                // currTier starts at 6, so the first league with a tier below 6 emits a heading;
                // after that a heading is added each time the tier falls below the last one, so
                // consecutive same-tier leagues share one heading.
                for (int i = 0; i < leaguesIWouldOfferThemForLower.Count; i++)
                {
                    //Add tier if needed
                    if(leaguesIWouldOfferThemForLower[i].Second.Tier < currTier)
                    {
                        currTier = leaguesIWouldOfferThemForLower[i].Second.Tier;
                        // Headings show 5 minus the tier, e.g. tier 4 shows 1 and tier 1 shows 4.
                        int tierString = 5 - currTier;
                        string tierText = LocUtils.GetTermTranslationWithParameters(m_TierTag, new List<string>() { tierString.ToString() });
                        SharedScrollListManager.AddTextLineToList(tierText);
                    }
                    // Also records the generated offer in m_ContractOffers, which AcceptOffer
                    // needs before it will act on the click.
                    AddLeagueEntry(leaguesIWouldOfferThemForLower[i]);
                }
            }
            else
            {
                //If we have some offers, determine our highest tier
                if (m_ContractOffers.Count > 0)
                {
                    // Uses the largest m_Tier among the offers; e.g. offers in tiers 1 and 3 give
                    // 3, so the hint is for tier 4 and shows 5 - 4 = 1.
                    int highestTier = GetHighestTierWithOffer();
                    int nextTier = highestTier + 1;
                    if(nextTier < 5)
                    {
                        int nextTierAsLeagueCount = 5 - nextTier;
                        string tierText = LocUtils.GetTermTranslationWithParameters(m_TierTag, new List<string>() { nextTierAsLeagueCount.ToString() });
                        SharedScrollListManager.AddTextLineToList(tierText);

                        int lowestFighterLevel = GetLowestFighterLevelForTier(nextTier);
                        string lowestLevelText = LocUtils.GetTermTranslationWithParameters(m_LowestFighterLevelTag, new List<string>() { lowestFighterLevel.ToString() });
                        SharedScrollListManager.AddTextLineToList(lowestLevelText);
                    }
                }

                // Same heading rule as the generated path, applied in the dictionary's enumeration
                // order.
                int currTier = 6;
                //and sort add the offers we have
                foreach (KeyValuePair<int, ContractOffer> kvp in m_ContractOffers)
                {
                    //Add tier if needed
                    if(kvp.Value.m_Tier < currTier)
                    {
                        currTier = kvp.Value.m_Tier;
                        int tierString = 5 - currTier;
                        string tierText = LocUtils.GetTermTranslationWithParameters(m_TierTag, new List<string>() { tierString.ToString() });
                        SharedScrollListManager.AddTextLineToList(tierText);
                    }
                    AddLeagueEntry(kvp.Value);
                }
            }
        }
    }

    /// <summary>
    /// Returns the smallest MinLevelForLeague among leagues whose Tier equals tier, or 11 when none
    /// is lower, which includes the case where no league has that tier.
    /// </summary>
    private int GetLowestFighterLevelForTier(int tier)
    {
        int lowestLevel = 11;
        foreach(KeyValuePair<int, FightLeague> entry in BalanceDatabase.FightLeagues.Leagues)
        {
            if(entry.Value.Tier == tier)
            {
                if(entry.Value.MinLevelForLeague < lowestLevel)
                {
                    lowestLevel = entry.Value.MinLevelForLeague;
                }
            }
        }
        return lowestLevel;
    }

    /// <summary>
    /// Returns the largest m_Tier among the offers, or 0 when there are no offers or no tier above
    /// 0.
    /// </summary>
    private int GetHighestTierWithOffer()
    {
        int maxTier = 0;
        if (m_ContractOffers.Count > 0)
        {
            foreach(KeyValuePair<int, ContractOffer> offer in m_ContractOffers)
            {
                if(offer.Value.m_Tier > maxTier)
                {
                    maxTier = offer.Value.m_Tier;
                }
            }
        }
        return maxTier;
    }

    public override void Hide(EScreen screenReplacingThis)
    { 
        base.Hide(screenReplacingThis);
        SharedScrollListManager.Hide();
        // After clearing, a later SetFighter with null offers leads Show to generate offers again.
        m_ContractOffers.Clear();
    }

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.Hide();
    }

    /// <summary>
    /// IDs not in m_ContractOffers are ignored. During the league-offers tutorial stage the
    /// tutorial is advanced before switching to the negotiation screen.
    /// </summary>
    private void AcceptOffer(int leagueID)
    {
        if(m_Fighter != null && m_ContractOffers.ContainsKey(leagueID))
        {
            if (TutorialManager.Stage == TutorialStage.RecruitSecondFighter_LeagueOffersScreen)
            {
                TutorialManager.Advance();
            }

            //Get out League Contract Data
            Singleton<ScreenFlowManager>.Instance.ShowLeagueContractNegotiation(m_Fighter, m_ContractOffers[leagueID], m_ContractOffers);
        }
    }

    /// <summary>
    /// Builds an offer on the fly for a generated league: a LeagueContractNegotiation for this
    /// fighter wrapped in a ContractOffer carrying the league's tier. The row is still added and
    /// its RectTransform returned when the contract data or m_Offer is missing, but it then gets no
    /// data and no click handler. Returns null when the prefab or list holder is absent.
    /// </summary>
    private RectTransform AddLeagueEntry(Pair<int, FightLeague>  entry)
    {
        //add entry for local offers
        if(m_OfferPrefab != null && SharedScrollListManager.ContentHolder != null)
        {
            GameObject offerTemplate = SharedScrollListManager.AddNewEntryToList(ref m_OfferPrefab, "offer", true);
            if (offerTemplate != null)
            {
                LeagueContractOfferEntry contractData = offerTemplate.GetComponent<LeagueContractOfferEntry>();
                if (contractData != null)
                {
                    FightLeagueContract contractForLeague = BalanceDatabase.FightLeagues.GetContractData(entry.First);
                    if (contractForLeague != null)
                    {
                        LeagueContractNegotiation entryForNextContract = new LeagueContractNegotiation(entry.First, m_Fighter);
                        ContractOffer leagueEntry = new ContractOffer(entry.First, entry.Second.Tier, entryForNextContract);

                        if(leagueEntry.m_Offer != null)
                        {
                            // Keyed by league ID, so a later offer for the same league replaces an
                            // earlier one.
                            m_ContractOffers[leagueEntry.m_LeagueID] = leagueEntry;
                            contractData.SetLeagueOffer(leagueEntry, GetRankForLeague(leagueEntry.m_LeagueID));

                            //Ensure that clicking on the offer kicks off the correct process
                            Button button = offerTemplate.GetComponent<Button>();
                            if (button != null)
                            {
                                // Removes listeners already on the button so a click calls only
                                // this offer's AcceptOffer.
                                button.onClick.RemoveAllListeners();
                                button.onClick.AddListener(delegate
                                {
                                    AcceptOffer(leagueEntry.m_LeagueID);
                                });
                            }
                        }
                    }
                }
                return offerTemplate.GetComponent<RectTransform>();
            }
        }
        return null;
    }

    /// <summary>
    /// Shows an existing offer as given; unlike the other overload it does not write into
    /// m_ContractOffers, because its only caller passes offers taken from there.
    /// </summary>
    private RectTransform AddLeagueEntry(ContractOffer offer)
    {
        //add entry for local offers
        if(m_OfferPrefab != null && SharedScrollListManager.ContentHolder != null && offer != null)
        {
            GameObject offerTemplate = SharedScrollListManager.AddNewEntryToList(ref m_OfferPrefab, "offer", true);
            if (offerTemplate != null)
            {
                LeagueContractOfferEntry contractData = offerTemplate.GetComponent<LeagueContractOfferEntry>();
                if (contractData != null)
                {
                    contractData.SetLeagueOffer(offer, GetRankForLeague(offer.m_LeagueID));

                    //Ensure that clicking on the offer kicks off the correct process
                    Button button = offerTemplate.GetComponent<Button>();
                    if (button != null)
                    {
                        button.onClick.RemoveAllListeners();
                        button.onClick.AddListener(delegate
                        {
                            AcceptOffer(offer.m_LeagueID);
                        });
                    }
                }
                return offerTemplate.GetComponent<RectTransform>();
            }
        }
        return null;
    }

    public override void ApplyTutorialRequirements()
    {
        // Tutorial requirements are applied only during the league-offers tutorial stage.
        if(TutorialManager.Stage == TutorialStage.RecruitSecondFighter_LeagueOffersScreen)
        {
            base.ApplyTutorialRequirements();
        }
    }

    /// <summary>
    /// Picks the rank number shown on an offer; -1 for the local league, for the fighter's own
    /// league, and when the league lookup fails. Outside the local league the cached rank picks a
    /// band: rank 3 with a new tier no greater than the current tier gives 5, rank 3 into a greater
    /// tier or rank 7 gives 9, rank 15 gives 19, and rank 20 or more gives the target league's
    /// NumFighters - 1.
    /// </summary>
    private int GetRankForLeague(int league_id)
    {
        //Local League Rank N/A, current rank is self
        if(league_id == BalanceDatabase.GetLocalLeagueID())
        {
            return -1;
        }
        if(league_id == m_Fighter.CurrentLeague)
        {
            return -1;
        }

        int currentTier = BalanceDatabase.FightLeagues.GetTierForLeague(m_Fighter.CurrentLeague);
        int newTier = BalanceDatabase.FightLeagues.GetTierForLeague(league_id);

        int rankForLeague = -1;

        //Are we on the local league? if so its simple, its the fighter limit
        if(m_Fighter.CurrentLeague != BalanceDatabase.GetLocalLeagueID())
        {
            if (m_FighterRank < 5 && newTier <= currentTier)
            {
                rankForLeague = 5;
            }
            else if (m_FighterRank < 10)
            {
                rankForLeague = 9;
            }
            else if (m_FighterRank < 20)
            {
                rankForLeague = 19;
            }
            else
            {
                //just give the base amount
                FightLeague league = BalanceDatabase.FightLeagues.GetLeague(league_id);
                if (league != null)
                {
                    rankForLeague = league.NumFighters - 1;
                }
            }
        }
        else
        {
            //just give the base amount
            FightLeague league = BalanceDatabase.FightLeagues.GetLeague(league_id);
            // A fighter in the local league always gets the target league's NumFighters - 1, e.g.
            // 19 for a league of 20.
            if (league != null)
            {
                rankForLeague = league.NumFighters - 1;
            }
        }

        return rankForLeague;
    }
}
