/*
 * Holds the generation data for one fighter archetype and uses it to roll a fighter's stats and
 * badges. Load fills seven stat ranges and two lists of (pool, amount) pairs from a binary stream,
 * and no other method sets them, so Load has to run before either generator. GenerateStats seeds
 * Unity's shared random generator, rolls each stat within the archetype's range, then rescales it
 * into the tier's range from BalanceDatabase. GenerateBadges draws technique badges first and
 * records the pools they came from. It then draws personality badges only from pools whose
 * prerequisites those recorded pools meet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

public class FighterArchetype : CSVDataBase
{
    //Stat generation range for the 7 different stats
    private Pair<float,float> m_StrikingOffensive;
    private Pair<float,float> m_StrikingDefensive;
    private Pair<float,float> m_GrapplingOffensive;
    private Pair<float,float> m_GrapplingDefensive;
    private Pair<float,float> m_WrestlingOffensive;
    private Pair<float,float> m_WrestlingDefensive;
    private Pair<float,float> m_Fitness;

    /// <summary>
    /// Each entry is (pool id, how many badges may be taken from that pool). Load appends to this
    /// list, and GenerateBadges draws from a separate list built from it.
    /// </summary>
    private List<Pair<int,int>> m_TechniquePools = new List<Pair<int,int>>();
    /// <summary>
    /// Same layout as the technique pools, but an entry is only drawn from once the technique phase
    /// has recorded its prerequisite pools.
    /// </summary>
    private List<Pair<int,int>> m_PersonalityPools = new List<Pair<int,int>>();
	
	/// <summary>
	/// Leaves every stat range unassigned and both pool lists empty until Load runs.
	/// </summary>
	public FighterArchetype()
    {
	}

    /// <summary> Method used to generate badges to a fighter for an archetype </summary>
    public void GenerateBadges(ref Fighter fighter, int num_techniques, int num_personality)
    {
        // A null fighter gets no badges, and no random numbers are drawn.
        if(fighter != null)
        {
            // Collects each distinct pool that gave a technique badge. The personality phase
            // checks pool prerequisites against this list, and personality badges never add to it.
            List<int> prerequisite_pools = new List<int>();
            BadgePools badge_pools = BalanceDatabase.BadgePools;

            if(m_TechniquePools.Count > 0)
            {
                //Copy the random pool list to work with as we will edit it as we add badges to fighter
                List<Pair<int,int>> random_technique_pools = new List<Pair<int, int>>();
                Utils.ListCopyIntPairs(ref m_TechniquePools, ref random_technique_pools);

                // Every pass spends one of num_techniques whether or not a badge is added, so a
                // pool with no badges wastes an attempt and stays in the list. For example,
                // num_techniques 3 with a single pool of amount 2 gives two badges, removes the
                // pool and ends with one attempt unused.
                while(num_techniques > 0 && random_technique_pools.Count > 0)
                {
                    // With int arguments the upper bound is excluded, so the index is always valid
                    // for the list's current size.
                    int random_pool_index = UnityEngine.Random.Range(0, random_technique_pools.Count);
                    int pool = random_technique_pools[random_pool_index].First;

                    if(badge_pools.DoesPoolHaveBadges(pool))
                    {
                        int badge = badge_pools.GetRandomBadgeFromPool(pool);
                        fighter.AddBadge(badge);

                        //Decrement the amount of badges that can be choosen from this pool
                        random_technique_pools[random_pool_index].Second = (random_technique_pools[random_pool_index].Second - 1);
                        if(random_technique_pools[random_pool_index].Second == 0)
                        {
                            random_technique_pools.RemoveAt(random_pool_index);
                        }
                        // The pool id is recorded once, even when several badges come from the
                        // same pool.
                        bool found = false;
                        for(int j = 0; j < prerequisite_pools.Count; j++)
                        {
                            if(prerequisite_pools[j] == pool)
                            {
                                found = true;
                            }
                        }
                        if(found == false)
                        {
                            prerequisite_pools.Add(pool);
                        }
                    }
                    num_techniques--;
                }   
            }

            if(m_PersonalityPools.Count > 0)
            {
                Badges badges = BalanceDatabase.Badges;

                List<Pair<int,int>> random_personality_pool = new List<Pair<int, int>>();
                Utils.ListCopyIntPairs(ref m_PersonalityPools, ref random_personality_pool);

                // Unlike the technique loop, num_personality only drops when a badge is added or
                // the chosen pool has no badges. A rejected badge or a failed pool prerequisite
                // retries without spending a count.
                while(num_personality > 0 && random_personality_pool.Count > 0)
                {
                    //First pick a random pool number, then pick a random badge from this pool
                    int random_pool_index = UnityEngine.Random.Range(0, random_personality_pool.Count);
                    int pool = random_personality_pool[random_pool_index].First;
                    //If the pool is valid
                    if(badge_pools.HasPrerequisiteForPool(pool, ref prerequisite_pools))
                    {
                        // A pool that meets its prerequisite but has no badges still costs one
                        // count and is not removed.
                        if(badge_pools.DoesPoolHaveBadges(pool))
                        {
                            //Now pick from this pool
                            int badge = badge_pools.GetRandomBadgeFromPool(pool);
                            //If this badge is valid
                            if(badges.HasPrerequisiteForBadge(badge, fighter))
                            {
                                fighter.AddBadge(badge);

                                //Decrement the amount of badges that can be choosen from this pool
                                random_personality_pool[random_pool_index].Second = (random_personality_pool[random_pool_index].Second - 1);
                                if(random_personality_pool[random_pool_index].Second == 0)
                                {
                                    random_personality_pool.RemoveAt(random_pool_index);
                                }
                            }
                            else
                            {
                                // After a rejected badge, the pool is dropped if it holds at most
                                // one badge or has nothing this fighter can take. Otherwise it
                                // stays, and a later pass may draw a different badge from it.
                                if(badge_pools.GetNumberOfBadgesInPool(pool) <= 1 || !badge_pools.HasBadgeForFighter(pool, fighter))
                                {
                                    random_personality_pool.RemoveAt(random_pool_index);
                                }
                                // Skips the decrement below, so a rejection does not use up one of
                                // the requested badges.
                                continue;
                            }
                        }

                        num_personality--;
                    }
                    else
                    {
                        //we have reached this pool with no valid prerequisites, so remove it and try again
                        random_personality_pool.RemoveAt(random_pool_index);
                    }   
                }   
            }
        }
    }

    /// <summary>
    /// The same archetype, tier, seed and prospect flag give the same stats, because the seven
    /// draws always happen in the same order right after seeding. If the tier has no balance data,
    /// stats stays as the freshly constructed FighterStats.
    /// </summary>
    public void GenerateStats(out FighterStats stats, int tier, int stat_random_seed, bool is_prospect = false)
    {
        stats = new FighterStats(true);

        TierBalanceData data = BalanceDatabase.TierBalance.GetTierBalanceData(tier);
        if(data != null)
        {
            //First get the random_seeded values (these are just random in the right ranges, used to skew the stat distribution)
            UnityEngine.Random.seed = stat_random_seed;
            // Each 0..1 draw is mapped onto the span given by the archetype pair's First and
            // Second. Reordering these lines would change which draw goes to which stat and alter
            // every seeded fighter.
            float strikingoffensive = MathExtensions.ConvertValueToNewRange(UnityEngine.Random.value,0.0f,1.0f,m_StrikingOffensive.First,m_StrikingOffensive.Second);
            float strikingdefensive = MathExtensions.ConvertValueToNewRange(UnityEngine.Random.value,0.0f,1.0f,m_StrikingDefensive.First,m_StrikingDefensive.Second);
            float grapplingoffensive = MathExtensions.ConvertValueToNewRange(UnityEngine.Random.value,0.0f,1.0f,m_GrapplingOffensive.First,m_GrapplingOffensive.Second);
            float grapplingdefensive = MathExtensions.ConvertValueToNewRange(UnityEngine.Random.value,0.0f,1.0f,m_GrapplingDefensive.First,m_GrapplingDefensive.Second);
            float wrestlingoffensive = MathExtensions.ConvertValueToNewRange(UnityEngine.Random.value,0.0f,1.0f,m_WrestlingOffensive.First,m_WrestlingOffensive.Second);
            float wrestlingdefensive = MathExtensions.ConvertValueToNewRange(UnityEngine.Random.value,0.0f,1.0f,m_WrestlingDefensive.First,m_WrestlingDefensive.Second);
            float fitness = MathExtensions.ConvertValueToNewRange(UnityEngine.Random.value,0.0f,1.0f,m_Fitness.First,m_Fitness.Second);

            //Then get the actual min/max values from the tierbalance data, which sets it to the correct range for the tier
            float min_stat = is_prospect ? data.ProspectMinStat : data.FighterMinStat;
            // Prospects use their own minimum and maximum from the same tier entry.
            float max_stat = is_prospect ? data.ProspectMaxStat : data.FighterMaxStat;
            // The archetype value is treated as a fraction of the tier's span. With a linear
            // remap, a draw of 0.5 on a pair of 0.2 and 0.6 gives 0.4, and a tier range of 40 to
            // 80 turns that into 56.
            float tier_strikingoffensive = MathExtensions.ConvertValueToNewRange(strikingoffensive,0.0f,1.0f,min_stat,max_stat);
            float tier_strikingdefensive = MathExtensions.ConvertValueToNewRange(strikingdefensive,0.0f,1.0f,min_stat,max_stat);
            float tier_grapplingoffensive = MathExtensions.ConvertValueToNewRange(grapplingoffensive,0.0f,1.0f,min_stat,max_stat);
            float tier_grapplingdefensive = MathExtensions.ConvertValueToNewRange(grapplingdefensive,0.0f,1.0f,min_stat,max_stat);
            float tier_wrestlingoffensive = MathExtensions.ConvertValueToNewRange(wrestlingoffensive,0.0f,1.0f,min_stat,max_stat);
            float tier_wrestlingdefensive = MathExtensions.ConvertValueToNewRange(wrestlingdefensive,0.0f,1.0f,min_stat,max_stat);
            float tier_fitness = MathExtensions.ConvertValueToNewRange(fitness,0.0f,1.0f,min_stat,max_stat);

            stats.SetStat(EFighterStats.StrikingOffensive,tier_strikingoffensive);
            stats.SetStat(EFighterStats.StrikingDefensive,tier_strikingdefensive);
            stats.SetStat(EFighterStats.GrapplingOffensive,tier_grapplingoffensive);
            stats.SetStat(EFighterStats.GrapplingDefensive,tier_grapplingdefensive);
            stats.SetStat(EFighterStats.WrestlingOffensive,tier_wrestlingoffensive);
            stats.SetStat(EFighterStats.WrestlingDefensive,tier_wrestlingdefensive);
            stats.SetStat(EFighterStats.Fitness,tier_fitness);
        }
    }

    /// <summary>
    /// Reads a fixed binary order: seven stat pairs of two floats each, then a count followed by
    /// that many (pool, amount) int pairs for technique pools, then the same for personality pools.
    /// The order must match whatever wrote the stream. Pools are appended, so loading twice into
    /// one instance keeps the earlier pools, and a count of zero or less adds none.
    /// </summary>
    public void Load(ref BinaryReader br)
    {
        //Stats
        float offset = br.ReadSingle();
        float range = br.ReadSingle();
        // The first float becomes First and the second becomes Second, and GenerateStats uses
        // these as the two ends of the stat's range.
        m_StrikingOffensive = new Pair<float,float>(offset,range);
        offset = br.ReadSingle();
        range = br.ReadSingle();
        m_StrikingDefensive = new Pair<float,float>(offset,range);
        offset = br.ReadSingle();
        range = br.ReadSingle();
        m_GrapplingOffensive = new Pair<float,float>(offset,range);
        offset = br.ReadSingle();
        range = br.ReadSingle();
        m_GrapplingDefensive = new Pair<float,float>(offset,range);
        offset = br.ReadSingle();
        range = br.ReadSingle();
        m_WrestlingOffensive = new Pair<float,float>(offset,range);
        offset = br.ReadSingle();
        range = br.ReadSingle();
        m_WrestlingDefensive = new Pair<float,float>(offset,range);
        offset = br.ReadSingle();
        range = br.ReadSingle();
        m_Fitness = new Pair<float,float>(offset,range);

        int num_techniques = br.ReadInt32();
        for(int i = 0; i < num_techniques; i++)
        {
            int pool = br.ReadInt32();
            // Amount is how many badges GenerateBadges may take from this pool before removing it
            // from its working list.
            int amount = br.ReadInt32();
            m_TechniquePools.Add(new Pair<int,int>(pool,amount));
        }

        int num_personality = br.ReadInt32();
        for(int i = 0; i < num_personality; i++)
        {
            int pool = br.ReadInt32();
            int amount = br.ReadInt32();
            m_PersonalityPools.Add(new Pair<int,int>(pool,amount));
        }
    }
}
