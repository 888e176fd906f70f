using UnityEngine;
using System.Collections.Generic;
using MEC;
using I2.Loc;

public class LeagueContractNegotiation
{
    private const string LEAGUE_OFFER = "L_NEG_OFFER";
    private const string LEAGUE_FINAL_OFFER = "L_NEG_FINAL_OFFER";

    private int m_LeagueID = 0;
    private int m_MaxNumCounters = 0;
    private FightLeague m_League = null;
    private FightLeagueContract m_ContractData = null;
    private PlayerFighterInfo m_Fighter = null;
    private float m_MaxPayPercent = 0f;
    private float m_RandOffset = 0f;
    private float m_PayOfferPercentage = 0f;
    private int m_MaxNumFights = 0;
    private LeagueContractOffer m_LeagueOffer = null;
    private ETweetType m_CounterOfferTweet = ETweetType.Accepted;
    private List<int> m_AcceptablePerks = new List<int>();

    private enum ETweetType
    {
        Accepted,
        Insult,
        PlayerMoneyOverSoIncreaseMoney,
        PlayerMoneyOverSoIncreaseMoneyAndDecreaseFights,
        PlayerFightsOverSoIncreaseFights,
        PlayerFightsOverSoIncreaseFightsAndReduceMoney,
        PlayerMoneyIncreaseMeansLessFights,
        PlayerFightsIncreaseMeansLessMoney,
        BannedPerk
    }

    /// <summary>
    /// Indexed by (int)ETweetType, so the entries must stay in the same order as the enum, one per
    /// value. Adding an enum value without an entry here makes CounterOfferTweetCategory and
    /// GetTweetAboutCounterOffer throw.
    /// </summary>
    private static int[] TweetCategories = new int[]
    {
        2029668135,
        -531287663,
        -409184844,
        1266624715,
        -1046167244,
        901475512,
        912196255,
        -830930073,
        -486730451
    };

    public enum ECounterChange
    {
        None,
        Increase,
        Decrease
    }

    public enum RejectReason
    {
        None,
        Perks,
        NumFights,
        Pay,
        PayAffectRep
    }

    public LeagueContractNegotiation(int fight_league, PlayerFighterInfo fighter)
    {
        FightLeague league_data = BalanceDatabase.FightLeagues.GetLeague(fight_league);
        FightLeagueContract league_contract_data = BalanceDatabase.FightLeagues.GetContractData(fight_league);
        // If any lookup fails, the fields keep their defaults and GetInitialOffer returns null.
        if (league_data != null && league_contract_data != null && fighter != null)
        {
            m_LeagueID = fight_league;
            m_League = league_data;
            m_ContractData = league_contract_data;
            m_Fighter = fighter;

            //Work out a random offset. Top fighters skew up.
            bool is_rank_one = (PlayerData.GetRank(fighter.Fighter.ID, fighter.CurrentLeague, fighter.Fighter.WeightClass) == 0);
            // Base spread of ±0.05 around reputation and popularity. Rank one or the badge
            // replaces it below.
            m_RandOffset = Random.Range(-0.05f, 0.05f);

            //If the fighter is ranked first or moves the needle then shift random number a bit to a good offer.
            if (is_rank_one || fighter.Fighter.HasBadgeWithEffect(EBadgeEffect.MovesTheNeedle))
            {
                //if its their current league they know how popular they are as a fighter so will aim higher
                if (fighter.CurrentLeague == fight_league)
                {
                    // The top of this range is 0.15 in the fighter's current league and 0.05
                    // elsewhere.
                    m_RandOffset = Random.Range(0.05f, 0.15f);
                }
                else
                {
                    m_RandOffset = Random.Range(0f, 0.05f);
                }
            }

            //The more banner perks we have to be more sure about the ones that are accepted immediately.
            int num_banner_perks = m_ContractData.MaxNumPerks;
            // With no banner perks the acceptable list stays empty, so NegotiatePerks strips every
            // perk from a counter.
            if (num_banner_perks > 0)
            {
                // The integer Random.Range excludes its upper bound, so between n and 2n perks are
                // requested; with MaxNumPerks 2 that is 2 to 4.
                m_AcceptablePerks = m_ContractData.GetRandomisedAcceptablePerks(num_banner_perks + Random.Range(0, num_banner_perks + 1));
                ValidateAcceptablePerks();
            }
            m_MaxNumCounters = m_ContractData.MaxNumCounters;
        }
    }

