using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// Used by FightLeague to store the rankings of each fighter in a league.
/// Stores fighters by their IDs, the generic fighters accessed are created on demand in the database.
/// </summary>
[System.Serializable]
public class LeagueFighterRankings
{
	/// <summary>
	/// Maximum number of entries.
	/// </summary>
    const int MAX_ENTRIES = 50;

	/// <summary>
	/// List store the league rankings, 0 = 1 = number 1
	/// </summary>
	private List<LeagueFighter> m_FighterRankings = new List<LeagueFighter>();

    /// <summary>
    /// For when the league contains an injured champ, the contender will take the title so league stays full, but when injured champ returns 
    /// league is bigger than normal, so they need to drop out / go back to contender
    /// </summary>
    private bool m_InterimChamp = false;

    /// <summary>
    /// Fighters available for simulated fights this month
    /// </summary>
    [System.NonSerialized]
    private List<LeagueFighter> m_FightersForSimulatedFights = new List<LeagueFighter>();

    /// <summary>
    /// Fights picked for simulation this month
    /// </summary>
    [System.NonSerialized]
    private List<SimulatedFightData> m_SimulatedFights = new List<SimulatedFightData>();

    /// <summary>
    /// Tracks event dates and locations while building fight offers
    /// </summary>
    [System.NonSerialized]
    private List<EventDateAndLocation> m_EventData = new List<EventDateAndLocation>();

    /// <summary>
    /// Used to convey the list of LeagueFighters ordered by Rank
    /// </summary>
    public List<LeagueFighter> FighterRankings
    {
        get { return m_FighterRankings; }
        set { m_FighterRankings = value; }
    }

	/// <summary>
    /// This function provides the comparison function for a sort of fighters.
    /// </summary>
    /// <param name="a">A fighter.</param>
    /// <param name="b">Another fighter.</param>
    /// <returns>The fighter that is better.</returns>
    static int CompareFighters(Fighter a, Fighter b)
    {
        // Ranking is by wins minus losses, highest first, because b is compared to a. Example:
        // 10-2 (8) sorts ahead of 5-1 (4).
        int a_record = (a.Record.Wins - a.Record.Losses);
        int b_record = (b.Record.Wins - b.Record.Losses);

        return b_record.CompareTo(a_record);
    }

    /// <summary>
    /// Used to populate the league when a new game starts.
    /// </summary>
    /// <param name="fighters">The fighters to multiple the league with.</param>
	public void SetUpLeagueWithFighters(ref List<Fighter> fighters, WeightClassEnums weight_class)
    {
        // Sort the fighters
        fighters.Sort(CompareFighters);

        m_FighterRankings.Capacity = fighters.Count;

        // Now store the fighters by their ids in the fighter rankings list
        for (int i = 0; i < fighters.Count; ++i)
        {
            // Store the random number used to create the fighters stats, this is to allow us to rebuild the instance
            // Saving all those stat values is straighforward, but also inefficent
            fighters[i].StatRandomSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            m_FighterRankings.Add(new LeagueFighter(fighters[i]));
        }    
    }
    public void AddFighter(uint fighter_id)
    {
        m_FighterRankings.Add(new LeagueFighter(fighter_id));
    }
    public void AddFighter(Fighter fighter)
    {

        if (fighter != null)
            m_FighterRankings.Add(new LeagueFighter(fighter));
    }
    public void AddFighter(uint fighter_id, int rank)
    {
        // Clamping to Count - 1 means an insert never lands after the current last entry. Example:
        // rank 99 in a 20-fighter list goes to index 19, ahead of the old last fighter.
        rank = Mathf.Clamp(rank, 0, m_FighterRankings.Count - 1);
        m_FighterRankings.Insert(rank, new LeagueFighter(fighter_id));
    }
    public void AddFighter(Fighter fighter, int rank)
    {
        if (fighter != null)
        {
            rank = Mathf.Clamp(rank, 0, m_FighterRankings.Count - 1);
            m_FighterRankings.Insert(rank, new LeagueFighter(fighter));
        }
    }
    public bool RemoveFighter(uint fighter_id)
    {
        for (int i = 0; i < m_FighterRankings.Count; ++i)
        {
            if (fighter_id == m_FighterRankings[i].FighterID)
            {
                m_FighterRankings.RemoveAt(i);

                // As we've removed someone from the top of rankings, make sure the new champ is marked as interim and give them back their title
                if (i == 0)
                    SetInterimChamp();
                return true;
            }
        }
        return false;
    }
	
