/*
 * Holds integer keys for balance values, grouped by comment headings into stats, reputation,
 * happiness, dilemmas, loans, objectives, popularity, retirals, social and coaches. Every member
 * is a public int constant and there is no logic, so the class is a shared table of identifiers
 * that other code uses in place of raw numbers. Because they are const, the C# compiler copies
 * each value into every place that reads it, so a changed value only takes effect in code compiled
 * after the change.
 */
using UnityEngine;

/// <summary>
/// All members are const, so they are reached through the type name and need no instance; nothing
/// here reads or changes them at run time.
/// </summary>
public class MiscBalanceKeyStrings {

    //stats
    public const int COACH_HIRE_STAT_BOOST 				= 1255376577;
    /// <summary>
    /// Values are spread over the whole signed int range, negatives included, so anything that
    /// stores or compares these keys must not assume they are positive or small.
    /// </summary>
    public const int COACH_FIRE_STAT_REDUCTION 			= 1697880719;
    public const int PROSPECT_TRAINING_MULTIPLIER 		= 979966215;
    public const int CORRESPONDING_STAT_TRAINING_MULTIPLIER = -1161129822;
    public const int RECORD_DRAW_CHANCE                 = 1675576553;
    public const int RECORD_NO_CONTEST_CHANCE           = -1875597194;

    //rep
    public const int GYM_REP_FIGHTER_POP_MAX            = -1634169202;
    /// <summary>
    /// A MIN and MAX pair is two independent keys with no link between them in this class; code
    /// that needs a range has to fetch both, and nothing here ensures the value behind MIN is the
    /// smaller one.
    /// </summary>
    public const int GYM_REP_FIGHTER_POP_MIN            = -1634168964;
    public const int GYM_REP_WIN                        = 1344348026;
    public const int GYM_REP_LOSS                       = -1275205819;
    public const int GYM_REP_LOSS_DECISION              = 1126917697;
    public const int GYM_REP_BONUS                      = -885914563;
    public const int GYM_REP_CUT_INJURED_FIGHTER        = -204751332;
    /// <summary>
    /// The happiness keys reuse event names from the gym rep keys above (WIN, LOSS, DECISION,
    /// CUT_INJURED_FIGHTER) but each has its own value, so an event that touches both needs one key
    /// from each set.
    /// </summary>
    public const int HAPPINESS_WIN                      = 1541196117;
    public const int HAPPINESS_LOSS                     = 532117706;
    public const int HAPPINES_BONUS                     = 487906963;
    public const int HAPPINESS_DECISION                 = -1498565117;
    public const int HAPPINESS_NO_SPONSOR               = -975613742;
    public const int HAPPINESS_UPGRADE_GYM              = -1501326746;
    public const int HAPPINESS_COACH_FIRED_BAD_REP      = 1458924307;
    public const int HAPPINESS_COACH_FIRED_GOOD_REP     = -1463951035;
    public const int HAPPINESS_NEW_SKILL                = -698303816;
    public const int HAPPINESS_SIGNED                   = 458511107;
    public const int HAPPINESS_TIER_UP                  = 487084036;
    public const int HAPPINESS_TIER_DOWN                = -64180277;
    public const int HAPPINESS_MONTH_INJURED            = 1814611304;
    public const int HAPPINESS_CUT_INJURED_FIGHTER      = 337611959;
    /// <summary>
    /// League rep keys are a third set over similar events plus contract actions, again with values
    /// distinct from the gym and happiness keys of the same event.
    /// </summary>
    public const int LEAGUE_REP_WIN                     = 683928878;
    public const int LEAGUE_REP_LOSS                    = -273362927;
    public const int LEAGUE_REP_BONUS                   = 106444017;
    public const int LEAGUE_REP_DECISION                = -32501302;
    public const int LEAGUE_REP_REJECT_CONTRACT         = -1393749697;
    public const int LEAGUE_REP_SIGN_CONTRACT           = -1338539811;
    public const int LEAGUE_REP_BREAK_CONTRACT          = -1366654461;
    public const int LEAGUE_REP_LEAVE_WITH_TITLE_MULTIPLIER = 5590602;
    public const int LEAGUE_REP_DECLINE_ALL_FIGHTS      = -450623236;
    public const int DILEMMA_SLACKING_OFF_EFFECT        = 1247021771;
    public const int DILEMMA_CHANCE_OF_WEIGHT_MISS_IF_IGNORE = 1090149393;
    public const int MISSED_WEIGHT_PURSE_DEDUCTION      = -1241107207;
    public const int MISSED_WEIGHT_HAPPINESS_EFFECT     = -2105364475;
    public const int MISSED_WEIGHT_LEAGUE_REP_EFFECT    = 1216827788;
    /// <summary>
    /// High and low intensity come as four separate keys, for stat and for cardio, so each
    /// combination is looked up on its own rather than derived from another.
    /// </summary>
    public const int HIGH_INTENSITY_STAT_MULTIPLIER     = 1651393062;
    public const int LOW_INTENSITY_STAT_MULTIPLIER      = -207820684;
    public const int HIGH_INTENSITY_CARDIO_MULTIPLIER   = 855561544;
    public const int LOW_INTENSITY_CARDIO_MULTIPLIER    = 857546774;
    public const int END_ROUND_HEALTH_BOOST             = 1186650900;
    public const int END_ROUND_CARDIO_BOOST             = -324210310;
    public const int GO_WITH_FLOW_CHANGE_CHANCE         = -63266464;
    public const int CHANCE_OF_USING_BETTER_GROUND_GAME = -768037566;
    public const int OPPONENT_CHANCE_OF_OPTIMAL_STRATEGY= -2025818835;
    public const int LEAGUE_REP_FOR_PROMOTION_WITHOUT_RANK = -815113428;
    public const int MIN_CHANCE_OF_RETIRING             = -545683019;
    public const int MAX_CHANCE_OF_RETIRING             = -510843705;

