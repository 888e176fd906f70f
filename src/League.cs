/*
 * Keeps one league's ID, event number and reputation, plus a list of weight classes and one
 * rankings object per class, held at the same index. Most public methods find that index through
 * GetIndexForWeightClass and forward to the matching LeagueFighterRankings. When the class is not
 * in the league, they return a neutral value such as -1, 0, false or null. SetUpWeightClassess
 * therefore has to run before any lookup, because with no class list every lookup fails. Each
 * month SimulateEndOfMonthFights merges queued player fights with simulated ones into a sorted
 * card, and Save and Load persist the league in a fixed binary order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class League
{
    public League() 
    {
    }

    /// <summary>
    /// Draws the event number with the integer overload of Random.Range, whose upper bound is
    /// exclusive, so the number lies from 1 to 149.
    /// </summary>
    public League(int fight_league_id) 
    {
        m_FightLeagueID = fight_league_id;

        // random event
        m_Event = UnityEngine.Random.Range(1, 150);
    }

    public int FightLeagueID { get { return m_FightLeagueID; } set { m_FightLeagueID = value; } }
    public int EventNumber { get { return m_Event; } set { m_Event = value; } }
    public float Reputation { get { return m_Reputation; } set { m_Reputation = value; } }

    public LeagueFighterRankings[] Rankings { get { return m_RankingsByWeightClass; } set { m_RankingsByWeightClass = value; } }

    /// <summary>
    /// Holds the card built by the latest SimulateEndOfMonthFights; it is null on a new or loaded
    /// league until the first simulation.
    /// </summary>
    public List<LeagueEventFight> EventFights { get { return m_Fights; } }
    public List<LeagueEventFight> EventPlayerFights { get { return m_PlayerFights; } set { m_PlayerFights = value; } }

    /// <summary>
    /// The array is allocated only on the first call, sized by that set's Count; later calls
    /// overwrite its entries in place.
    /// </summary>
    public void SetUpWeightClassess(WeightClassSet weight_classes)
    {
        if(m_WeightClasses == null)
        {
            m_WeightClasses = new WeightClassEnums[weight_classes.Count];
        }

        for(int i = 0; i < weight_classes.Count; ++i)
        {
            m_WeightClasses[i] = weight_classes[i];
        }
    }

    /// <summary>
    /// Allocates three ranking slots on first use, then replaces the slot matching weight_class
    /// with fresh rankings built from fighters; an unknown weight class leaves the slots unchanged.
    /// </summary>
    public void SetUpLeagueWithFighters(ref List<Fighter> fighters, WeightClassEnums weight_class)
    {
        if (m_RankingsByWeightClass == null)
        {
            m_RankingsByWeightClass = new LeagueFighterRankings[3];
        }

        int index = GetIndexForWeightClass(weight_class);

        if(index != -1)
        {
            m_RankingsByWeightClass[index] = new LeagueFighterRankings();
            m_RankingsByWeightClass[index].SetUpLeagueWithFighters(ref fighters, weight_class);
        }
    }

    /// <summary>
    /// Linear search that returns the first matching position, or -1 when the class is absent or no
    /// classes were set.
    /// </summary>
    private int GetIndexForWeightClass(WeightClassEnums weight_class)
    {
        if(m_WeightClasses != null)
        {
            for(int i = 0; i < m_WeightClasses.Length; ++i)
            {
                if(m_WeightClasses[i] == weight_class)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    public void DebugLog()
    {
    }

    /// <summary>
    /// All AddFighter overloads forward to the rankings for the weight class and silently skip
    /// unknown classes; the Fighter overloads also ignore a null fighter.
    /// </summary>
    public void AddFighter(uint fighter_id, WeightClassEnums weight_class)
    {
        int index = GetIndexForWeightClass(weight_class);

        if (index != -1)
        {
            m_RankingsByWeightClass[index].AddFighter(fighter_id);
        }
    }

    public void AddFighter(Fighter fighter, WeightClassEnums weight_class)
    {
        if (fighter != null)
        {
            int index = GetIndexForWeightClass(weight_class);

            if (index != -1)
            {
                m_RankingsByWeightClass[index].AddFighter(fighter); 
            }
        }
    }

    public void AddFighter(uint fighter_id, int rank, WeightClassEnums weight_class)
    {
        int index = GetIndexForWeightClass(weight_class);

        if (index != -1)
        {
            m_RankingsByWeightClass[index].AddFighter(fighter_id, rank);
        }
    }

    public void AddFighter(Fighter fighter, int rank, WeightClassEnums weight_class)
    {
        if (fighter != null)
        {
            int index = GetIndexForWeightClass(weight_class);

            if (index != -1)
            {
                m_RankingsByWeightClass[index].AddFighter(fighter, rank);
            }
        }
    }

    public bool RemoveFighter(uint fighter_id, WeightClassEnums weight_class)
    {
        int index = GetIndexForWeightClass(weight_class);

        if (index != -1)
        {
            return m_RankingsByWeightClass[index].RemoveFighter(fighter_id);
        }

        return false;
    }

    public Fighter RemoveLowestRankedNonPlayerFighter(WeightClassEnums weight_class)
    {
        int index = GetIndexForWeightClass(weight_class);

        if (index != -1)
        {
            return m_RankingsByWeightClass[index].RemoveLowestRankedNonPlayerFighter();
        }

        return null;
    }

    public Fighter GetFighter(uint fighter_id, WeightClassEnums weight_class)
    {
        int index = GetIndexForWeightClass(weight_class);

        if (index != -1)
        {
            return m_RankingsByWeightClass[index].GetFighter(fighter_id);
        }

        return null;
    }

    /// <summary>
    /// Returns -1 when the weight class is not in this league; otherwise the rank comes from that
    /// class's rankings.
    /// </summary>
    public int GetRank(uint fighter_id, WeightClassEnums weight_class)
    {
        int index = GetIndexForWeightClass(weight_class);

        if (index != -1)
        {
            return m_RankingsByWeightClass[index].GetRank(fighter_id);
        }

        return -1;
    }

    /// <summary>
    /// Returns 0 as the fighter ID when the weight class is not in this league.
    /// </summary>
    public uint GetFighterIDForRank(int rank, WeightClassEnums weight_class)
    {
        int index = GetIndexForWeightClass(weight_class);

        if (index != -1)
        {
            return m_RankingsByWeightClass[index].GetFighterIDForRank(rank);
        }

        return 0;
    }

    public void AdjustRankingsPostFight(uint winner_id, uint loser_id, WeightClassEnums weight_class)
    {
        int index = GetIndexForWeightClass(weight_class);

        if (index != -1)
        {
            m_RankingsByWeightClass[index].AdjustRankingsPostFight(winner_id, loser_id);
        }
    }

    public bool HasInterimChamp(WeightClassEnums weight_class)
    {
        int index = GetIndexForWeightClass(weight_class);

        if (index != -1)
        {
            return m_RankingsByWeightClass[index].HasInterimChamp;
        }

        return false;
    }

    public void ClearHasInterimChamp(WeightClassEnums weight_class)
    {
        int index = GetIndexForWeightClass(weight_class);

        if (index != -1)
        {
            m_RankingsByWeightClass[index].HasInterimChamp = false;
        }
    }

    public bool StripTitleIfChamp(uint fighter_id, WeightClassEnums weight_class)
    {
        int index = GetIndexForWeightClass(weight_class);

        if (index != -1)
        {
            return m_RankingsByWeightClass[index].StripTitleIfChamp(fighter_id);
        }

        return false;
    }

    public void ReinstateChamp(uint fighter_id, WeightClassEnums weight_class)
    {
        int index = GetIndexForWeightClass(weight_class);

        if (index != -1)
        {
            m_RankingsByWeightClass[index].ReinstateChamp(fighter_id);
        }
    }

    /// <summary>
    /// Unlike the other lookups, also checks the index against the rankings array and skips a null
    /// slot, returning null in either case; the offers are built with this league's ID, event
    /// number and reputation.
    /// </summary>
    public List<FightOffer> GetFightOffers(uint fighter_id, WeightClassEnums weight_class, int num_fights)
    {
        int index = GetIndexForWeightClass(weight_class);

        if (index >= 0 && index < m_RankingsByWeightClass.Length)
        {
            LeagueFighterRankings rankings_info = m_RankingsByWeightClass[index];

            if (rankings_info != null)
            {
                return rankings_info.GetFightOffers(fighter_id, num_fights, m_FightLeagueID, weight_class, m_Event, m_Reputation);
            }
        }

        return null;
    }

    /// <summary>
    /// Builds a fresh card on each call. Queued player fights go on first and the queue is then
    /// emptied, so each one appears on one card only.
    /// </summary>
    public void SimulateEndOfMonthFights()
    {
        m_Fights = new List<LeagueEventFight>();

        // simulate player fights
        for (int i = 0, icount = m_PlayerFights.Count; i < icount; ++i)
        {
            m_Fights.Add(m_PlayerFights[i]);
        }
        m_PlayerFights.Clear();

        // simulate non player fights
        for (int index = 0; index < m_RankingsByWeightClass.Length; ++index)
        {
            // Each weight class appends its own simulated fights to the shared list and uses
            // m_WeightClasses at the same index, so both arrays must line up.
            m_RankingsByWeightClass[index].SimulateEndOfMonthFights(ref m_Fights, m_WeightClasses[index]);
        }

        // Ranks are looked up only after every weight class has been simulated, so they reflect
        // the rankings as they stand at that point.
        for (int i = 0; i < m_Fights.Count; i++)
        {
            m_Fights[i].WinnerRank = GetRank(m_Fights[i].WinnerID, m_Fights[i].WeightClass);
            m_Fights[i].LoserRank = GetRank(m_Fights[i].LoserID, m_Fights[i].WeightClass);
        }


        // sort the fights in order of card placement and if two placements are the same non-title fights first
        m_Fights.Sort(delegate(LeagueEventFight a, LeagueEventFight b)
        {
            // Sorts by ascending CardPlacement. On ties, bool.CompareTo puts false before true, so
            // non-title fights come ahead of title fights. List.Sort is not stable, so fights that
            // are equal on both keys may swap.
            int comp = a.CardPlacement.CompareTo(b.CardPlacement);

            if (comp != 0)
                return comp;

            return a.IsTitleFight.CompareTo(b.IsTitleFight);
        });
    }

    public void ClearEventFights()
    {
        if (m_Fights != null)
        {
            m_Fights.Clear();
        }
    }

    /// <summary>
    /// Ages every ranking slot by month.
    /// </summary>
    public void GetOlder(int month)
    {
        for (int index = 0; index < m_RankingsByWeightClass.Length; ++index)
        {
            m_RankingsByWeightClass[index].GetOlder(month);
        }
    }

    /// <summary>
    /// Returns true only when the weight class exists and its rankings return true for the given
    /// age range.
    /// </summary>
    public bool CheckForFighterRetirals(WeightClassEnums weightclass, int min_retiral_age, int max_retiral_age)
    {
        int index = GetIndexForWeightClass(weightclass);
        if(index != -1)
        {
            if(m_RankingsByWeightClass[index].CheckForFighterRetirals(min_retiral_age, max_retiral_age))
            {
                return true;
            }
        }

        return false;
    }

    public int GetNumberOfFightersInLeague(WeightClassEnums weightclass)
    {
        int index = GetIndexForWeightClass(weightclass);
        if(index != -1)
        {
            return m_RankingsByWeightClass[index].GetNumberOfFighter();
        }
        return 0;
    }

    /// <summary>
    /// Reuses the old class's slot: the class entry is replaced, that slot's current fighters are
    /// retired or released, and the slot is refilled from fighters under the new class, so the
    /// index does not change.
    /// </summary>
    public void ReplaceWeightClassWith(WeightClassEnums old_wc, WeightClassEnums new_wc, ref List<Fighter> fighters)
    {
        int index = GetIndexForWeightClass(old_wc);
        if(index != -1)
        {
            // replace wc
            m_WeightClasses[index] = new_wc;
            m_RankingsByWeightClass[index].RetireOrReleaseAllFighters();
            m_RankingsByWeightClass[index].SetUpLeagueWithFighters(ref fighters, new_wc);
        }
    }

    /// <summary>
    /// Each array is written as a count followed by its entries, and a null array is written as a
    /// count of 0; Load reads back in exactly this order.
    /// </summary>
    public void Save(ref System.IO.BinaryWriter bw)
    {
        bw.Write(m_FightLeagueID);
        bw.Write(m_Event);
        bw.Write(m_Reputation);

        if (m_WeightClasses != null)
        {
            bw.Write(m_WeightClasses.Length);
            for (int i = 0; i < m_WeightClasses.Length; ++i)
            {
                bw.Write((int)m_WeightClasses[i]);
            }
        }
        else 
        {   
            bw.Write(0);
        }

        if (m_RankingsByWeightClass != null)
        {
            bw.Write(m_RankingsByWeightClass.Length);
            for (int i = 0; i < m_RankingsByWeightClass.Length; ++i)
            {
                m_RankingsByWeightClass[i].Save(ref bw);
            }
        }
        else 
        {   
            bw.Write(0);
        }

        // can happen if we save before event of the month has been simulated
        // - the fights will be regenerated in the simulation
        bw.Write(m_PlayerFights.Count);
        // m_PlayerFights is created with the object, so this loop always has a list to walk.
        for (int i = 0; i < m_PlayerFights.Count; ++i)
        {
            m_PlayerFights[i].Save(ref bw);
        }
    }

    /// <summary>
    /// A count of 0 or less leaves the array as it was, which is null on a fresh object. A count of
    /// MAX_WEIGHTCLASSES or more throws, so at most three weight classes or ranking sets can be
    /// loaded; a count of 4 throws.
    /// </summary>
    public void Load(ref System.IO.BinaryReader br)
    {
        m_FightLeagueID = br.ReadInt32();
        m_Event = br.ReadInt32();
        m_Reputation = br.ReadSingle();
        int num = br.ReadInt32();
        if (num > 0)
        {
            if (num >= MAX_WEIGHTCLASSES)
            {
                throw new System.ArgumentException("Num entries for wc is too large or negative, save data is misaligned!");
            }
            else 
            {
                m_WeightClasses = new WeightClassEnums[num];
                for (int i = 0; i < num; ++i)
                {
                    m_WeightClasses[i] = (WeightClassEnums)br.ReadInt32();
                }
            }
        }

        num = br.ReadInt32();
        if(num > 0)
        {
            if(num >= MAX_WEIGHTCLASSES)
            {
                throw new System.ArgumentException("Num entries for rankings by weightclass is too large or negative, save data is misaligned!");
            }
            else
            {
                m_RankingsByWeightClass = new LeagueFighterRankings[num];

                for (int i = 0; i < num; ++i)
                {
                    m_RankingsByWeightClass[i] = new LeagueFighterRankings();
                    m_RankingsByWeightClass[i].Load(ref br);
                }
            }
        }

        // The player-fight count must be 0 to 19. Loaded entries are appended to the existing
        // queue instead of replacing it.
        num = br.ReadInt32();
        if (num >= (int)MAX_NUM_PLAYER_FIGHTS_THIS_MONTH || num < 0)
        {
            throw new System.ArgumentException("Num entries player fights this month is too large or negative, save data is misaligned!");
        }
        else
        {
            for (int i = 0; i < num; ++i)
            {
                LeagueEventFight event_entry = new LeagueEventFight();
                event_entry.Load(ref br);
                m_PlayerFights.Add(event_entry);
            }
        }
    }
    
    private int m_FightLeagueID;
    /// <summary>
    /// Starts at 0.5 and is passed into every fight offer.
    /// </summary>
    private float m_Reputation = .5f;
    private int m_Event;
    
    private WeightClassEnums[] m_WeightClasses; 
    /// <summary>
    /// Parallel to m_WeightClasses: slot i holds the rankings for m_WeightClasses[i].
    /// </summary>
    private LeagueFighterRankings[] m_RankingsByWeightClass; 
    
    // should not be saved against league
    [System.NonSerialized] private List<LeagueEventFight> m_Fights;
    /// <summary>
    /// Fights queued for this month's card; SimulateEndOfMonthFights moves them onto the card and
    /// empties the queue.
    /// </summary>
    private List<LeagueEventFight> m_PlayerFights = new List<LeagueEventFight>(); 

    /// <summary>
    /// Load rejects weight-class and rankings counts at or above this value.
    /// </summary>
    private const int MAX_WEIGHTCLASSES = 4;
    private const int MAX_NUM_PLAYER_FIGHTS_THIS_MONTH = 20;
    static private Comparison<LeagueEventFight> bpz;

}