	/// <summary>
	/// Removes the lowest ranked fighter from league. Used for league expansion to remove other fighters.
	/// </summary>
	/// <returns>Removed fighter</returns>
    public Fighter RemoveLowestRankedNonPlayerFighter()
	{
        // The scan runs from the bottom. ID-only entries and fighters with a player-booked fight
        // are skipped, so the lowest eligible fighter is removed.
        int last = m_FighterRankings.Count - 1;
        for (int i = last; i >= 0; i--)
        {
            if (m_FighterRankings[i].Fighter != null && !PlayerData.DoesFighterHaveFightBooked(m_FighterRankings[i].FighterID))
			{
				Fighter fighter = m_FighterRankings[i].Fighter;
				m_FighterRankings.RemoveAt(i);

                // As we've removed someone from the top of rankings, make sure the new champ is marked as interim and give them back their title
                if (i == 0)
                    SetInterimChamp();

				return fighter;
			}
        }
         return null;
    }

    /// <summary>
    /// Index 0 is always the champ. A null Fighter there is an ID-only entry. When PlayerData knows
    /// that ID, the team is credited with the belt and any booked fight becomes a title fight.
    /// </summary>
    void SetInterimChamp()
    {
        m_InterimChamp = true;

        if (m_FighterRankings[0].Fighter == null)
        {
            PlayerFighterInfo pfi = PlayerData.GetFighter(m_FighterRankings[0].FighterID);
            if (pfi != null)
            {
                PlayerData.TeamRecordWonBelt(pfi, true);
                PlayerData.UpgradeAnyBookedFightForFighterToTitleFight(m_FighterRankings[0].FighterID);
            }
        }
    }

    public bool HasInterimChamp
    {
        get { return m_InterimChamp; }
        set { m_InterimChamp = value; }
    }

    public Fighter GetFighter(uint fighter_id)
    {
        LeagueFighter a_fighter = m_FighterRankings.Find(item => item.FighterID == fighter_id);
        if (a_fighter != null)
            return a_fighter.Fighter;
        return null;
    }
    public int GetRank(uint fighter_id)
    {
        // The returned index is the rank, with 0 the champ and -1 meaning not in this league.
        for (int i = 0; i < m_FighterRankings.Count; ++i)
        {
            if (m_FighterRankings[i].FighterID == fighter_id)
            {
                return i;
            }
        }
        return -1;
    }
    public uint GetFighterIDForRank(int rank)
    {
        // Out-of-range ranks return the champ or the last fighter instead of throwing.
        rank = Mathf.Clamp(rank, 0, m_FighterRankings.Count - 1);
        return m_FighterRankings[rank].FighterID;
    }

    /// <summary>
    /// This function adjust the rankings of the league after a fight.
    /// This winner moves up the rank, the loser falls down the rank.
    /// </summary>
    /// <param name="winner_id">The fighter that won the fight.</param>
    /// <param name="loser_id">The fighter that lost the fight.</param>
    public void AdjustRankingsPostFight(uint winner_id, uint loser_id)
    {
        AdjustRankings(winner_id, loser_id);
    }
	
	/// <summary>
	/// Strips the champ off their title.
	/// </summary>
	/// <returns><c>true</c> if it was the champ that was stripped else <c>false</c>.</returns>
	/// <param name="fighter_id">The fighter who is the champ.</param>
    public bool StripTitleIfChamp(uint fighter_id)
    {
        // The champ swaps to index 1 and the former top contender takes index 0. Example: [A,B,C]
        // becomes [B,A,C]. The interim flag is not set here.
        if (m_FighterRankings[0].FighterID == fighter_id)
        {
            // We should now become a contender, so remove us as the champ
            LeagueFighter item = m_FighterRankings[0];
            m_FighterRankings.RemoveAt(0);
            m_FighterRankings.Insert(1, item);

            return true;
        }
        return false;
    }
    public void ReinstateChamp(uint fighter_id)
    {
        LeagueFighter champ = null;
        for (int i = 0; i < m_FighterRankings.Count; ++i)
        {
            if (fighter_id == m_FighterRankings[i].FighterID)
            {
                champ = m_FighterRankings[i];
                m_FighterRankings.RemoveAt(i);
            }
        }
        // The returning champ goes to index 0 and everyone else shifts down one, so an interim
        // champ becomes rank 1.
        m_FighterRankings.Insert(0, champ);
    }

