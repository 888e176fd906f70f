/*
 * Builds a random Coach from balance data. It draws a tier, takes stat bounds from that tier's
 * balance entry (0 to 1 if there is none), and rolls each core stat and a coaching value within
 * those bounds. Badges come from a prospect archetype of the gym level. Reputation change, wage
 * and the last working year are then derived before the Coach is built.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CoachGeneration
{
	private const int MAX_TIER = 4;
	private const int MIN_COACH_BADGES = 1;
	private const int MAX_COACH_BADGES = 3;
	private const int MIN_YEARS_LEFT_WORKING = 2;
	private const int MAX_YEARS_LEFT_WORKING = 6;

	// A hireable coach of a random tier between min_tier and max_tier: stats and coaching ability from the
	// tier's coach range, badges from an archetype the gym's level recruits, a wage that follows the gym's costs
	public static Coach GenerateCoach( int min_tier, int max_tier, int gym_level )
	{
		// The integer Random.Range leaves out its upper bound, hence the +1; the clamp holds the
		// tier between 0 and MAX_TIER, so a roll of 6 becomes 4.
		int tier = Mathf.Clamp( Random.Range( min_tier, max_tier + 1 ), 0, MAX_TIER );

		float min_stat = 0.0f;
		float max_stat = 1.0f;
		TierBalanceData tier_balance = BalanceDatabase.TierBalance.GetTierBalanceData( tier );
		if( tier_balance != null )
		{
			min_stat = tier_balance.CoachMinStat;
			max_stat = tier_balance.CoachMaxStat;
		}

		FighterStats stats = new FighterStats( true );
		for( int i = 0; i < (int)EFighterStats.MAX; ++i )
		{
			// Only values before EFighterStats.MAX are rolled, so Injury is left as the
			// constructor set it.
			stats.SetStat( (EFighterStats)i, Random.Range( min_stat, max_stat ) );
		}
		float coaching = Random.Range( min_stat, max_stat );

		List<int> badges = new List<int>();
		GymLevel gym = BalanceDatabase.GymLevels.GetGymLevel( gym_level );
		if( gym != null )
		{
			FighterArchetype archetype = BalanceDatabase.FighterArchetypes.GetFighterArchetype( gym.GetRandomProspectArchetype() );
			if( archetype != null )
			{
				Fighter badge_holder = new Fighter( false );
				archetype.GenerateBadges( ref badge_holder, Random.Range( MIN_COACH_BADGES, MAX_COACH_BADGES + 1 ), 0 );
				badges = badge_holder.Badges;
			}
		}

		// Inclusive range from -2 to 2 + 2 * tier: tier 0 gives -2..2 and tier 4 gives -2..10.
		int gym_rep_delta = Random.Range( -2, 3 + tier * 2 );

		int monthly_cost = 0;
		if( gym != null )
		{
			// Rounded to the nearest 10: a gym cost of 1000 with coaching 0.5 at tier 2 gives 1000
			// * 0.75 * 2.0 = 1500. With no gym level the wage stays 0.
			monthly_cost = Mathf.RoundToInt( gym.MonthlyCost * ( 0.25f + coaching ) * ( 1.0f + tier * 0.5f ) / 10.0f ) * 10;
		}

		int max_year_will_work_to = PlayerData.Year + Random.Range( MIN_YEARS_LEFT_WORKING, MAX_YEARS_LEFT_WORKING + 1 );

		return new Coach( NameData.GetRandomForenameIndex(), NameData.GetRandomSurnameIndex(), Random.Range( System.Int32.MinValue, System.Int32.MaxValue ),
		                  stats, coaching, gym_rep_delta, monthly_cost, max_year_will_work_to, badges );
	}
}