    public float PayOfferPercentage
    {
        get { return m_PayOfferPercentage; }
        set { m_PayOfferPercentage = value; }
    }

    public float MaxPayPercent
    {
        get { return m_MaxPayPercent; }
    }

    public int MaxNumFights
    {
        get { return m_MaxNumFights; }
    }

    public int CounterOfferTweetCategory
    {
        get { return TweetCategories[(int)m_CounterOfferTweet]; }
    }

    private void ValidateAcceptablePerks()
    {
        // i only advances when nothing is removed, because RemoveAt shifts the next perk into slot
        // i.
        for (int i = 0; i < m_AcceptablePerks.Count;)
        {
            Perk perk = BalanceDatabase.Perks.GetPerk(m_AcceptablePerks[i]);
            bool remove_this_perk = false;
            if (perk.PerkType == EPerk.TitleShot)
            {
                //Title shot perk, do a check to see if its valid
                Fighter current_champ = PlayerData.GetChampion(m_LeagueID, m_Fighter.Fighter.WeightClass);
                if (current_champ != null)
                {
                    // A title shot is not offered against a champion who is the player's own
                    // fighter or who already has a fight booked.
                    if (current_champ.IsPlayerFighter || PlayerData.DoesFighterHaveFightBooked(current_champ.ID))
                    {
                        remove_this_perk = true;
                    }
                    else
                    {
                        int rank = BalanceDatabase.GetMiscBalanceInt(-850402603, 10);
                        float popularity = BalanceDatabase.GetMiscBalanceFloat(-1270699426, 0.5f);
                        if (m_Fighter != null)
                        {
                            // A rank of -1 also loses the title shot, as does a rank past the
                            // threshold (default 10) or popularity under the threshold (default
                            // 0.5).
                            if (m_Fighter.Rank == -1 || m_Fighter.Rank > rank || m_Fighter.Popularity < popularity)
                            {
                                remove_this_perk = true;
                            }
                        }
                    }
                }
            }
            if (remove_this_perk)
            {
                m_AcceptablePerks.RemoveAt(i);
                continue;
            }
            ++i;
        }
    }

    //Max percentage being the percentage reward you think you naturally deserve
    //Number of fights reward is the max amount of fights you think you naturally deserve
    private void CalculateMaxPayPercentageAndMaxNumFights()
    {
        if (m_ContractData != null && m_Fighter != null)
        {
            //First work out the maximum pay
            float season_rep = PlayerData.GetLeagueReputation(m_LeagueID);
            // Reputation plus the offset plus a tenth of popularity, clamped to 0..1. Rep 0.6,
            // offset 0.03 and popularity 0.5 give 0.68.
            m_MaxPayPercent = season_rep;
            m_MaxPayPercent += m_RandOffset;
            m_MaxPayPercent += m_Fighter.Popularity * 0.1f;
            m_MaxPayPercent = Mathf.Clamp(m_MaxPayPercent, 0f, 1f);

            //Work out the max number of fights
            float value = m_Fighter.Popularity;
            value += m_RandOffset;
            value += season_rep * 0.1f;
            value = Mathf.Clamp(value, 0f, 1f);

            Pair<int, int> contract_lengths = m_ContractData.ContractLength;
            m_MaxNumFights = Mathf.RoundToInt(MathExtensions.ConvertValueToNewRange(value, 0f, 1f
                                                                , contract_lengths.First, contract_lengths.Second));
        }
    }

