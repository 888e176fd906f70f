/*
 * Converts location names to EFightLocation values and draws weighted random result indices from 0
 * to 9 for a contest between an attacker's and a defender's stat. FightSimLookupTables sums each
 * weight table once in its constructor. GetValueFromLookupTable then picks a table from the
 * absolute stat gap, the easy-mode flag and whether the attacker is the player with the higher
 * stat. The two GetRandomFromTable overloads perform the weighted draw. Larger gaps select tables
 * weighted toward higher indices, and the result is mirrored when the defender's stat is higher.
 */
using UnityEngine;
using System.Collections.Generic;

public static class FightLocationEnumLookup
{
	/// <summary>
	/// Keys are matched case-sensitively, so only these exact spellings resolve.
	/// </summary>
	static Dictionary<string, EFightLocation> m_lookup = new Dictionary<string, EFightLocation>()
	{
		{"Standing", EFightLocation.Standing},
		{"Ground_Submission", EFightLocation.Ground_Submission},
		{"Ground_Striking", EFightLocation.Ground_Striking},
		{"Ground", EFightLocation.Ground},
	};

	/// <summary>
	/// Any key not in the table yields EFightLocation.Max, which acts as the not-found result; a
	/// null key makes ContainsKey throw.
	/// </summary>
	public static EFightLocation GetFightLocationEnumEntry(string key)
	{
		if(m_lookup.ContainsKey(key))
		{
			return m_lookup[key];
		}
		else
		{
			return EFightLocation.Max;
		}
	}
}

public class FightSimLookupTables
{
	/// <summary>
	/// Exclusive upper bounds on the absolute stat gap, before easy-mode shifts: below 0.05 uses
	/// Equal, below 0.10 Better10, below 0.20 Better20, below 0.30 Better30, below 0.40 Better40,
	/// and anything larger Better50.
	/// </summary>
	private float[] m_TableBand = 	{0.05f, 0.10f, 0.20f, 0.30f, 0.40f};
	/// <summary>
	/// Each table holds ten relative weights for indices 0 to 9, and the Better tables move weight
	/// toward higher indices as the gap grows. Equal is symmetric, so mirroring its result would
	/// not change the odds.
	/// </summary>
	private int[] m_Equal = 		{1, 	1, 		2, 		3, 		6, 		6, 		3, 		2,  	1, 1};
	private int[] m_Better10 = 		{1, 	1, 		2, 		3, 		4, 		6, 		4, 		3, 		2, 1};
	private int[] m_Better20 = 		{1, 	1, 		1, 		2, 		3, 		4, 		6, 		4, 		3, 2};
	private int[] m_Better30 = 		{0, 	1, 		1, 		1, 		2, 		3, 		4, 		6, 		4, 3};
	private int[] m_Better40 = 		{0, 	1, 		1, 		1, 		1, 		2, 		3, 		4, 		6, 4};
	private int[] m_Better50 = 		{0, 	0, 		1,		1,	 	1,		1, 		2, 		3, 		4, 6};

	/// <summary>
	/// Player variants are used only when the attacker is the player and has the strictly higher
	/// stat; every one gives index 0 zero weight, so it cannot be drawn from them.
	/// </summary>
	private int[] m_Better10Player =			{0, 1, 2, 3, 4, 		6, 		4, 		3, 		2, 2};
	private int[] m_Better20Player =			{0, 1, 1, 2, 3, 		4, 		6, 		4, 		3, 3}; 
	private int[] m_Better30Player =			{0, 1, 1, 1, 2, 		3, 		4, 		6, 		4, 4}; 
	private int[] m_Better40Player =			{0, 1, 1, 1, 1, 		2, 		3, 		4, 		6, 4};
	private int[] m_Better50Player =			{0, 0, 1, 1, 1,		1, 		2, 		3, 		4, 6};

	/// <summary>
	/// Sums of the matching tables, filled by the constructor and used as the exclusive upper bound
	/// of each draw; for example, Equal sums to 26.
	/// </summary>
	private int m_TotalWeightEqual = 0;
	private int m_TotalWeightBetter10 = 0;
	private int m_TotalWeightBetter20 = 0;
	private int m_TotalWeightBetter30 = 0;
	private int m_TotalWeightBetter40 = 0;
	private int m_TotalWeightBetter50 = 0;