	/// <summary>
	/// Gets the fight offers.
	/// </summary>
	/// <returns>The fight offers.</returns>
	/// <param name="fighter_id">Fighter id.</param>
	/// <param name="num_fights">Number of fights on offer.</param>
	/// <param name="league">Used to get what on what months the fighters are generally available, and access regional stuff</param>
	/// <param name="weight_class">Check this so we don't offer fight outside of player FightLeague.</param>
	/// <param name="event_num">Check this so we offer fights after this event, so skip TFA injury timer.</param>
	/// <param name="rep_with_league">Needed to know how to schedule</param>
    public List<FightOffer> GetFightOffers(uint fighter_id, int num_fights, int league,
                                           WeightClassEnums weight_class, int event_num,
                                           float rep_with_league)
    {
        int rank = GetRank(fighter_id);
        if (rank != -1)
        {
			FightLeague fight_league = BalanceDatabase.FightLeagues.GetLeague(league);
            PlayerFighterInfo info = PlayerData.GetFighter(fighter_id);
            if (fight_league != null && info != null)
            {
                if (m_EventData == null)
                {
                    m_EventData = new List<EventDateAndLocation>();
                }
                // m_EventData is filled by PlayerData with this league's existing events before
                // any offers are added.
                PlayerData.GetEventDataForLeague(league, ref m_EventData);
                List<FightOffer> offers = new List<FightOffer>();

                int current_month = PlayerData.Month;
                int current_year = PlayerData.Year;

                // Base large window around player rank, this then gets adjusted depending on what events we have booked for the player.
                int start_index = rank;
                int attempts = 0;
				// Reputation scales how many offers are sought. The clamp keeps the result between
				// 1 and num_fights, so even zero reputation looks for one offer.
				num_fights = Mathf.Clamp( Mathf.RoundToInt(MathExtensions.ConvertValueToNewRange(rep_with_league, 0f , 1f, 1f, num_fights + 1)), 1, num_fights);

				// Below 0.25 reputation offers cap at UnderCard, from 0.25 to below 0.6 at
				// MainCard, and from 0.6 up at MainEvent.
				ECardPlacement player_highest_event = ECardPlacement.MainEvent;
				if (rep_with_league < 0.6f)
				{
					player_highest_event = rep_with_league < 0.25f ? ECardPlacement.UnderCard : ECardPlacement.MainCard;
				}

                // Decide if we want to add a title shot
                bool has_title_shot_fight = false;
                // The champ cannot receive a title shot. The perk is consumed only when the offer
                // is actually made.
                if (rank != 0 && info.HasPerk(EPerk.TitleShot))
                {
                    int champ_rank = 0;
                    LeagueFighter champ = m_FighterRankings[champ_rank];
                    if (champ != null && champ.Fighter != null)
                    {
                        // Can this fighter be offered this fight?
                        int months = champ.Fighter.MonthsToNextFight + 1;
                        if (!PlayerData.DoesFighterHaveFightBooked(champ.FighterID) &&
                            champ.Fighter.CanFight(months))
                        {
                            int month = 0;
                            int year = 0;
                            Date.AddMonths(current_month, current_year, months, ref month, ref year);
                            int region = 0;
                            string location;
                            int index = GetIndexOfEventOn(month, year);
                            if (index != -1)
                            {
                                region = m_EventData[index].Region;
                                location = m_EventData[index].Location;
                            }
                            else
                            {
                                region = BalanceDatabase.FightLeagues.GetRandomRegionForLeague(league);
                                location = BalanceDatabase.Regions.GetRandomLocationFromRegion(region);
                            }

                            ECardPlacement placement = ECardPlacement.MainEvent;

                            // make sure the opponent doesn't have a main event for this month
                            if (placement == ECardPlacement.MainEvent && HasMainEvent(month, year))
                            {
                                // If either of us are champ in this match, then bump the fight up by a month to avoid clash, other wise downgrade to main card
                                if (rank == 0 || champ_rank == 0)
                                {
                                    do
                                    {
                                        Date.AddMonths(month, year, 1, ref month, ref year);
                                        months++;
                                    }
                                    // Possible the date has just moved to a different MainCard that is already booked in so test date again and adjust location if found
                                    while (HasMainEvent(month, year));
                                    // The date moved, so region and location are refreshed only if
                                    // a tracked event falls on the new month. Otherwise the first
                                    // month's choice is kept.
                                    index = GetIndexOfEventOn(month, year);
                                    if (index != -1)
                                    {
                                        region = m_EventData[index].Region;
                                        location = m_EventData[index].Location;
                                    }
                                }
                                else
                                {
                                    placement = ECardPlacement.MainCard;
                                }
                            }

                            // event_num + months places the offer that many events ahead of the
                            // current one.
                            offers.Add(new FightOffer(champ.Fighter, champ_rank, month, year, placement, ref location, region, event_num + months));

                            // Add our date info to our tracker, so can make sure a fight is not already booked and what level event we want to offer fights at
                            m_EventData.Add(new EventDateAndLocation(month, year, region, ref location, placement == ECardPlacement.MainEvent));

                            has_title_shot_fight = true;

                            // Clear the perk
                            info.RemovePerk(EPerk.TitleShot);
                        }
                    }
                }
                
                // attempts is capped at MAX_ENTRIES * 2 (100), so the loop ends even when no
                // eligible opponent exists. A title shot stops any further offers being added.
                while (!has_title_shot_fight && (offers.Count < num_fights && attempts < MAX_ENTRIES * 2) )
                {
                    attempts++;

                    // The int Random.Range gives an offset of -6..5 around the player's rank,
                    // clamped to the list. Example: rank 2 draws from -4..7 and becomes 0..7.
                    int opp_index = start_index + ((rank == m_FighterRankings.Count) ? UnityEngine.Random.Range(1, 6) : UnityEngine.Random.Range(-6, 6));
                    opp_index = Mathf.Clamp(opp_index, 0, m_FighterRankings.Count - 1);

                    LeagueFighter opponent = m_FighterRankings[opp_index];

                    // This gives us the minimum number of months to next fight based on the league
                    int months = fight_league.GetMonthsToNextFight();

                    // An entry with a null Fighter is held by ID only, the same entries
                    // SetInterimChamp looks up through PlayerData. Such entries are never offered
                    // as opponents.
                    if (opp_index != rank && 
                        opponent != null && opponent.Fighter != null && 
                        info.LastOpponentID != opponent.FighterID &&
                        !PlayerData.DoesFighterHaveFightBooked(opponent.FighterID) &&
                        opponent.Fighter.CanFight(months) )
                    {

                        // Check we don't already have this fighter as an offer
                        bool already_offered = false;
                        for (int o = 0; o < offers.Count; o++)
                        {
                            FightOffer off = offers[o];
                            if (off != null && off.Opponent != null && off.Opponent.ID == opponent.FighterID)
                            {
                                already_offered = true;
                            }
                        }

                        if (!already_offered)
                        {
                            // Work out date of fight
                            int month = 0;
                            int year = 0;
                            Date.AddMonths(current_month, current_year, months, ref month, ref year);
                            int region = 0;
                            string location;
                            int index = GetIndexOfEventOn(month, year);
                            if (index != -1)
                            {
                                region = m_EventData[index].Region;
                                location = m_EventData[index].Location;
                            }
                            else
                            {
                                region = BalanceDatabase.FightLeagues.GetRandomRegionForLeague(league);
                                location = BalanceDatabase.Regions.GetRandomLocationFromRegion(region);
                            }

                            // Work out what card this opponent is on, based on the ranks of both fighters
                            ECardPlacement placement = ECardPlacement.UnderCard;

                            if (rank == 0 || opp_index == 0)
                            {
                                placement = ECardPlacement.MainEvent;
                                // Meeting the champ counts as a title shot and ends the search.
                                // The pruning below then drops every other offer.
                                has_title_shot_fight = (opp_index == 0);
                            }
                            else
                            {
                                if(rank < 10 && opp_index < 10)
                                {
                                    placement = UnityEngine.Random.value > 0.9f ? ECardPlacement.MainEvent : ECardPlacement.MainCard;
                                }
                                else if(info.HasPerk(EPerk.MainCard))
                                {
                                    placement = ECardPlacement.MainCard;
                                    player_highest_event = ECardPlacement.MainCard;
                                }
                                else if (rank < 15 && opp_index < 15)
                                {
                                    placement = UnityEngine.Random.value > 0.9f ? ECardPlacement.UnderCard : ECardPlacement.MainCard;
                                }
                                else if (rank < 15 || opp_index < 15)
                                {
                                    placement = UnityEngine.Random.value > 0.7f ? ECardPlacement.UnderCard : ECardPlacement.MainCard;
                                }
                                else
                                {
                                    placement = UnityEngine.Random.value > 0.7f ? ECardPlacement.MainCard : ECardPlacement.UnderCard;
                                }
                                // This cap relies on ECardPlacement's numeric order rising with
                                // card prominence. Fights involving the champ sit in the other
                                // branch and are never capped.
                                if ((int)placement > (int)player_highest_event)
                                    placement = player_highest_event;
                            }

							// Check that it isn't an undercard for an ex champ
							if(placement == ECardPlacement.UnderCard && info.Fighter.HasBadgeWithEffect(EBadgeEffect.ExChampion))
							{
								placement = ECardPlacement.MainCard;
							}

                            // make sure the opponent doesn't have a main event for this month
                            if (placement == ECardPlacement.MainEvent && HasMainEvent(month, year))
                            {
                                // If either of us are champ in this match, then bump the fight up by a month to avoid clash, other wise downgrade to main card
                                if (rank == 0 || opp_index == 0)
                                {
                                    do
                                    {
                                        Date.AddMonths(month, year, 1, ref month, ref year);
                                        months++;
                                    }
                                    // Possible the date has just moved to a different MainCard that is already booked in so test date again and adjust location if found
                                    while (HasMainEvent(month, year));
                                    index = GetIndexOfEventOn(month, year);
                                    if (index != -1)
                                    {
                                        region = m_EventData[index].Region;
                                        location = m_EventData[index].Location;
                                    }
                                }
                                else
                                {
                                    placement = ECardPlacement.MainCard;
                                }
                            }

                            offers.Add(new FightOffer(opponent.Fighter, opp_index, month, year, placement, ref location, region, event_num + months));

                            // Add our date info to our tracker, so can make sure a fight is not already booked and what level event we want to offer fights at
                            m_EventData.Add(new EventDateAndLocation(month, year, region, ref location, placement == ECardPlacement.MainEvent));
                        }
                    }
                }

                // Finally clean up the array
                m_EventData.Clear();

                if (has_title_shot_fight && offers.Count > 1)
                {
                    // We've already offered a titel shot so remove others
                    int i = 0;
                    // Only offers against rank 0 survive, so a title shot is offered on its own.
                    while (i < offers.Count)
                    {
                        FightOffer f = offers[i];
                        if (f == null || f.OpponentRank != 0)
                        {
                            offers.RemoveAt(i);
                        }
                        else
                            i++;
                    }
                }

                int tier = BalanceDatabase.FightLeagues.GetTierForLeague(league);
                // Flag that we have a title fight if one of the opponents is the champ, but only for the champ themselves
                for (int f = 0; f < offers.Count; f++)
                {
                    FightOffer fo = offers[f];
                    // && binds tighter than ||, so this reads (fo != null && fo.OpponentRank == 0)
                    // || rank == 0. When the player is champ, every offer is flagged as a title
                    // fight, whoever the opponent is.
                    if (fo != null && fo.OpponentRank == 0 || rank == 0)
                    {
                        fo.IsTitleFight = true;
                    }
                    fo.GenerateOpponentLevel(tier);
                }

                // Finally sort the array by number of months to next fight
                offers.Sort(FightOffer.CompareFightOffers);
                return offers;
            }
        }
        return null;
    }
	private int GetIndexOfEventOn(int month, int year)
	{
		for (int i = 0; i < m_EventData.Count; ++i)
		{
			if (m_EventData[i].IsEqual(month, year))
				return i;
		}
		return -1;
	}
	private bool HasMainEvent(int month, int year)
	{
		for (int i = 0; i < m_EventData.Count; ++i)
		{
            if (m_EventData[i].IsMainEvent && m_EventData[i].IsEqual(month, year))
                return true;
		}
		return false;
    }
    private int GetRandomFighterIndex(int used_index, int list_count)
    {
        list_count--;
        // The int Random.Range excludes its upper bound, so the offset is -6..5. This is an index
        // into the available-fighter pool, not a league rank.
        int result = Mathf.Clamp(used_index + UnityEngine.Random.Range(-6, 6), 0, list_count);
        // The caller must pass list_count of at least 2, or no index differs from used_index and
        // this loop never ends. Clamping makes the first and last indices likelier picks near the
        // edges.
        while (result == used_index)
        {
            result = Mathf.Clamp(used_index + UnityEngine.Random.Range(-6, 6), 0, list_count);
        }
        return result;
    }