    /// <summary>
    /// Firing and keeping have separate keys, so a caller picks one by branching and reads only
    /// that key.
    /// </summary>
    public const int GYM_REP_ADJUST_FIRE_DRUG_CHEAT     = -1939955764;
    public const int GYM_REP_ADJUST_KEEP_DRUG_CHEAT     = 95548253;

    public const int POPULARITY_CHANGE_DELTA            = 225103699;

    public const int INJURED_FITNESS_REDUCTION          = -1490054964;

    //dilemma
    public const int MIN_HAPPINESS_TO_TRIGGER_DILEMMA   = 1166082299;

    //misc
    public const int CHAMP_MONEY_MULTIPLIER             = 1306286466;
    public const int WIN_BELT_LEAGUE_REP_BOOST          = 276903708;
    public const int WIN_BELT_POPULARITY_BOOST          = -386044025;
    public const int WIN_BELT_HAPPINESS_BOOST           = -523000445;

    //badge boosts
    public const int BADGE_LEARNING_BOOST               = 1767806050;
    public const int BADGE_POP_BOOST                    = -2095044491;
    public const int BADGE_POP_HIT                      = 382182629;
    public const int BADGE_MERC_BOOST                   = -1259468009;
    public const int BADGE_MERC_HIT                     = 311543815;

    //loans
    public const int LOAN_INTEREST_1                    = 478828311;
    /// <summary>
    /// The three LOAN_INTEREST values are consecutive integers, as are the numbered runs below for
    /// loan periods, loan amounts, cash packs, gym upgrades, tier unlocks and round boosts; in each
    /// run, raising the trailing number by one adds exactly one to the value.
    /// </summary>
    public const int LOAN_INTEREST_2                    = 478828312;
    public const int LOAN_INTEREST_3                    = 478828313;

	public const int MIN_POPULARITY_FOR_TITLE_SHOT_PERK	= -1270699426;

    //weigh in
    public const int MISS_WEIGHT_CHANCE_NEVER           = 770561124;
    /// <summary>
    /// Weigh-in and drug-test chances each come as a NEVER and a POSSIBLE key, with
    /// POSSIBLE_FAIL_CHANCE and LIKELY_FAIL_CHANCE as two further separate keys; choosing among
    /// them is left to the caller.
    /// </summary>
    public const int MISS_WEIGHT_CHANCE_POSSIBLE        = -1411125095;

    //drug test
    public const int FAIL_DRUG_TEST_CHANCE_NEVER        = 1424078824;
    public const int FAIL_DRUG_TEST_CHANCE_POSSIBLE     = -1552077163;
    public const int POSSIBLE_FAIL_CHANCE               = 1734160483;
    public const int LIKELY_FAIL_CHANCE                 = 1366748822;

    public const int STAT_DECAY                         = -111897178;
    public const int STAT_DECAY_LIMIT                   = 484793781;

    public const int HAPPINESS_HEALTH_TRAINING_MOD_MIN  = -1394247027;
    public const int HAPPINESS_HEALTH_TRAINING_MOD_MAX  = -1394247265;

