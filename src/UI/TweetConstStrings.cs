/*
 * Holds the parameter names that are substituted into share texts, plus change markers of one to
 * three plus or minus signs. GetPlusOrMinus picks a marker from the sign and size of a change
 * value.
 */
using UnityEngine;

namespace UI
{
	/// <summary>
	/// 	Parameter names and markers used when filling in share texts
	/// </summary>
	public class TweetConstStrings
	{
		public const string GYM_NAME_PARAM = "gymName";
		public const string COACH_TYPE_PARAM = "coachType";
		public const string LEAGUE_NAME_PARAM = "leagueName";
		public const string SPONSOR_NAME_PARAM = "sponsorName";
		public const string CHAMPION_PARAM = "champion";
		public const string OPPONENT_PARAM = "opponent";
		public const string MONTH_PARAM = "month";
		public const string WEIGHT_CLASS_PARAM = "weightClass";
		public const string RECORD_PARAM = "record";
		public const string FIGHTER_NAME_PARAM = "fighterName";
		public const string BADGE_NAME_PARAM = "badgeName";
		public const string EVENT_PARAM = "event";
		public const string WINNER_PARAM = "winner";
		public const string LOSER_PARAM = "loser";
		public const string SPECIALIST_COST = "specialistCost";
		public const string BAN_TIME = "banTime";
		public const string GYM_REP = "gymRep";
		public const string ROUND_NUM = "round";
		public const string ROUNDS_TOTAL = "roundsTotal";
		public const string RESULT_PARAM = "method";
		public const string PERCENTAGE_PARAM = "percentage";
		public const string GYM_PERCENT_PARAM = "gymPercent";
		public const string ORIGINAL = "original";
		public const string NEW = "new";
		public const string NUMBER = "num";
		/// <summary>
		/// Unlike the other names, this one includes its braces.
		/// </summary>
		public const string HAPPINESS = "{happiness}";
		public const string PLUS1 = "+";
		public const string PLUS2 = "++";
		public const string PLUS3 = "+++";
		public const string MINUS1 = "-";
		public const string MINUS2 = "--";
		public const string MINUS3 = "---";

		/// <summary>
		/// Zero and values up to 0.01 give "+", values above 0.01 give "++" and values above 0.05
		/// give "+++". Negative values mirror this: below -0.01 gives "--" and below -0.05 gives
		/// "---". For example, 0.03 returns "++" and -0.2 returns "---". NaN fails every comparison
		/// and returns "-".
		/// </summary>
		public static string GetPlusOrMinus( float value)
		{
			if( value >= 0f)
			{
				if( value > 0.05f)
				{
					return PLUS3;
				}

				if( value > 0.01f)
				{
					return PLUS2;
				}

				return PLUS1;
			}

			if( value < -0.05f)
			{
				return MINUS3;
			}

			if( value < -0.01f)
			{
				return MINUS2;
			}

			return MINUS1;
		}
	}
}