    public LeagueContractOffer GetInitialOffer()
    {
        if (m_League != null && m_ContractData != null && m_Fighter != null)
        {
            LeagueContractOffer offer = new LeagueContractOffer();

            //Calculate the value this fighter is worth to the league...calculating for a random season
            CalculateMaxPayPercentageAndMaxNumFights();

            //Offer receivable is the percentage that we need to offer at or above
            //MinOfferPercentag - says we want the variance to not go above a certain amount from the lowest of our band
            // adjust the max to this scale -> then get the lower bound to be x percentage of the new adjusted maxpay -> then pick the random from this generated range minPay->maxPay
            m_PayOfferPercentage = MathExtensions.ConvertValueToNewRange(Random.value, 0f, 1f, (m_MaxPayPercent * m_ContractData.MinOfferPercentag)
                                                                        , m_MaxPayPercent * 0.95f);
            m_PayOfferPercentage = Mathf.Clamp(m_PayOfferPercentage, 0f, 1f);

            offer.SetMoney(m_ContractData, m_PayOfferPercentage);
            // The integer Random.Range excludes its upper bound, so the opening offer stays below
            // m_MaxNumFights whenever that is above the minimum length.
            offer.NumFights = Random.Range(m_ContractData.ContractLength.First, m_MaxNumFights);

            int num_banner_perks = m_ContractData.MaxNumPerks;
            if (num_banner_perks > 0 && m_AcceptablePerks.Count > 0)
            {
                // Between 0 and MaxNumPerks draws, inclusive; the same perk can repeat.
                int this_num_perks = Random.Range(0, num_banner_perks + 1);
                while (this_num_perks > 0)
                {
                    --this_num_perks;
                    offer.AddPerk(m_AcceptablePerks[Random.Range(0, m_AcceptablePerks.Count)]);
                }
            }

            StoreOffer(offer);
            return offer;
        }
        return null;
    }

    private void StoreOffer(LeagueContractOffer offer)
    {
        m_LeagueOffer = null;
        m_LeagueOffer = new LeagueContractOffer();
        m_LeagueOffer.UnderCardPay = offer.UnderCardPay;
        m_LeagueOffer.MainCardPay = offer.MainCardPay;
        m_LeagueOffer.MainEventPay = offer.MainEventPay;
        m_LeagueOffer.NumFights = offer.NumFights;
        m_LeagueOffer.Perks = offer.Perks;
        m_LeagueOffer.IsFinalOffer = offer.IsFinalOffer;
    }

    //Check to see if the difference if the counter offer is higher than the difference limit that is set which would insult the player in league contract negotiation
    private bool CheckIfCounterOfferShouldCauseInsult(LeagueContractOffer counter)
    {
        if (m_ContractData != null)
        {
            Pair<int, int> main_card_pay = m_ContractData.MainCardPay;
            // Normalises the counter's main card pay into the MainCardPay band. With a band of
            // 1000 to 5000, a counter of 3000 gives 0.5; against a max of 0.3 and an
            // InsultPercentage of 0.2, that insults.
            float counter_pay = (float)(counter.MainCardPay - main_card_pay.First) / (float)(main_card_pay.Second - main_card_pay.First);
            //If you request the other fighter to offer over a certain % before insulting player
            if (counter_pay - m_MaxPayPercent >= m_ContractData.InsultPercentage)
            {
                PlayerData.ModifyLeagueReputation(m_LeagueID, BalanceDatabase.GetMiscBalanceFloat(-1393749697, 0.5f));
                // Max pay is built from league reputation, so it is recomputed after the
                // reputation change. The same m_RandOffset is reused, and m_MaxNumFights is
                // recomputed as well.
                CalculateMaxPayPercentageAndMaxNumFights(); //Recalc the max pay percentage
                m_CounterOfferTweet = ETweetType.Insult;

                return true;
            }
        }
        return false;
    }

    private ECounterChange CompareValues(int offer, int counter)
    {
        if (offer == counter)
            return ECounterChange.None;
        // Increase means the counter asks for more than the stored offer.
        return (offer > counter)?ECounterChange.Decrease:ECounterChange.Increase;
    }