    // Is this simulated fight important?
    public ECardPlacement GetCardPlacementForSimulatedFight(uint f1_id, uint f2_id)
    {
        int rank1 = GetRank(f1_id);
        int rank2 = GetRank(f2_id);
        ECardPlacement placement = ECardPlacement.UnderCard;

        // These are the same thresholds as player offers, without the reputation cap or perks.
        if (rank1 == 0 || rank2 == 0)
        {
            placement = ECardPlacement.MainEvent;
        }
        else if(rank1 < 10 && rank2 < 10)
        {
            placement = UnityEngine.Random.value > 0.9f ? ECardPlacement.MainEvent : ECardPlacement.MainCard;
        }
        else if (rank1 < 15 && rank2 < 15)
        {
            placement = UnityEngine.Random.value > 0.9f ? ECardPlacement.UnderCard : ECardPlacement.MainCard;
        }
        else if (rank1 < 15 || rank2 < 15)
        {
            placement = UnityEngine.Random.value > 0.7f ? ECardPlacement.UnderCard : ECardPlacement.MainCard;
        }
        else
        {
            placement = UnityEngine.Random.value > 0.7f ? ECardPlacement.MainCard : ECardPlacement.UnderCard;
        }
        return placement;
    }

    /// <summary>
    /// Goes through the rankings, finds available fighters, and generates matchups for them.
    /// </summary>
 