	private int m_TotalWeightBetter10Player = 0;
	private int m_TotalWeightBetter20Player = 0;
	private int m_TotalWeightBetter30Player = 0;
	private int m_TotalWeightBetter40Player = 0;
	private int m_TotalWeightBetter50Player = 0;

	public FightSimLookupTables()
	{
		// Every table has exactly ten entries, and this loop relies on that length.
		for(int index = 0; index < 10; ++index)
		{
			m_TotalWeightEqual += m_Equal[index];
			m_TotalWeightBetter10 += m_Better10[index];
			m_TotalWeightBetter20 += m_Better20[index];
			m_TotalWeightBetter30 += m_Better30[index];
			m_TotalWeightBetter40 += m_Better40[index];
			m_TotalWeightBetter50 += m_Better50[index];

			m_TotalWeightBetter10Player += m_Better10Player[index];
			m_TotalWeightBetter20Player += m_Better20Player[index];
			m_TotalWeightBetter30Player += m_Better30Player[index];
			m_TotalWeightBetter40Player += m_Better40Player[index];
			m_TotalWeightBetter50Player += m_Better50Player[index];
		}
	}

	/// <summary>
	/// With easy mode on, a player attacker with the higher stat draws from the table one band
	/// above its gap, and a non-player attacker draws from the table one band below. Example: a gap
	/// of 0.15 normally uses Better20, but Better30 (Player variant) for a stronger player in easy
	/// mode, and Better10 for a non-player attacker in easy mode.
	/// </summary>
	public int GetValueFromLookupTable(float attacker_stat, float defender_stat, bool attacker_is_player)
	{
		// Read on every call, so a change to PlayerData.EasyMode affects the next draw.
		bool using_easy_mode = PlayerData.EasyMode;

		float difference = Mathf.Abs(attacker_stat - defender_stat);
		int index = 0;

		bool attacker_has_better_stat = attacker_stat > defender_stat;
		// Requires a strictly higher stat; this flag also makes the normal-mode branches draw from
		// the Player tables.
		bool use_player_table = attacker_is_player && attacker_has_better_stat;

		// Near-equal stats: only the easy-mode stronger player moves up a band, and every other
		// case uses Equal and returns before the mirroring below.
		if(difference < m_TableBand[0])
		{
			if( using_easy_mode == true && use_player_table == true )
			{
				index = GetRandomFromTable( ref m_Better10, m_TotalWeightBetter10, ref m_Better10Player, m_TotalWeightBetter10Player, use_player_table );
			}
			else
			{
				index = GetRandomFromTable( ref m_Equal, m_TotalWeightEqual);
				return index; // We don't want to flip the Index
			}
		}
		else if(difference < m_TableBand[1])
		{
			if( using_easy_mode == true && use_player_table == true )
			{
				index = GetRandomFromTable( ref m_Better20, m_TotalWeightBetter20, ref m_Better20Player, m_TotalWeightBetter20Player, use_player_table );
			}
			else
			{
				if( using_easy_mode == true && attacker_is_player == false )
				{
					index = GetRandomFromTable( ref m_Equal, m_TotalWeightEqual);
					return index; // We don't want to flip the Index
				}
				else
				{
					index = GetRandomFromTable( ref m_Better10, m_TotalWeightBetter10, ref m_Better10Player, m_TotalWeightBetter10Player, use_player_table );
				}
			}
		}
		else if(difference < m_TableBand[2])
		{
			if( using_easy_mode == true && use_player_table == true )
			{
				index = GetRandomFromTable( ref m_Better30, m_TotalWeightBetter30, ref m_Better30Player, m_TotalWeightBetter30Player, use_player_table );
			}
			else
			{
				if( using_easy_mode == true && attacker_is_player == false )
				{
					index = GetRandomFromTable( ref m_Better10, m_TotalWeightBetter10, ref m_Better10Player, m_TotalWeightBetter10Player, use_player_table );
				}
				else
				{
					index = GetRandomFromTable( ref m_Better20, m_TotalWeightBetter20, ref m_Better20Player, m_TotalWeightBetter20Player, use_player_table );
				}
			}
		}
		else if(difference < m_TableBand[3])
		{
			if( using_easy_mode == true && use_player_table == true )
			{
				index = GetRandomFromTable( ref m_Better40, m_TotalWeightBetter40, ref m_Better40Player, m_TotalWeightBetter40Player, use_player_table );
			}
			else
			{
				if( using_easy_mode == true && attacker_is_player == false )
				{
					index = GetRandomFromTable( ref m_Better20, m_TotalWeightBetter20, ref m_Better20Player, m_TotalWeightBetter20Player, use_player_table );
				}
				else
				{
					index = GetRandomFromTable( ref m_Better30, m_TotalWeightBetter30, ref m_Better30Player, m_TotalWeightBetter30Player, use_player_table );
				}
			}
		}
		else if(difference < m_TableBand[4])
		{
			if( using_easy_mode == true && use_player_table == true )
			{
				index = GetRandomFromTable( ref m_Better50, m_TotalWeightBetter50, ref m_Better50Player, m_TotalWeightBetter50Player, use_player_table );
			}
			else
			{
				if( using_easy_mode == true && attacker_is_player == false )
				{
					index = GetRandomFromTable( ref m_Better30, m_TotalWeightBetter30, ref m_Better30Player, m_TotalWeightBetter30Player, use_player_table );
				}
				else
				{
					index = GetRandomFromTable( ref m_Better40, m_TotalWeightBetter40, ref m_Better40Player, m_TotalWeightBetter40Player, use_player_table );
				}
			}
		}
		else
		{
			// Gap of 0.40 or more: no higher table exists, so a stronger player in easy mode stays
			// on Better50 (Player variant), while a non-player attacker in easy mode drops to
			// Better40.
			if( using_easy_mode == true && attacker_is_player == false )
			{
				index = GetRandomFromTable( ref m_Better40, m_TotalWeightBetter40, ref m_Better40Player, m_TotalWeightBetter40Player, use_player_table );
			}
			else
			{
				index = GetRandomFromTable( ref m_Better50, m_TotalWeightBetter50, ref m_Better50Player, m_TotalWeightBetter50Player, use_player_table );
			}
		}

		// Mirrors the index so the skew follows the side with the higher stat; for example, a draw
		// of 7 becomes 2. Player-table draws are never mirrored, since they require the attacker
		// to be stronger.
		if(defender_stat > attacker_stat)
		{
			index = 9 - index;
		}

		return index;
	}