    private void NegotiatePayOfferPercentageUp()
    {
        if (m_LeagueOffer != null)
        {
            if (m_PayOfferPercentage >= m_MaxPayPercent)
            {
                //Just keep them as they were, for now...20/04/17 increasing them freely was a bit counter intuitive in playtests
                m_PayOfferPercentage = m_MaxPayPercent;
            }
            else
            {
                float pay_remainder = m_MaxPayPercent - m_PayOfferPercentage;
                // Each step closes half of the remaining gap and snaps to the max once under 0.03.
                // From 0.5 towards 0.7 it goes 0.6, 0.65, 0.675, then 0.7.
                if (pay_remainder < 0.03f)
                {
                    m_PayOfferPercentage = m_MaxPayPercent;
                }
                else
                {
                    m_PayOfferPercentage += pay_remainder / 2f;
                }
            }
        }
    }

    private void NegotiateNumFightsUp(ref LeagueContractOffer counter_offer)
    {
        if (m_LeagueOffer != null)
        {
            if (m_LeagueOffer.NumFights >= m_MaxNumFights)
            {
                counter_offer.NumFights = m_MaxNumFights;
            }
            else
            {
                // Steps up from the stored offer, not from the counter, by one fight at a time,
                // capped at m_MaxNumFights.
                counter_offer.NumFights = m_LeagueOffer.NumFights + 1;
            }
        }
    }

    //Function returns true if we drop the number of fights as a result of their counter increasing how much we pay the player
    private bool NegotiateIfCounterIncreasesPayThenReduceNumFights(ref LeagueContractOffer counter_offer, ECounterChange counter_change_num_fights)
    {
        Pair<int, int> main_card_pay = m_ContractData.MainCardPay;
        float counter_pay = (float)(counter_offer.MainCardPay - main_card_pay.First) / (float)(main_card_pay.Second - main_card_pay.First);

        //Difference in percentage between the pay percentages
        float counter_pay_change = counter_pay - m_PayOfferPercentage;
        Pair<int, int> num_fights = m_ContractData.ContractLength;
        // Each fight is worth an equal slice of the pay band; a contract length of 2 to 6 gives
        // 0.25 per fight.
        float percentage_per_fight = 1.0f / (float)(num_fights.Second - num_fights.First);
        if (counter_pay_change >= percentage_per_fight)
        {
            // Counts how many fights' worth the pay rose, and fights the counter already dropped
            // count towards it. With 0.25 per fight and a 0.6 rise, that is 2, so two fights are
            // removed from the stored offer.
            int bumped_pay_percentage = (int)(counter_pay_change / percentage_per_fight);
            if (counter_change_num_fights == ECounterChange.Decrease && m_LeagueOffer != null)
            {
                bumped_pay_percentage -= (m_LeagueOffer.NumFights - counter_offer.NumFights);
            }
            // Only a rise worth more than one fight triggers a cut.
            if (bumped_pay_percentage > 1)
            {
                int this_num_fights = m_LeagueOffer.NumFights - bumped_pay_percentage;
                this_num_fights = Mathf.Clamp(this_num_fights, num_fights.First, num_fights.Second);
                counter_offer.NumFights = this_num_fights;
                m_CounterOfferTweet = ETweetType.PlayerMoneyIncreaseMeansLessFights;
                return true;
            }
        }
        return false;
    }

    //Function returns true if we drop the number of fights as a result of their counter increasing the number of fights
    private bool NegotiateIfCounterIncreasesNumFightsThenReducePay(ref LeagueContractOffer counter_offer, ECounterChange counter_change_pay)
    {
        Pair<int, int> num_fights = m_ContractData.ContractLength;
        float percentage_per_fight = 1.0f / (float)(num_fights.Second - num_fights.First);
        int bumped_num_fights = counter_offer.NumFights - m_LeagueOffer.NumFights;
        float percentage_reduction = percentage_per_fight * (float)bumped_num_fights;
        if (counter_change_pay == ECounterChange.Decrease)
        {
            Pair<int, int> main_card_pay = m_ContractData.MainCardPay;
            float counter_pay = (float)(counter_offer.MainCardPay - main_card_pay.First) / (float)(main_card_pay.Second - main_card_pay.First);
            float counter_pay_change = m_PayOfferPercentage - counter_pay;
            
            // A pay cut already in the counter offsets the extra fights. One extra fight (0.25)
            // against a 0.3 pay cut leaves -0.05, so nothing changes.
            percentage_reduction -= counter_pay_change;
        }
        if (percentage_reduction > 0f)
        {
            // The size of percentage_reduction only decides whether to cut; the cut is always a
            // single per-fight step.
            m_PayOfferPercentage = m_PayOfferPercentage - percentage_per_fight;
            m_PayOfferPercentage = Mathf.Clamp(m_PayOfferPercentage, 0f, 1f);
            counter_offer.SetMoney(m_ContractData, m_PayOfferPercentage);
            m_CounterOfferTweet = ETweetType.PlayerFightsIncreaseMeansLessMoney;
            return true;
        }
        return false;
    }