    public void SimulateEndOfMonthFights(ref List<LeagueEventFight> event_fights, WeightClassEnums wc)
    {
        // Fields marked NonSerialized are not restored on deserialization and can be null, so they
        // are recreated here.
        if (m_FightersForSimulatedFights == null)
        {
            m_FightersForSimulatedFights = new List<LeagueFighter>();
        }
        // Find the fighters that are due to fight - pick from these
        for (int i = 0; i < m_FighterRankings.Count; ++i)
        {
            if (m_FighterRankings[i].Fighter != null)
            {
                if (!PlayerData.DoesFighterHaveFightBooked(m_FighterRankings[i].FighterID))
                {
                    if (m_FighterRankings[i].Fighter.CanFight())
                    {
                        m_FightersForSimulatedFights.Add(m_FighterRankings[i]);
                    }
                    else
                    {
                        // Only fighters who cannot fight yet count down. Fighters with a
                        // player-booked fight are skipped and keep their timer.
                        m_FighterRankings[i].Fighter.DecrementMonthsToFight();
                    }
                }
            }
        }
        // How many fights should take place in this event - 3 less the number already booked in
        int num_fight = 3;
        for (int i = 0; i < event_fights.Count; ++i)
        {
            if (event_fights[i].WeightClass == wc)
            {
                --num_fight;
            }
        }
        // Pick the fights based on info
        if (m_SimulatedFights == null)
        {
            m_SimulatedFights = new List<SimulatedFightData>();
        }
        // The Count > 1 guard keeps GetRandomFighterIndex from spinning with a single fighter. A
        // negative num_fight, when more than three fights are already booked, skips the loop.
        for (int i = 0; (i < num_fight) && (m_FightersForSimulatedFights.Count > 1); ++i)
        {
            int fighter_index = UnityEngine.Random.Range(0, m_FightersForSimulatedFights.Count);
            int opponent_index = GetRandomFighterIndex(fighter_index, m_FightersForSimulatedFights.Count);
            // For now, just always set up f1 as fighter1
            LeagueFighter f1 = m_FightersForSimulatedFights[fighter_index];
            LeagueFighter f2 = m_FightersForSimulatedFights[opponent_index];
            m_SimulatedFights.Add(new SimulatedFightData(f1,f2));
            // Removal is by reference, so f2 is found correctly even though removing f1 shifts the
            // indices.
            m_FightersForSimulatedFights.Remove(f1);
            m_FightersForSimulatedFights.Remove(f2);
        }

        // clear the fighters for next month
        m_FightersForSimulatedFights.Clear();

        // Now simulate the fights!
        for (int i = 0; i < m_SimulatedFights.Count; ++i)
        {
            Fighter f1 = m_SimulatedFights[i].Fighter1.Fighter;
            Fighter f2 = m_SimulatedFights[i].Fighter2.Fighter;
            if (f1 != null && f2 != null)
            {
                ECardPlacement placement = GetCardPlacementForSimulatedFight(f1.ID, f2.ID);
                float chance = 0.5f;

                // Give win result based on league position
                int fighter1_rank = GetRank(f1.ID);
                int fighter2_rank = GetRank(f2.ID);
                // Fighter1 wins when the roll is below chance. The champ wins 70% of the time
                // whichever side they are on. Otherwise a rank gap over 4 gives the higher-ranked
                // fighter 60%. Example: ranks 3 and 9 give the rank-3 fighter 60%.
                if (fighter1_rank == 0)
                {
                    chance = 0.7f;
                    // interim champ fighting? rough fix for now as it was causing the AL crossover to go weird.
                    m_InterimChamp = false;
                }
                else if (fighter2_rank == 0)
                {
                    chance = 0.3f;
                    // interim champ fighting? rough fix for now as it was causing the AL crossover to go weird.
                    m_InterimChamp = false;
                }
                else if (Mathf.Abs(fighter1_rank - fighter2_rank) > 4)
                {
                    chance = fighter1_rank < fighter2_rank ? 0.6f : 0.4f;
                }

                if (UnityEngine.Random.value < chance)
                {
                    f1.Record.UpdateRecord(true);
                    f2.Record.UpdateRecord(false);

                    // Create the fight event - can be turned off if not required
                    if (event_fights != null)
                    {
                        // The event is built before AdjustRankings, so it records the ranks the
                        // fighters held going into the fight.
                        event_fights.Add(new LeagueEventFight(f1, f2, GetRank(f1.ID), GetRank(f2.ID), placement, wc));
                    }

                    // Adjust the rankings
                    AdjustRankings(f1.ID, f2.ID);
                    // Go through fights rollover months - such as injury or championship fight setbacks - and 
                    // set their months to next fight value taking the fights into account (such as for inflight injuries etc)
                    f1.NPFRandomMonthsToNextFight(GetRank(f1.ID) == 0);
                    f2.NPFRandomMonthsToNextFight(GetRank(f2.ID) == 0);
                }
                else
                {
                    f1.Record.UpdateRecord(false);
                    f2.Record.UpdateRecord(true);

                    // Create the fight event - can be turned off if not required
                    if (event_fights != null)
                    {
                        event_fights.Add(new LeagueEventFight(f2, f1, GetRank(f2.ID), GetRank(f1.ID), placement, wc));
                    }

                    // Adjust the rankings
                    AdjustRankings(f2.ID, f1.ID);
                    // Go through fights rollover months - such as injury or championship fight setbacks - and 
                    // set their months to next fight value taking the fights into account (such as for inflight injuries etc)
                    f1.NPFRandomMonthsToNextFight(GetRank(f1.ID) == 0);
                    f2.NPFRandomMonthsToNextFight(GetRank(f2.ID) == 0);
                }
            }
        }
        // clear for next time used
        m_SimulatedFights.Clear();
    }