	/// <summary>
	/// Forwards to the weighted draw with either the player table or the standard table, each
	/// paired with its own total.
	/// </summary>
	int GetRandomFromTable( ref int[] table, int total_weight, ref int[] player_table, int player_total_weight, bool use_player_table )
	{
		int rand = 0;
		if( use_player_table == true )
		{
			rand = GetRandomFromTable( ref player_table, player_total_weight);
		}
		else
		{
			rand = GetRandomFromTable( ref table, total_weight);
		}
		return rand;
	}

	/// <summary>
	/// Returns the first index whose running sum of weights exceeds a roll in [0, total_weight).
	/// With Equal (running sums 1, 2, 4, 7, 13, ...), a roll of 10 returns index 4 because 7 &lt;=
	/// 10 &lt; 13. Zero-weight entries are never returned.
	/// </summary>
	int GetRandomFromTable( ref int[] table, int total_weight)
	{
		// The integer overload of Random.Range excludes its maximum, so with totals summed from
		// the same tables every roll falls inside the loop and the fallback is not reached.
		int rnd = Random.Range(0, total_weight);
		int total_past_weight = 0;
		for(int index = 0; index < table.Length; ++index)
		{
			total_past_weight += table[index];
			if(rnd < total_past_weight)
			{
				return index;
			}
		}
		// Never should happen
		return 5;
	}
}