    //Function returns true if we ran into a banned perk issue and dealt with it accordingly
    private bool NegotiatePerks(ref LeagueContractOffer counter_offer)
    {
        List<int> counter_perks = counter_offer.Perks;
        bool changed_perks = false;
        // The index only advances on a kept perk, because RemoveAt shifts the rest down. This
        // edits the counter's own list.
        for(int c = 0; c < counter_perks.Count;)
        {
            if (m_AcceptablePerks.Contains(counter_perks[c]))
            {
                ++c;
            }
            else
            {
                changed_perks = true;
                counter_perks.RemoveAt(c);
            }
        }
        if (changed_perks)
        {
            counter_offer.Perks = counter_perks;
            m_CounterOfferTweet = ETweetType.BannedPerk;
            // Refills with random acceptable perks up to MaxNumPerks; the same perk can be drawn
            // more than once.
            int r_perks = m_ContractData.MaxNumPerks - counter_perks.Count;
            while (r_perks > 0)
            {
                --r_perks;
                counter_offer.AddPerk(m_AcceptablePerks[Random.Range(0, m_AcceptablePerks.Count)]);
            }
            return true;
        }
        return false;
    }

    private void MoneyIsOverLimitAdjust(ref LeagueContractOffer counter_offer)
    {
        //The money check skips the number of fights check since its only doing the pay
        bool counter_percentage_exeeds_deserved = CheckIfCounterOfferShouldCauseInsult(counter_offer);
        if (counter_percentage_exeeds_deserved)
        {
            // An insulting counter halves the current offer, and the result never exceeds the max.
            m_PayOfferPercentage *= 0.5f;
            m_PayOfferPercentage = Mathf.Clamp(m_PayOfferPercentage, 0f, m_MaxPayPercent);
        }
        else if (m_ContractData.PrioritiseFights)
        {
            NegotiatePayOfferPercentageUp();
            m_CounterOfferTweet = ETweetType.PlayerMoneyOverSoIncreaseMoney;
        }
        else
        {
            NegotiatePayOfferPercentageUp();
            // Counts down from the counter's own fight number, kept between 1 and m_MaxNumFights.
            int num_fights = counter_offer.NumFights - 1;
            counter_offer.NumFights = Mathf.Clamp(num_fights, 1, m_MaxNumFights);
            m_CounterOfferTweet = ETweetType.PlayerMoneyOverSoIncreaseMoneyAndDecreaseFights;
        }
        // Runs for every branch, so the counter always carries the recalculated pay.
        counter_offer.SetMoney(m_ContractData, m_PayOfferPercentage);
    }

    private void NumFightsIsOverLimitAdjust(ref LeagueContractOffer counter_offer)
    {
        if (m_ContractData.PrioritiseFights)
        {
            NegotiateNumFightsUp(ref counter_offer);
            m_CounterOfferTweet = ETweetType.PlayerFightsOverSoIncreaseFights;
        }
        else
        {
            NegotiateNumFightsUp(ref counter_offer);
            Pair<int, int> num_fights = m_ContractData.ContractLength;
            float percentage_per_fight = 1.0f / (float)(num_fights.Second - num_fights.First);
            // NegotiateNumFightsUp adds at most one fight over the stored offer, so pay drops by
            // at most one step. The reduction is zero or negative when the stored offer was
            // already at or above the max, and the clamp then caps pay at the max.
            int bumped_num_fights = counter_offer.NumFights - m_LeagueOffer.NumFights;
            float percentage_reduction = percentage_per_fight * (float)bumped_num_fights;
            m_PayOfferPercentage -= percentage_reduction; //Reduce the pay accordingly
            m_PayOfferPercentage = Mathf.Clamp(m_PayOfferPercentage, 0f, m_MaxPayPercent);
            counter_offer.SetMoney(m_ContractData, m_PayOfferPercentage);
            m_CounterOfferTweet = ETweetType.PlayerFightsOverSoIncreaseFightsAndReduceMoney;
        }
    }