    private void AdjustRankings(uint winner_id, uint loser_id)
    {
        int winner_index = m_FighterRankings.FindIndex(item => item.FighterID == winner_id);
        int loser_index = m_FighterRankings.FindIndex(item => item.FighterID == loser_id);

        // Both IDs must be in the rankings. FindIndex returns -1 for a missing ID and the indexer
        // then throws.
        LeagueFighter winner = m_FighterRankings[winner_index];
        LeagueFighter loser = m_FighterRankings[loser_index];

        // increase winners rank then drop loser
        if (winner_index > loser_index)
        {
            // Remove winner and loser, then add winner to loser's postion, and drop loser two places below
            m_FighterRankings.RemoveAt(winner_index);
            m_FighterRankings.RemoveAt(loser_index);
            m_FighterRankings.Insert(loser_index, winner);

            int new_loser_index = loser_index + 2;
            if (new_loser_index < m_FighterRankings.Count)
            {
                m_FighterRankings.Insert(new_loser_index, loser);
            }
            else
            {
                m_FighterRankings.Add(loser);
            }
        }
        else
        {
            // The winner already ranks above the loser, so only the loser moves. Example: A(0)
            // beats C(2) in [A,B,C,D,E]. C is removed, index 4 equals the new Count, so C is
            // appended: [A,B,D,E,C].
            m_FighterRankings.RemoveAt(loser_index);
            int new_loser_index = loser_index + 2;
            if (new_loser_index < m_FighterRankings.Count)
            {
                m_FighterRankings.Insert(new_loser_index, loser);
            }
            else
            {
                m_FighterRankings.Add(loser);
            }
        }
    }
	