    public const int STAT_DIFF_TO_NOT_LOSE_CONTROL      = 1573325257;
    public const int STAT_DIFF_SQUASH_MATCH             = -712811155;

	public const int CHANCE_OF_CAREER_ENDING_INJURY		= -330126905;

    public const int STARTING_BANK_BALANCE              = 371502208;
    public const int MAX_RANDOM_FIGHTER_CONTRACT_ADDITION = 1271421412;
    public const int MIN_RANDOM_FIGHTER_CONTRACT_ADDITION = -330307658;
    public const int MAX_PER_FIGHT_SALARY_CAN_ASK_FOR   = -962558593;
    public const int MAX_FIGHTS_CAN_ASK_FOR             = 1219512953;

    //nutritionist
    public const int DILEMMA_NUTRITIONIST_COST          = -13115358;

    /// <summary>
    /// Dilemma spacing uses a MIN and a MAX key plus a separate key for the first dilemma; as with
    /// the other pairs, their order is not enforced here.
    /// </summary>
    public const int MIN_MONTHS_BETWEEN_DILEMMAS        = -1757818317;
    public const int MAX_MONTHS_BETWEEN_DILEMMAS        = -2031725983;
    public const int MIN_MONTHS_BEFORE_FIRST_DILEMMA    = 838268215;

    //objectives

    public const int OBJECTIVE_WIN_STREAK               = 1210852705;
    public const int OBJECTIVE_LOSING_STREAK            = -1567995799;

    /// <summary>
    /// Objective keys come in two kinds: the objectives themselves (WIN_STREAK, LOSING_STREAK) and
    /// OBJECTIVE_REWARD_ keys for their rewards, so a streak objective and its reward are different
    /// values.
    /// </summary>
    public const int OBJECTIVE_REWARD_RECRUIT_FIGHTER   = 1653072743;
    public const int OBJECTIVE_REWARD_RECRUIT_COACH     = 1643813316;

    public const int OBJECTIVE_REWARD_WIN_STREAK        = 519410098;
    public const int OBJECTIVE_REWARD_LOSING_STREAK     = -1671549320;

    public const int OBJECTIVE_REWARD_RETIRES_WITH_BELT = 1474108417;

    public const int OBJECTIVE_REWARD_GYM_REP           = 459488426;

    public const int OBJECTIVE_REWARD_UPGRADE_GYM_1     = 1030764362;
    public const int OBJECTIVE_REWARD_UPGRADE_GYM_2     = 1030764363;
    public const int OBJECTIVE_REWARD_UPGRADE_GYM_3     = 1030764364;

    public const int OBJECTIVE_REWARD_UNLOCK_TIER_2     = 2003695332;
    public const int OBJECTIVE_REWARD_UNLOCK_TIER_3     = 2003695333;
    public const int OBJECTIVE_REWARD_UNLOCK_TIER_4     = 2003695334;

    /// <summary>
    /// Tier 2 mixes a consecutive US_1 and US_2 pair with EURO and ASIA keys that are not
    /// consecutive with it. Code can step through the US pair and the tier 3 run by adding one, but
    /// must name EURO and ASIA directly.
    /// </summary>
    public const int OBJECTIVE_REWARD_FIGHT_LEAGUE_LOCAL_PRO        = 607258617;
    public const int OBJECTIVE_REWARD_FIGHT_LEAGUE_TIER_2_US_1      = 412043597;
    public const int OBJECTIVE_REWARD_FIGHT_LEAGUE_TIER_2_US_2      = 412043598;
    public const int OBJECTIVE_REWARD_FIGHT_LEAGUE_TIER_2_EURO      = -112024013;
    public const int OBJECTIVE_REWARD_FIGHT_LEAGUE_TIER_2_ASIA      = -112145392;
    public const int OBJECTIVE_REWARD_FIGHT_LEAGUE_TIER_3_1         = 438418028;
    public const int OBJECTIVE_REWARD_FIGHT_LEAGUE_TIER_3_2         = 438418029;
    public const int OBJECTIVE_REWARD_FIGHT_LEAGUE_TIER_3_3         = 438418030;
    public const int OBJECTIVE_REWARD_FIGHT_LEAGUE_TIER_3_4         = 438418031;

    public const int OBJECTIVE_REWARD_ALL_BELTS_IN_TOP_TIER         = 113258307;
    public const int OBJECTIVE_REWARD_WON_IN_EVERY_TIER             = 1498309962;