    private void DebugShowMax()
    {
    }

    //Returns true if the offer is accepted i.e. they can start sending the contract over
    public bool MakeCounterOffer(ref LeagueContractOffer counter_offer)
    {
        // Accepted unless some branch below adjusts the counter.
        bool accept_offer = true;
        // Reset on every call so an earlier reason does not leak into this answer.
        m_CounterOfferTweet = ETweetType.Accepted;
        // Counters are compared against the last stored offer, so GetInitialOffer must have run
        // first; m_LeagueOffer is null until then.
        ECounterChange main_pay_change = CompareValues(m_LeagueOffer.MainCardPay, counter_offer.MainCardPay);
        ECounterChange num_fights_change = CompareValues(m_LeagueOffer.NumFights, counter_offer.NumFights);
        if (main_pay_change != ECounterChange.None || num_fights_change != ECounterChange.None)
        {
            int max_main_pay = m_ContractData.GetMainCardPay(m_MaxPayPercent);
            if (main_pay_change == ECounterChange.Increase && num_fights_change == ECounterChange.Increase)
            {
                //If either one is over their max then act in a similar manner. I.e. reduce the other
                //First do checks to see if either one or both are max...could run into issues!
                //They increase the demands so automatically the chance for accepting goes to zero...any of the issues below will have an auto fail no chance of acceptance.
                if (main_pay_change == ECounterChange.Increase && counter_offer.MainCardPay > max_main_pay
                    && num_fights_change == ECounterChange.Increase && counter_offer.NumFights > m_MaxNumFights)
                {
                    //They are both over their limits
                    accept_offer = false;
                    // Besides answering, this may change league reputation and recompute both
                    // maxima, so m_MaxNumFights below can differ from the value checked above.
                    bool insult_player = CheckIfCounterOfferShouldCauseInsult(counter_offer);
                    if (m_ContractData.PrioritiseFights)
                    {
                        NegotiateNumFightsUp(ref counter_offer);
                        // On insult the tweet stays Insult, as set by the check.
                        if (insult_player)
                        {
                            m_PayOfferPercentage *= 0.5f;
                            m_PayOfferPercentage = Mathf.Clamp(m_PayOfferPercentage, 0f, m_MaxPayPercent);
                        }
                        else
                        {
                            Pair<int, int> num_fights = m_ContractData.ContractLength;
                            float percentage_per_fight = 1.0f / (float)(num_fights.Second - num_fights.First);
                            int bumped_num_fights = counter_offer.NumFights - m_LeagueOffer.NumFights;
                            float percentage_reduction = percentage_per_fight * (float)bumped_num_fights;
                            m_PayOfferPercentage -= percentage_reduction; //Reduce the pay accordingly
                            m_PayOfferPercentage = Mathf.Clamp(m_PayOfferPercentage, 0f, m_MaxPayPercent);

                            m_CounterOfferTweet = ETweetType.PlayerFightsOverSoIncreaseFightsAndReduceMoney;
                        }
                        counter_offer.SetMoney(m_ContractData, m_PayOfferPercentage);
                    }
                    else
                    {
                        NegotiatePayOfferPercentageUp();
                        counter_offer.SetMoney(m_ContractData, m_PayOfferPercentage);
                        if (insult_player)
                        {
                            // Halves the stored fight count, never below 1.
                            int num_fights = m_LeagueOffer.NumFights / 2;
                            counter_offer.NumFights = Mathf.Clamp(num_fights, 1, m_MaxNumFights);
                        }
                        else
                        {
                            int num_fights = m_LeagueOffer.NumFights - 1;
                            counter_offer.NumFights = Mathf.Clamp(num_fights, 1, m_MaxNumFights);

                            m_CounterOfferTweet = ETweetType.PlayerMoneyOverSoIncreaseMoneyAndDecreaseFights;
                        }
                    }
                }
                else if (main_pay_change == ECounterChange.Increase && counter_offer.MainCardPay > max_main_pay)
                {
                    //Just Overmoney
                    accept_offer = false;
                    MoneyIsOverLimitAdjust(ref counter_offer);
                }
                else if (num_fights_change == ECounterChange.Increase && counter_offer.NumFights > m_MaxNumFights)
                {
                    //Just over number of fights
                    accept_offer = false;
                    NumFightsIsOverLimitAdjust(ref counter_offer);
                }
                //If no max being breached and both go up then adust
                else if (m_ContractData.PrioritiseFights && m_ContractData.CounterIncreasedFightsLessMoney)
                {
                    //Likes fights and they increased them so make sure the pay gets reduced as a negotiation point
                    if (NegotiateIfCounterIncreasesNumFightsThenReducePay(ref counter_offer, main_pay_change))
                    {
                        accept_offer = false;
                    }
                }
                else if (m_ContractData.CounterIncreasedMoneyLessFights)
                {
                    //Likes money and they increased it so make sure the fights get reduced as a negotiation point
                    if (NegotiateIfCounterIncreasesPayThenReduceNumFights(ref counter_offer, num_fights_change))
                    {
                        accept_offer = false;
                    }
                }
            }
            else if (main_pay_change == ECounterChange.Increase)
            {
                //Increased the money
                if (counter_offer.MainCardPay > max_main_pay)
                {
                    //Over max
                    accept_offer = false;
                    MoneyIsOverLimitAdjust(ref counter_offer);
                }
                else if (m_ContractData.CounterIncreasedMoneyLessFights)
                {
                    if (NegotiateIfCounterIncreasesPayThenReduceNumFights(ref counter_offer, num_fights_change))
                    {
                        accept_offer = false;
                    }
                }
            }
            else if (num_fights_change == ECounterChange.Increase)
            {
                //Increased the number of fights
                if (counter_offer.NumFights > m_MaxNumFights)
                {
                    //Over max
                    accept_offer = false;
                    NumFightsIsOverLimitAdjust(ref counter_offer);
                }
                else if (m_ContractData.CounterIncreasedFightsLessMoney)
                {
                    //Negotiate the point where you increase fights then money will decrease
                    if (NegotiateIfCounterIncreasesNumFightsThenReducePay(ref counter_offer, main_pay_change))
                    {
                        accept_offer = false;
                    }
                }
            }
        }//Else they have made the same offer as before

        // Perks are checked even when pay and fights are unchanged, so a counter that differs only
        // in perks can still be rejected.
        if (NegotiatePerks(ref counter_offer))
            accept_offer = false;

        if (accept_offer)
        {
            m_CounterOfferTweet = ETweetType.Accepted;
        }
        else
        {
            // Every rejected counter uses up one counter. The final-offer flag is set only on the
            // decrement that lands exactly on zero.
            --m_MaxNumCounters;
            if (m_MaxNumCounters == 0)
            {
                counter_offer.IsFinalOffer = true;
            }
        }

        // The counter, as adjusted above, becomes the baseline that the next counter is compared
        // against.
        StoreOffer(counter_offer);

        return accept_offer;
    }

    public string GetTweetAboutCounterOffer()
    {
        string tweet_category = BalanceDatabase.Tweets.GetRandomTextTagForTweet(TweetCategories[(int)m_CounterOfferTweet]);
        string out_tweet = LocUtils.GetTranslationWithDefault("TweetsLeagues/" + tweet_category, false);
        if (m_CounterOfferTweet != ETweetType.Accepted)
        {
            out_tweet += "\n";
            // Rejections add a second line, chosen by whether any counters remain.
            out_tweet += LocUtils.GetTranslationWithDefault("TweetsLeagues/" + BalanceDatabase.Tweets.GetRandomTextTagForTweet((m_MaxNumCounters == 0) ? 837064657 : 1512172154), false);
        }
        return out_tweet;
    }
}