	/// <summary>
	/// Gets the older.
	/// </summary>
	/// <param name="month">Month.</param>
	public void GetOlder(int month)
	{
		for(int i=0; i<m_FighterRankings.Count; ++i)
		{
			if(m_FighterRankings[i].Fighter != null)
			{
				m_FighterRankings[i].Fighter.GetOlder(month);
			}
		}
	}
	
	/// <summary>
	/// Checks for fighter retirals.
	/// </summary>
	/// <returns><c>true</c>, if a fighter has retired <c>false</c> otherwise.
	/// <param name="min_age">Minimum age for a fighter to be considered for retiral</param>
	/// <param name="max_age">Maximum age for a fighter to be auto retired</param>
	public bool CheckForFighterRetirals(int min_age, int max_age)
	{
        int highest_age = 0;
        int highest_index = -1;
        // The scan starts at 1, so the champ is never retired here. A strict > keeps the
        // higher-ranked fighter on an age tie.
        for(int i=1; i<m_FighterRankings.Count; ++i)
		{
			if(m_FighterRankings[i].Fighter != null)
			{
                int age = m_FighterRankings[i].Fighter.Age;
                if (age > highest_age)
                {
                    highest_age = age;
                    highest_index = i;
                }
			}
		}
        // Found the oldest person and they are of the min age required for consideration, and player hasn't booked in next fight yet
        if (highest_index != -1 && highest_age >= min_age && 
            !PlayerData.DoesFighterHaveFightBooked(m_FighterRankings[highest_index].FighterID) )
        {
            // 10% chance of fighter retiring, or we've reached hard retirement age
            if (UnityEngine.Random.Range(0, 10) == 5 || highest_age >= max_age)
            {
                LeagueFighter fighter = m_FighterRankings[highest_index];
                if (fighter != null)
                {
                    // The entry is taken from index 1 or below, so this removal never triggers an
                    // interim champ. The held reference still gives the Fighter for the retirement
                    // record.
                    RemoveFighter(fighter.FighterID);

                    // Record that the fighter has retired
                    PlayerData.StoreRetiredNonPlayerFighter(fighter.Fighter);
                    fighter = null;
                }
                return true;
            }
        }
        return false;
	}
	