    public const int MAX_AMOUNT_OF_MONEY_CAN_LOSE       = -14777480;

    public const int MONTHS_BEFORE_END_OF_YEAR_TO_WARN_OF_ENDING = 309207580;

    //drug testing
    public const int DRUG_BAN_TIME_MIN                  = -2114135786;
    public const int DRUG_BAN_TIME_MAX                  = -2114136024;

    //popularity
    public const int POPULARITY_DECREASE_THRESHOLD      = -654599528;
    public const int POPULARITY_INCREASE_THRESHOLD      = 1517141364;

    /// <summary>
    /// A round r from 1 to 3 maps to RD_1 plus r minus 1; for example, round 2 gives 749907141 + 1
    /// = 749907142. No key exists for later rounds.
    /// </summary>
    public const int POPULARITY_BOOST_WON_FIGHT_FINISHED_RD_1 = 749907141;
    public const int POPULARITY_BOOST_WON_FIGHT_FINISHED_RD_2 = 749907142;
    public const int POPULARITY_BOOST_WON_FIGHT_FINISHED_RD_3 = 749907143;
    public const int POPULARITY_REDUCTION_LOSS_DECISION       = -503301667;

    //retirals
    public const int RETIRAL_AGE_RANDOM_START_OFFSET            = -1923848632;
    /// <summary>
    /// Keys under this heading also cover contract and happiness dilemma spacing, injury protection
    /// and event display time; the heading groups them visually and means nothing to the compiler.
    /// </summary>
    public const int MONTHS_BETWEEN_FIGHTER_RETIRAL_DILEMMAS    = -1794585539;
    public const int LOSING_STREAK_TO_INSPIRE_RETIRAL           = -1493014714;
    public const int MIN_TIME_BETWEEN_RETIRAL_DILEMMAS_FOR_FIGHTER = -946234224;
    public const int RETIRAL_BRIBE_TO_CONTINUE                  = 962774441;
    public const int LOSING_STREAK_TO_BE_CUT_FROM_LEAGUE        = 1497725933;
    public const int MIN_TIME_BETWEEN_CONTRACT_DILEMMAS_FOR_FIGHTER = -2080162337;
    public const int MIN_TIME_BETWEEN_HAPPINESS_DILEMMAS_FOR_FIGHTER = -583147454;
    public const int HAPPINESS_DILEMMA_BRIBE_AMOUNT             = 776746936;
    public const int NUM_FIGHTS_CANT_BE_INJURED_POST_INJURY     = 870584712;
    public const int SECONDS_TO_SHOW_EVENT_CHOICE               = 405727492;
    public const int YOU_TUBE_SENSATION_LEVEL_BOOST             = 1854702266;

    public const int LOAN_PERIOD_1                              = 724586336;
    public const int LOAN_PERIOD_2                              = 724586337;
    public const int LOAN_PERIOD_3                              = 724586338;

    public const int LOAN_AMOUNT_1                              = 523552681;
    public const int LOAN_AMOUNT_2                              = 523552682;
    public const int LOAN_AMOUNT_3                              = 523552683;

    /// <summary>
    /// Pack n maps to the first key plus n minus 1; for example, pack 3 is 1819686901 + 2 =
    /// 1819686903.
    /// </summary>
    public const int IAP_CASH_PACK_AMOUNT_1                     = 1819686901;
    public const int IAP_CASH_PACK_AMOUNT_2                     = 1819686902;
    public const int IAP_CASH_PACK_AMOUNT_3                     = 1819686903;
    public const int IAP_CASH_PACK_AMOUNT_4                     = 1819686904;

    //social stuff
    public const int SOCIAL_FOLLOW_CASH = -38568463;
    public const int VID_WATCH_CASH = 2061165489;
    public const int MONTHS_BETWEEN_NUDGES = 1014715789;
    public const int MIN_RANK_FOR_TITLE_SHOT_PERK = -850402603;

    //Coaches
    public const int NUM_CHANCES_TO_NEGOTIATE_WITH_COACHES = 1280049592;
    /// <summary>
    /// Tenure is again a separate MIN and MAX pair; MIN_STARTING_CAREER_LENGTH has no MAX partner
    /// in this class.
    /// </summary>
    public const int MIN_COACH_TENURE = 1646251987;
    public const int MAX_COACH_TENURE = 989335937;
    public const int MIN_STARTING_CAREER_LENGTH = 1977369014;
}