	public int GetNumberOfFighter()
	{
		return m_FighterRankings.Count;
	}

    public void RetireOrReleaseAllFighters()
    {
        for (int i = 0; i < m_FighterRankings.Count; ++i)
        {
            // ID-only entries go back through PlayerData as releases. Entries with full fighter
            // data are stored as retired. The list is emptied afterwards either way.
            if (m_FighterRankings[i].Fighter == null)
            {
                // Release the player's fighter
                PlayerFighterInfo fighter = PlayerData.GetFighter(m_FighterRankings[i].FighterID);
                if (fighter != null)
                {
                    PlayerData.ReleaseFighter(fighter, false, false);
                }
            }
            else
            {
                PlayerData.StoreRetiredNonPlayerFighter(m_FighterRankings[i].Fighter);
            }
        }
        m_FighterRankings.Clear();
    }

	/// <summary>
	/// Debugs out the league.
	/// </summary>
    public void DebugLog()
    {
    }

    #region Save / Load
    public void Save(ref BinaryWriter bw)
    {
        // Save layout: the count, then per entry a flag followed by either full fighter data or
        // only the uint ID, then the interim flag. Load must read in this exact order.
        bw.Write(m_FighterRankings.Count);

        for (int i = 0; i < m_FighterRankings.Count; ++i)
        {
            if (m_FighterRankings[i].Fighter != null)
            {
                bw.Write(true);
                m_FighterRankings[i].Fighter.Save(ref bw);
            }
            else
            {
                bw.Write(false);
                bw.Write(m_FighterRankings[i].FighterID);
            }
        }

        bw.Write(m_InterimChamp);
    }
    public void Load(ref BinaryReader br)
    {
		int num_entries = br.ReadInt32();
        // The count is checked against MAX_ENTRIES before any entries are read, so a misaligned
        // stream fails early.
        if (num_entries > MAX_ENTRIES || num_entries < 0)
        {
            throw new System.ArgumentException("Num entries in ranking number is too large or negative, save data is misaligned!");
        }
        m_FighterRankings.Capacity = num_entries;

        for (int i = 0; i < num_entries; ++i)
        {
            bool fighter_persists = br.ReadBoolean();
            if (fighter_persists)
            {
                Fighter f = new Fighter();
                f.Load(ref br);
                // Entries are appended to whatever the list already holds.
                m_FighterRankings.Add(new LeagueFighter(f));
            }
            else
            {
                // Only the fighter id is stored
                uint f = br.ReadUInt32();
                m_FighterRankings.Add(new LeagueFighter(f));
            }
        }

        // The interim flag is written only from save version 30 on. Older saves leave it at its
        // current value.
        if (PlayerData.LoadingSaveVersion >= 30)
        {
            m_InterimChamp = br.ReadBoolean();
        }
    }
	#endregion
}
