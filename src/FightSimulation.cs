/*
 * Runs a turn-based fight between a player fighter and one opponent, producing localized
 * commentary lines, health and cardio changes, per-round points and a final result. The caller
 * first calls StartRound, then repeatedly calls ContinueFight and CanContinueFight until the
 * latter reports the round or fight is over, and calls StartRound again for the next round. Each
 * step compares the two fighters' stats into a 0–9 value, draws a FightChunk for the current
 * location (standing, ground striking or ground submission) and plays it. Playing a chunk applies
 * costs, points and popularity, moves the fight between standing and ground, and may swap attacker
 * and defender. Random events can interrupt a step and resume through PlayEventOption.
 */
#region

using System.Collections.Generic;
using ArabicSupport;
using I2.Loc;
using UnityEngine;

#endregion

public class FightSimulation
{
    private const string FIGHT_PREFIX = "Fight/";
    private const string FIGHT_EVENT_PREFIX = "FightEvents/";

    /// <summary>
    /// Unity rich-text colour tags used to wrap fighter names in commentary; the player fighter
    /// (index 0) is always wrapped in BLUE_CORNER and the opponent in RED_CORNER, whichever role
    /// each has.
    /// </summary>
    private const string BLUE_CORNER = "<color=#0288D1>";
    private const string RED_CORNER = "<color=#D32F2F>";

    private const string ORANGE_CORNER = "<color=#FFA500>";

    private const string END_COLOUR = "</color>";

    /// <summary>
    /// Placeholder tokens that are searched for in translated text and replaced with coloured names
    /// or technique names.
    /// </summary>
    private const string PLAYER_FIGHTER = "{playerFighter}";
    private const string OPPONENT = "{opponent}";
    private const string STRIKING_TECHNIQUE = "{strTech}";
    private const string SUBMISSION_TECHNIQUE = "{subTech}";
    private const string ATTACKER = "{attacker}";
    private const string DEFENDER = "{defender}";
    private const string COMMENTARY_PREFIX = "Commentary/";
    private const string ROUND_PARAM = "{round}";

    // Misc balance keys
    private const int CHANCE_ON_GO_WITH_FLOW_CHANGE = -63266464;
    private const int CHANCE_USING_BETTER_GROUND_GAME = -768037566;
    private const int STAT_DIFF_TO_NOT_LOSE_CONTROL = 1573325257;
    private const int STAT_DIFF_SQUASH_MATCH = -712811155;
    private const int HEALTH_BOOST_ON_ROUND = 1186650900;
    private const int CARDIO_BOOST_ON_ROUND = -324210310;
    private const int POP_LOST_DRAW_IN_ORGANISATION = -503301667;
    private const int POP_BOOST_ON_FINISH_FIRST_ROUND = 749907141;
    private const int POP_BOOST_ON_FINISH_SECOND_ROUND = 749907142;
    private const int POP_BOOST_ON_FINISH_THIRD_ROUND = 749907143;

    /// <summary>
    /// Index 0 is always the player fighter (SimPlayerFighterData) and index 1 the opponent; much
    /// of the class indexes this list directly with 0 and 1.
    /// </summary>
    private readonly List<SimFighterData> m_Fighters = new List<SimFighterData>();

    private readonly FightSimLookupTables m_LookupTables = new FightSimLookupTables();

    /// <summary>
    /// Max marks a standing fight; any other value is the current attacker's position on the
    /// ground, and PlayChunk derives m_WhereIsFight from it.
    /// </summary>
    private EFighterGroundPosition m_AttackerGroundPos = EFighterGroundPosition.Max;

    /// <summary>
    /// Minimum stat lead that lets a fighter keep or take the attacker role outright in
    /// DoStatsDetermineAttacker, read from balance data in the constructor.
    /// </summary>
    private float m_StatDiffToNotLoseControl = 1f;
    /// <summary>
    /// Minimum stat lead that makes a final-round exchange a squash match in IsSquashMatch.
    /// </summary>
    private float m_StatDiffSquashMatch = 1f;
    private float m_GoWithFlowChangeChance;

    private int m_CurrentRound;
    private int m_ChunkCount;

    /// <summary>
    /// Max means the fight is still going; EndFight is the only place that sets a real result.
    /// </summary>
    private EFightResult m_FightResult = EFightResult.Max;

    /// <summary>
    /// Set to 5 for title fights and 3 otherwise in the constructor; m_MaxChunksInRound is the
    /// number of chunks played before CanContinueFight ends the round.
    /// </summary>
    private int m_NumberOfRounds = 3;
    private int m_MaxChunksInRound = 5;
    private int m_AttackerIndex;

    private EFightLocation m_WhereIsFight;

    private int m_WinnerIndex;

    /// <summary>
    /// Shared list that PlayChunk clears and refills for every chunk and passes by reference to
    /// SayLineCallback, so its contents stay valid only until the next chunk is played.
    /// </summary>
    private List<FightActionSequence> m_ActionSequence = new List<FightActionSequence>(5);

    /// <summary>
    /// Limits events to one per round; reset in StartRoundImpl.
    /// </summary>
    private bool m_EventInRound;

    /// <summary>
    /// The event last shown, kept so PlayEventOption can resolve the option the player picks.
    /// </summary>
    private FightEvent m_FightEvent;

    private float m_ChanceOfUsingBetterGroundGame;

    private bool m_IsTitleFight;
    private bool m_IsTutorialFight;

    // EVENTS
    public delegate void PlayFightEvent(ref string title, ref string line, ref List<string> options);

    /// <summary>
    /// Receives each commentary line with the actions behind it; the opening line of a round comes
    /// with a fresh empty list.
    /// </summary>
    public delegate void SayLine(string line, ref List<FightActionSequence> action_sequence);

    public delegate void UpdateHealthAndCardio(float player_health, float player_cardio, float opponent_health,
                                               float opponent_cardio);

    public event SayLine SayLineCallback;


    public event UpdateHealthAndCardio HealthAndCardioCallback;


    public event PlayFightEvent PlayFightEventCallback;

    private bool m_IsFemaleFight;
    /// <summary>
    /// Running points per round from the player's side: positive means the player fighter is ahead
    /// in that round, negative the opponent.
    /// </summary>
    private int[] m_Points;

    /// <summary>
    /// Fighter order matters: the player goes first so that index 0 is always the player. Balance
    /// values fall back to 1 when the database has no entry.
    /// </summary>
    public FightSimulation(PlayerFighterInfo fighter1, Fighter fighter2, bool title_fight)
    {
        m_Fighters.Add(new SimPlayerFighterData(fighter1));
        m_Fighters.Add(new SimFighterData(fighter2));

        // When both fighters share a nickname, both are fixed to the surname format, which keeps
        // GetFighterName from ever choosing the ambiguous nickname.
        if (m_Fighters[0].Nickname == m_Fighters[1].Nickname)
        {
            m_Fighters[0].NameFormat = EFightNameFormat.Last;
            m_Fighters[1].NameFormat = EFightNameFormat.Last;
        }

        m_GoWithFlowChangeChance = BalanceDatabase.GetMiscBalanceFloat(CHANCE_ON_GO_WITH_FLOW_CHANGE, 1f);

        m_ChanceOfUsingBetterGroundGame = BalanceDatabase.GetMiscBalanceFloat(CHANCE_USING_BETTER_GROUND_GAME, 1f);

        m_StatDiffToNotLoseControl = BalanceDatabase.GetMiscBalanceFloat(STAT_DIFF_TO_NOT_LOSE_CONTROL, 1f);
        m_StatDiffSquashMatch = BalanceDatabase.GetMiscBalanceFloat(STAT_DIFF_SQUASH_MATCH, 1f);

        m_NumberOfRounds = title_fight ? 5 : 3;
        m_IsTitleFight = title_fight;
        m_Points = new int[m_NumberOfRounds];
        for (int index = 0; index < m_NumberOfRounds; index++)
            m_Points[index] = 0;

        // Fights before the HireCoach_Main tutorial stage use the scripted outcomes in
        // CompareStats and the tutorial event rules in ContinueFight and PlayEventOption.
        m_IsTutorialFight = TutorialManager.Stage < TutorialStage.HireCoach_Main;

        m_IsFemaleFight = fighter1.IsFemaleFighter();

        // Must run last, after the fighters and round count are set.
        SetupFight();
    }

    public bool IsFemaleFight()
    {
        return m_IsFemaleFight;
    }

    /// <summary>
    /// Applies the player's choices for this round, then lets the opponent pick a strategy in
    /// response to the player's fighter before the first chunk is played.
    /// </summary>
    public void StartRound(EFightIntensity intensity,
                           EFightLocationPreference location_pref,
                           ref int[] techniques)
    {
        m_Fighters[0].FightIntensity = intensity;
        m_Fighters[0].FightLocationPreference = location_pref;
        m_Fighters[0].SetTechniques(ref techniques);

        m_Fighters[1].PickFightStrategy(m_Fighters[0].Fighter);

        StartRoundImpl();
    }

    /// <summary>
    /// Not free of side effects: once the chunk limit is reached, this call runs EndRound, which
    /// advances the round, restores health and cardio, and may decide the fight. Use
    /// ShouldRoundBeOver for a read-only check.
    /// </summary>
    public EFightState CanContinueFight()
    {
        if (m_FightResult != EFightResult.Max)
            return EFightState.END_FIGHT;

        if (m_ChunkCount >= m_MaxChunksInRound)
            return EndRound();

        return EFightState.NONE;
    }

    public bool ShouldRoundBeOver()
    {
        return m_FightResult != EFightResult.Max || m_ChunkCount >= m_MaxChunksInRound;
    }

    /// <summary>
    /// Plays either an event or one chunk per call, never both. In a tutorial fight the event comes
    /// in the first round once more than one chunk has been played; otherwise each call has a 10%
    /// chance. When an event is shown, the fight waits for PlayEventOption.
    /// </summary>
    public void ContinueFight()
    {
        if (m_IsTutorialFight)
        {
            if (!m_EventInRound && m_CurrentRound == 0 && m_ChunkCount > 1)
            {
                if (TryAndPlayEvent())
                {
                    m_EventInRound = true;
                    return;
                }
            }
        }
        else
        {
            if (!m_EventInRound && Random.value < 0.1f)
            {
                if (TryAndPlayEvent())
                {
                    m_EventInRound = true;
                    return;
                }
            }
        }


        NextChunk();
    }

    public EFightResult GetFightResult()
    {
        return m_FightResult;
    }

    /// <summary>
    /// Meaningful only after a result is set; before that m_WinnerIndex is still its default of 0.
    /// </summary>
    public bool DidPlayerFighterWin()
    {
        return m_Fighters[m_WinnerIndex].IsPlayerFighter;
    }

    public void UpdateIntensityForPlayerFighter(EFightIntensity intensity)
    {
        m_Fighters[0].FightIntensity = intensity;
    }

    /// <summary>
    /// Reseeding sets Unity's global Random state, so every other user of UnityEngine.Random
    /// follows this seed for the rest of the fight; the logged value identifies the sequence.
    /// </summary>
    private void SetupFight()
    {
        m_ChunkCount = 0;
        m_CurrentRound = 0;
        int tick_count = System.Environment.TickCount;

        Debug.Log("SEED " + tick_count);

        Random.seed = tick_count;
    }


    /// <summary>
    /// Called at the start of every round; the first chunk of a round is always a standing striking
    /// chunk.
    /// </summary>
    private void StartRoundImpl()
    {
        // Attacker selection starts from the attacker left over from the previous round (0 in the
        // first round), since DoStatsDetermineAttacker compares relative to the current roles.
        SelectInitialAttacker();

        m_WhereIsFight = EFightLocation.Standing;
        // Max resets the ground position to standing, matching m_WhereIsFight.
        m_AttackerGroundPos = EFighterGroundPosition.Max;


        m_EventInRound = false;

        if (SayLineCallback != null)
        {
            List<FightActionSequence> action_sequence = new List<FightActionSequence>();
            SayLineCallback(GetRoundOpening(), ref action_sequence);
        }

        // The compare value both selects the chunk and, divided by 10 in PlayChunk, sets how
        // likely the attacker is to keep control afterwards.
        int compare_chance = CompareStats(EFighterStats.StrikingOffensive);

        FightChunk chunk = BalanceDatabase.FightSystemData.GetFightChunk(m_Fighters[m_AttackerIndex].Fighter,
                                                                         m_WhereIsFight,
                                                                         m_AttackerGroundPos,
                                                                         compare_chance);

        PlayChunk(chunk, compare_chance);
    }

    /// <summary>
    /// Plays one chunk for the current attacker. Standing, it may try a takedown; on the ground, it
    /// may try to stand up, go for a submission or strike. The attacker's location preference
    /// decides the transition: GoWithFlow moves with probability m_GoWithFlowChangeChance, the
    /// matching preference always moves, and any other preference never does.
    /// </summary>
    private void NextChunk()
    {
        SimFighterData attacker_data = GetAttacker();

        // Chance to switch to ground game
        if (m_WhereIsFight == EFightLocation.Standing)
        {
            bool change_to_ground_game =
                attacker_data.FightLocationPreference == EFightLocationPreference.Ground ||
                (attacker_data.FightLocationPreference == EFightLocationPreference.GoWithFlow &&
                 Random.value < m_GoWithFlowChangeChance);

            if (change_to_ground_game)
            {
                // Location changes are contested on wrestling, and the five-argument GetFightChunk
                // overload receives the target location.
                int compare_chance = CompareStats(EFighterStats.WrestlingOffensive);

                FightChunk chunk = BalanceDatabase.FightSystemData.GetFightChunk(attacker_data.Fighter,
                                                                                 m_WhereIsFight,
                                                                                 EFightLocation.Ground,
                                                                                 m_AttackerGroundPos,
                                                                                 compare_chance);

                // A change_chance of 10 becomes 1.0 in PlayChunk, and Random.value never exceeds
                // 1, so after a transition the roles swap only when the chunk forces it or the
                // stats decide it.
                PlayChunk(chunk, 10);
            }
            else
            {
                int compare_chance = CompareStats(EFighterStats.StrikingOffensive);

                FightChunk chunk = BalanceDatabase.FightSystemData.GetFightChunk(attacker_data.Fighter,
                                                                                 m_WhereIsFight,
                                                                                 m_AttackerGroundPos,
                                                                                 compare_chance);
                PlayChunk(chunk, compare_chance);
            }
        }

            // Chance to get back up
        else
        {
            bool change_to_standing_game =
                attacker_data.FightLocationPreference == EFightLocationPreference.Standing ||
                (attacker_data.FightLocationPreference == EFightLocationPreference.GoWithFlow &&
                 Random.value < m_GoWithFlowChangeChance);

            if (change_to_standing_game)
            {
                int compare_chance = CompareStats(EFighterStats.WrestlingOffensive);

                FightChunk chunk = BalanceDatabase.FightSystemData.GetFightChunk(attacker_data.Fighter,
                                                                                 m_WhereIsFight,
                                                                                 EFightLocation.Standing,
                                                                                 m_AttackerGroundPos,
                                                                                 compare_chance);

                PlayChunk(chunk, 10);
            }
            else if (WantsToGoForSubmission())
            {
                // Submissions compare the average of grappling and wrestling offence against the
                // defender's matching defences.
                int compare_chance = CompareStats(EFighterStats.GrapplingOffensive,
                                                  EFighterStats.WrestlingOffensive);

                FightChunk chunk = BalanceDatabase.FightSystemData.GetFightChunk(attacker_data.Fighter,
                                                                                 EFightLocation.Ground_Submission,
                                                                                 m_AttackerGroundPos,
                                                                                 compare_chance);

                PlayChunk(chunk, compare_chance);
            }
            else
            {
                int compare_chance = CompareStats(EFighterStats.StrikingOffensive,
                                                  EFighterStats.WrestlingOffensive);

                FightChunk chunk = BalanceDatabase.FightSystemData.GetFightChunk(attacker_data.Fighter,
                                                                                 EFightLocation.Ground_Striking,
                                                                                 m_AttackerGroundPos,
                                                                                 compare_chance);
                PlayChunk(chunk, compare_chance);
            }
        }
    }

    /// <summary>
    /// Decides between submission and ground striking by whether the attacker's wrestling plus
    /// grappling, or wrestling plus striking, beats the defender's matching defences. Example:
    /// attacker wrestling 5, grappling 6, striking 3 against defender wrestling 4, grappling 4,
    /// striking 5 gives 11 &gt; 8 for grappling and 8 &lt; 9 for striking, so submission is chosen
    /// with probability m_ChanceOfUsingBetterGroundGame.
    /// </summary>
    private bool WantsToGoForSubmission()
    {
        SimFighterData attacker = GetAttacker();
        SimFighterData defender = GetDefender();

        if (attacker != null && defender != null)
        {
            float attacker_wrestling = attacker.GetStat(EFighterStats.WrestlingOffensive);
            float attacker_grappling = attacker.GetStat(EFighterStats.GrapplingOffensive);
            float attacker_striking = attacker.GetStat(EFighterStats.StrikingOffensive);

            float defender_wrestling = defender.GetStat(EFighterStats.WrestlingDefensive);
            float defender_grappling = defender.GetStat(EFighterStats.GrapplingDefensive);
            float defender_striking = defender.GetStat(EFighterStats.StrikingDefensive);

            bool grappling_beats_defence = (attacker_wrestling + attacker_grappling) >
                                           (defender_wrestling + defender_grappling);

            bool striking_beats_defence =
                (attacker_wrestling + attacker_striking) > (defender_wrestling + defender_striking);

            // When both or neither route beats the defence there is no better option, so it is a
            // 50/50 choice.
            if (grappling_beats_defence == striking_beats_defence)
                return Random.Range(0, 2) == 0;
            if (grappling_beats_defence)
                return Random.value < m_ChanceOfUsingBetterGroundGame;
            // Striking is the better route here, so a submission happens only with the
            // complementary probability.
            return Random.value > m_ChanceOfUsingBetterGroundGame;
        }

        return false;
    }

    /// <summary>
    /// Applies one chunk. change_chance_int is a 0–10 value; divided by 10 it becomes the
    /// probability that the attacker keeps control. The line is delivered to SayLineCallback last,
    /// after all state changes. Nothing happens, and the chunk count does not advance, if the chunk
    /// or its line is null.
    /// </summary>
    private void PlayChunk(FightChunk chunk, int change_chance_int)
    {
        if (chunk != null)
        {
            FightChunkLine chunk_line =
                BalanceDatabase.FightChunks.GetFightChunkLineForFighter(chunk, m_Fighters[m_AttackerIndex].Fighter);
            if (chunk_line != null)
            {
                // The line is built before the location and roles change, so token replacement
                // uses the attacker and position the chunk started from.
                string line = BuildLine(chunk_line, chunk.EndsFights());

                m_ActionSequence.Clear();
                chunk_line.GetActionSequence(ref m_ActionSequence);

                ++m_ChunkCount;

                SimFighterData attacker_data = GetAttacker();
                SimFighterData defender_data = GetDefender();

                if (attacker_data != null && defender_data != null)
                {
                    // A finishing chunk sets the result and skips health, cardio, points and role
                    // changes.
                    if (chunk.EndsFights())
                    {
                        attacker_data.ModifyPopularity(chunk_line.AttackerPopularity);
                        defender_data.ModifyPopularity(chunk_line.DefenderPopularity);

                        if (chunk.AttackerWins)
                        {
                            AwardPopularityBoostForFinishingFight(attacker_data);
                            EndFight(chunk.FightEnd, m_AttackerIndex);
                        }
                        else
                        {
                            AwardPopularityBoostForFinishingFight(defender_data);
                            // When the attacker loses a finishing chunk, the defender is the
                            // winner.
                            EndFight(chunk.FightEnd, m_AttackerIndex == 0 ? 1 : 0);
                        }
                    }
                    else
                    {
                        // Each action subtracts its cost from both fighters; cardio goes through
                        // ModifyCardio, while health is changed directly.
                        for (int index = 0; index < m_ActionSequence.Count; ++index)
                        {
                            attacker_data.ModifyCardio(-m_ActionSequence[index].AttackerCardio);
                            attacker_data.Health -= m_ActionSequence[index].AttackerHealth;

                            defender_data.ModifyCardio(-m_ActionSequence[index].DefenderCardio);
                            defender_data.Health -= m_ActionSequence[index].DefenderHealth;
                        }

                        ProcessPoints(chunk_line);

                        attacker_data.ModifyPopularity(chunk_line.AttackerPopularity);
                        defender_data.ModifyPopularity(chunk_line.DefenderPopularity);

                        // A chunk that ends with the attacker position Max puts the fight back on
                        // its feet; any other position keeps it on the ground.
                        m_AttackerGroundPos = chunk.AttackerEndPos;
                        m_WhereIsFight = m_AttackerGroundPos == EFighterGroundPosition.Max
                            ? EFightLocation.Standing
                            : EFightLocation.Ground;

                        // Example: compare value 7 gives 0.7, so when the stats do not decide,
                        // TryAndSwitchRoles swaps roles whenever Random.value exceeds 0.7, about
                        // 30% of the time.
                        float change_chance = change_chance_int / 10f;
                        TryAndSwitchRoles(chunk.LoseControl, change_chance);
                    }
                }

                if (SayLineCallback != null)
                    SayLineCallback(line, ref m_ActionSequence);
            }
        }
    }

    /// <summary>
    /// Points are stored from the player's side. Example: player attacking with AttackerPoints 3
    /// and DefenderPoints 1 adds 2 to the round; the same line with the opponent attacking
    /// subtracts 2.
    /// </summary>
    private void ProcessPoints(FightChunkLine chunk_line)
    {
        if (chunk_line != null)
        {
            if (m_AttackerIndex == 0)
            {
                m_Points[m_CurrentRound] += chunk_line.AttackerPoints;
                m_Points[m_CurrentRound] -= chunk_line.DefenderPoints;
            }
            else
            {
                m_Points[m_CurrentRound] -= chunk_line.AttackerPoints;
                m_Points[m_CurrentRound] += chunk_line.DefenderPoints;
            }            
        }
    }

    /// <summary>
    /// Advances the round. After the last round, the decision is made and the fight ends without
    /// resetting anything. Otherwise the chunk count is reset, both fighters recover the same
    /// balance amounts (default 1 each), and the UI is notified.
    /// </summary>
    private EFightState EndRound()
    {
        ++m_CurrentRound;

        if (m_CurrentRound >= m_NumberOfRounds)
        {
            DetermineWinnerIfTheFightWentTheDistance();
            return EFightState.END_FIGHT;
        }

        m_ChunkCount = 0;

        // Health and cardio boost between rounds
        m_Fighters[0].Health += BalanceDatabase.GetMiscBalanceFloat(HEALTH_BOOST_ON_ROUND, 1f);
        m_Fighters[0].ModifyCardio(BalanceDatabase.GetMiscBalanceFloat(CARDIO_BOOST_ON_ROUND, 1f));

        m_Fighters[1].Health += BalanceDatabase.GetMiscBalanceFloat(HEALTH_BOOST_ON_ROUND, 1f);
        m_Fighters[1].ModifyCardio(BalanceDatabase.GetMiscBalanceFloat(CARDIO_BOOST_ON_ROUND, 1f));

        CallHealthAndCardioCallback();

        return EFightState.END_ROUND;
    }

    public void CallHealthAndCardioCallback()
    {
        if (HealthAndCardioCallback != null)
        {
            HealthAndCardioCallback(m_Fighters[0].Health,
                                    m_Fighters[0].CardioForUI,
                                    m_Fighters[1].Health,
                                    m_Fighters[1].CardioForUI);
        }
    }

    /// <summary>
    /// round_number must be a valid index into m_Points (0 to m_NumberOfRounds - 1); a zero total
    /// counts as a drawn round.
    /// </summary>
    public ERoundResult GetWhoWonRound(int round_number)
    {
        int points_for_round = m_Points[round_number];
        if (points_for_round > 0)
            return ERoundResult.PlayerFighterWon;
        if (points_for_round < 0)
            return ERoundResult.OpponentWon;
        return ERoundResult.Draw;
    }

    /// <summary>
    /// Valid only after EndRound has advanced m_CurrentRound at least once; in the first round the
    /// index would be -1.
    /// </summary>
    public ERoundResult GetWhoWonLastRound()
    {
        return GetWhoWonRound(m_CurrentRound - 1);
    }

    /// <summary>
    /// m_CurrentRound is zero-based, so with 3 rounds the final round is index 2.
    /// </summary>
    private bool IsFinalRound()
    {
        return m_CurrentRound + 1 == m_NumberOfRounds;
    }

    /// <summary>
    /// Counts rounds won rather than total points. Example: three rounds scored 5, -2 and 0 give +1
    /// - 1 + 0 = 0, a tie that goes to the split-decision branch. fighter_index always ends up as
    /// the fighter not declared winner.
    /// </summary>
    private void DetermineWinnerIfTheFightWentTheDistance()
    {
        int points = 0;

        for (int index = 0; index < m_NumberOfRounds; ++index)
        {
            if (m_Points[index] > 0)
                points++;
            else if (m_Points[index] < 0)
                points--;
        }

        int fighter_index = 0;

        // A positive tally means the player won more rounds, so index 0 wins and index 1 is marked
        // in fighter_index.
        if (points > 0)
        {
            fighter_index = 1;
            EndFight(EFightResult.UnanimousDecision, 0);
        }
        else if (points < 0)
        {
            fighter_index = 0;
            EndFight(EFightResult.UnanimousDecision, 1);
        }
        else
        {
            // Draw - split decision

            if (m_Fighters[0].Fighter.HasBadgeWithEffect(EBadgeEffect.JudgesPet))
            {
                // The badge checks look only at the player's fighter: JudgesPet gives the player a
                // tie, and SecondPlaceSonnen, checked next, gives it to the opponent.
                fighter_index = 1;
                EndFight(EFightResult.SplitDecision, 0);
            }
            else if (m_Fighters[0].Fighter.HasBadgeWithEffect(EBadgeEffect.SecondPlaceSonnen))
            {
                fighter_index = 0;
                EndFight(EFightResult.SplitDecision, 1);
            }
            else
            {
                float chance_of_player_win = 0.3f;

                // The player is declared winner whenever Random.value exceeds 0.3, about 70% of
                // the time; the remaining draws fall through to the health comparison.
                if (Random.value > chance_of_player_win)
                {
                    fighter_index = 1;
                    EndFight(EFightResult.SplitDecision, 0);
                }
                else
                {
                    // The fighter with more remaining health wins; equal health falls to a coin
                    // toss.
                    float player_fighter_health = m_Fighters[0].Health;
                    float opponent_fighter_health = m_Fighters[1].Health;

                    if (player_fighter_health > opponent_fighter_health)
                    {
                        fighter_index = 1;
                        EndFight(EFightResult.SplitDecision, 0);
                    }

                    else if (opponent_fighter_health > player_fighter_health)
                    {
                        fighter_index = 0;
                        EndFight(EFightResult.SplitDecision, 1);
                    }
                        // final coin toss
                    else
                    {
                        if (Random.value > 0.5f)
                        {
                            fighter_index = 1;
                            EndFight(EFightResult.SplitDecision, 0);
                        }
                        else
                        {
                            fighter_index = 0;
                            EndFight(EFightResult.SplitDecision, 1);
                        }
                    }
                }
            }
        }

        // Applies the balance value (default -10) to the fighter marked in fighter_index, after
        // every decision, unanimous or split.
        m_Fighters[fighter_index].ModifyPopularity(BalanceDatabase.GetMiscBalanceInt(POP_LOST_DRAW_IN_ORGANISATION, -10));
    }

    /// <summary>
    /// Max is the "no result" marker, so passing it leaves the fight running and the winner
    /// unchanged.
    /// </summary>
    private void EndFight(EFightResult result, int winner_index)
    {
        if (result != EFightResult.Max)
        {
            m_FightResult = result;
            m_WinnerIndex = winner_index;
        }
    }

    /// <summary>
    /// Round indexes 0 and 1 have their own balance keys (default 5 each); every later round,
    /// including rounds 4 and 5 of a title fight, uses the third-round key.
    /// </summary>
    private void AwardPopularityBoostForFinishingFight(SimFighterData fighter_data)
    {
        if (fighter_data != null)
        {
            if (m_CurrentRound == 0)
            {
                fighter_data.ModifyPopularity(BalanceDatabase.GetMiscBalanceInt(POP_BOOST_ON_FINISH_FIRST_ROUND, 5));
            }
            else
                if (m_CurrentRound == 1)
                {
                    fighter_data.ModifyPopularity(BalanceDatabase.GetMiscBalanceInt(POP_BOOST_ON_FINISH_SECOND_ROUND, 5));
                }
                else
                {
                    fighter_data.ModifyPopularity(BalanceDatabase.GetMiscBalanceInt(POP_BOOST_ON_FINISH_THIRD_ROUND, 5));
                }
            
        }
    }


    /// <summary>
    /// Produces the 0–9 value used to pick chunks and the chance of keeping control; higher favours
    /// the attacker. Tutorial fights are scripted, the final round may force a squash, and zero
    /// health forces 0 or 9. Otherwise both stats are weighed by cardio and passed to the lookup
    /// table, which also knows whether the player is attacking.
    /// </summary>
    private int CompareStats(EFighterStats stat)
    {
        // Random.Range with integers excludes the upper bound, so these scripted draws give 1 to
        // 8, never the extreme values 0 and 9.
        if (m_IsTutorialFight)
        {
            // At the start of the fight be weaker

            if (m_CurrentRound == 0)
                return Random.Range(1, 9);

            // Pick the weaker fighter to start with
            if (m_ChunkCount < Random.Range(0, 3))
                return Random.Range(1, 9);

            // Have the player win
            if (m_AttackerIndex == 0)
                return 9;

            // But lose some a bit later
            return 0;
        }

        // This squash check always compares striking offence with striking defence, whatever stat
        // was passed in. The first chunks of the final round (fewer than a random 0–3) still get a
        // random value; after that the dominant attacker always gets 9.
        if (IsFinalRound())
        {
            if (IsSquashMatch(EFighterStats.StrikingOffensive, EFighterStats.StrikingDefensive))
            {
                if (m_ChunkCount < Random.Range(0, 4))
                    return Random.Range(1, 9);

                return 9;
            }
        }

        SimFighterData attacker_data = GetAttacker();
        SimFighterData defender_data = GetDefender();

        if (attacker_data != null && defender_data != null)
        {
            // A fighter with no health left always loses the exchange: 0 when it is the attacker,
            // 9 when it is the defender.
            if (attacker_data.Health <= 0.0f)
                return 0;

            if (defender_data.Health <= 0.0f)
                return 9;

            float attacker_stat = attacker_data.GetStatModifiedByCardio(stat);
            // The defender answers with the defensive stat that matches the attacking one.
            EFighterStats corresponding_defender_stat = FighterStats.GetCorrespondingStat(stat);
            float defender_stat = defender_data.GetStatModifiedByCardio(corresponding_defender_stat);

            return m_LookupTables.GetValueFromLookupTable(attacker_stat,
                                                          defender_stat,
                                                          m_AttackerIndex == 0);
        }

        return 0;
    }

    /// <summary>
    /// Same rules as the single-stat version, with each side's two stats averaged after cardio. The
    /// squash test uses plain sums of the unmodified stats, so its threshold applies to a two-stat
    /// total.
    /// </summary>
    private int CompareStats(EFighterStats stat1, EFighterStats stat2)
    {
        if (m_IsTutorialFight)
        {
            // At the start of the fight be weaker

            if (m_CurrentRound == 0)
                return Random.Range(1, 9);

            // Pick the weaker fighter to start with
            if (m_ChunkCount < Random.Range(0, 3))
                return Random.Range(1, 9);

            // Have the player win
            if (m_AttackerIndex == 0)
                return 9;

            // But lose some a bit later
            return 0;
        }

        EFighterStats corresponding_stat1 = FighterStats.GetCorrespondingStat(stat1);
        EFighterStats corresponding_stat2 = FighterStats.GetCorrespondingStat(stat2);

        if (IsFinalRound())
        {
            if (IsSquashMatch(stat1, stat2, corresponding_stat1, corresponding_stat2))
            {
                if (m_ChunkCount < Random.Range(0, 4))
                    return Random.Range(1, 9);

                return 9;
            }
        }

        SimFighterData attacker_data = GetAttacker();
        SimFighterData defender_data = GetDefender();

        if (attacker_data != null && defender_data != null)
        {
            if (attacker_data.Health <= 0.0f)
                return 0;

            if (defender_data.Health <= 0.0f)
                return 9;

            float attacker_stat = (attacker_data.GetStatModifiedByCardio(stat1) + attacker_data.GetStatModifiedByCardio(stat2)) / 2f;
            float defender_stat = (defender_data.GetStatModifiedByCardio(corresponding_stat1) + defender_data.GetStatModifiedByCardio(corresponding_stat2)) / 2f;

            return m_LookupTables.GetValueFromLookupTable(attacker_stat,
                                                          defender_stat,
                                                          m_AttackerIndex == 0);
        }

        return 0;
    }


    /// <summary>
    /// True when the attacker's raw offensive stat exceeds the defender's raw defensive stat by at
    /// least m_StatDiffSquashMatch; cardio is not applied.
    /// </summary>
    private bool IsSquashMatch(EFighterStats offensive_stat, EFighterStats defensive_stat)
    {
        SimFighterData attacker_data = GetAttacker();
        SimFighterData defender_data = GetDefender();

        if (attacker_data != null && defender_data != null)
        {
            float attacker_stat = attacker_data.GetStat(offensive_stat);
            float defender_stat = defender_data.GetStat(defensive_stat);

            return (attacker_stat - defender_stat) >= m_StatDiffSquashMatch;
        }

        return false;
    }

    private bool IsSquashMatch(EFighterStats offensive_stat_1,
                               EFighterStats offensive_stat_2,
                               EFighterStats defensive_stat_1,
                               EFighterStats defensive_stat_2)
    {
        SimFighterData attacker_data = GetAttacker();
        SimFighterData defender_data = GetDefender();

        if (attacker_data != null && defender_data != null)
        {
            float attacker_stat = (attacker_data.GetStat(offensive_stat_1) + attacker_data.GetStat(offensive_stat_2));
            float defender_stat = (defender_data.GetStat(defensive_stat_1) + defender_data.GetStat(defensive_stat_2));

            return (attacker_stat - defender_stat) >= m_StatDiffSquashMatch;
        }

        return false;
    }


    /// <summary>
    /// Both accessors depend on m_AttackerIndex being 0 or 1; the defender is always the other
    /// index.
    /// </summary>
    private SimFighterData GetAttacker()
    {
        return m_Fighters[m_AttackerIndex];
    }

    private SimFighterData GetDefender()
    {
        return m_Fighters[m_AttackerIndex == 0 ? 1 : 0];
    }


    /// <summary>
    /// Returns true when stats alone decide the roles. Example with threshold 1: attacker offence 5
    /// against defender defence 3.5 is a lead of 1.5, so the attacker stays. If not, and the
    /// defender's offence beats the attacker's defence by the threshold, roles swap. Returns false
    /// and leaves the roles as they are when neither side leads by enough.
    /// </summary>
    private bool DoStatsDetermineAttacker(EFighterStats offensive_stat, EFighterStats defensive_stat)
    {
        SimFighterData attacker_data = GetAttacker();
        SimFighterData defender_data = GetDefender();

        if (attacker_data != null && defender_data != null)
        {
            float attacker_stat = attacker_data.GetStat(offensive_stat);
            float defender_stat = defender_data.GetStat(defensive_stat);

            if ((attacker_stat - defender_stat) >= m_StatDiffToNotLoseControl)
                return true;

            // The reverse check uses the same stat pair with the roles swapped: the defender's
            // offence against the attacker's defence.
            float defender_offensive_stat = defender_data.GetStat(offensive_stat);
            float attacker_defence_stat = attacker_data.GetStat(defensive_stat);

            if ((defender_offensive_stat - attacker_defence_stat) >= m_StatDiffToNotLoseControl)
            {
                SwitchRoles();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Two-stat form: each side's pair is summed before the same keep-or-swap test, so the
    /// threshold applies to the summed difference.
    /// </summary>
    private bool DoStatsDetermineAttacker(EFighterStats offensive_stat_1,
                                          EFighterStats offensive_stat_2,
                                          EFighterStats defensive_stat_1,
                                          EFighterStats defensive_stat_2)
    {
        SimFighterData attacker_data = GetAttacker();
        SimFighterData defender_data = GetDefender();

        if (attacker_data != null && defender_data != null)
        {
            float attacker_stat = (attacker_data.GetStat(offensive_stat_1) + attacker_data.GetStat(offensive_stat_2));
            float defender_stat = (defender_data.GetStat(defensive_stat_1) + defender_data.GetStat(defensive_stat_2));

            if (attacker_stat - defender_stat >= m_StatDiffToNotLoseControl)
                return true;

            float defender_offensive_stat = (defender_data.GetStat(offensive_stat_1) + defender_data.GetStat(offensive_stat_2));
            float attacker_defence_stat = (attacker_data.GetStat(defensive_stat_1) + attacker_data.GetStat(defensive_stat_2));

            if (defender_offensive_stat - attacker_defence_stat >= m_StatDiffToNotLoseControl)
            {
                SwitchRoles();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Stats are checked first, using the pairing for the current location and the attacker's
    /// likely ground choice; only when they do not decide does the chunk's forced loss of control
    /// or the random roll against change_chance swap the roles.
    /// </summary>
    private void TryAndSwitchRoles(bool force, float change_chance)
    {
        if (m_WhereIsFight == EFightLocation.Standing)
        {
            // If the standing fighter has a significant edge, see if they stay standing and on the attack
            if (DoStatsDetermineAttacker(EFighterStats.StrikingOffensive, EFighterStats.StrikingDefensive))
                return;
        }
        else
        {
            // WantsToGoForSubmission rolls its own random choice here, separate from the roll
            // NextChunk made when picking the chunk.
            if (WantsToGoForSubmission())
            {
                if (DoStatsDetermineAttacker(EFighterStats.GrapplingOffensive,
                                             EFighterStats.WrestlingOffensive,
                                             EFighterStats.GrapplingDefensive,
                                             EFighterStats.WrestlingDefensive))
                    return;
            }
            else
            {
                if (DoStatsDetermineAttacker(EFighterStats.StrikingOffensive,
                                             EFighterStats.WrestlingOffensive,
                                             EFighterStats.StrikingDefensive,
                                             EFighterStats.WrestlingDefensive))
                    return;
            }
        }

        if (force || Random.value > change_chance)
            SwitchRoles();
    }

    /// <summary>
    /// Swapping roles also flips Top and Bottom, because m_AttackerGroundPos is always stored from
    /// the attacker's point of view; standing (Max) is left unchanged.
    /// </summary>
    private void SwitchRoles()
    {
        m_AttackerIndex = m_AttackerIndex == 0 ? 1 : 0;

        if (m_AttackerGroundPos == EFighterGroundPosition.Top)
        {
            m_AttackerGroundPos = EFighterGroundPosition.Bottom;
        }
        else if (m_AttackerGroundPos == EFighterGroundPosition.Bottom)
        {
            m_AttackerGroundPos = EFighterGroundPosition.Top;
        }
    }


    /// <summary>
    /// Stats decide first. If they do not, the fighter with the higher intensity (by enum order)
    /// attacks, and equal intensities are a coin flip, since Random.Range(0, 2) yields 0 or 1.
    /// </summary>
    private void SelectInitialAttacker()
    {
        if (DoStatsDetermineAttacker(EFighterStats.StrikingOffensive, EFighterStats.StrikingDefensive))
            return;

        if (m_Fighters[0].FightIntensity > m_Fighters[1].FightIntensity)
            m_AttackerIndex = 0;
        else if (m_Fighters[1].FightIntensity > m_Fighters[0].FightIntensity)
            m_AttackerIndex = 1;
        else
            m_AttackerIndex = Random.Range(0, 1 + 1);
    }

    // Get Set
    public int GetCurrentRound()
    {
        return m_CurrentRound;
    }

    public int GetNumberOfRounds()
    {
        return m_NumberOfRounds;
    }

    public int GetAttackerIndex()
    {
        return m_AttackerIndex;
    }

    public int GetDefenderIndex()
    {
        return m_AttackerIndex == 0 ? 1 : 0;
    }

    /// <summary>
    /// Picks a commentary tag for the first round, the last round or any middle round (title fights
    /// have their own first- and last-round tags), then fills in the names, the attacker's weight
    /// class and the 1-based round number.
    /// </summary>
    private string GetRoundOpening()
    {
        int tag = 0;

        if (m_CurrentRound == 0)
        {
            tag = m_IsTitleFight ? -1915667511 : 66902672;
        }
        else if (m_CurrentRound + 1 == m_NumberOfRounds)
        {
            tag = m_IsTitleFight ? 1203273231 : 66898262;
        }
        else
        {
            tag = 75532016;
        }

        string opening = LocUtils.GetTranslationWithDefault(COMMENTARY_PREFIX + BalanceDatabase.Commentary.GetRandomTextTagForFightCommentary(tag), m_IsFemaleFight);

        SimFighterData attacker = GetAttacker();
        if (attacker != null)
        {
            // Opening lines use each fighter's full name instead of GetFighterName, so they do not
            // fix a fighter's name format.
            string attacker_string = (m_AttackerIndex == 0 ? BLUE_CORNER : RED_CORNER) +
                                     attacker.NameFull + END_COLOUR;
            opening = opening.Replace(ATTACKER, attacker_string);
            opening = opening.Replace("{weightClass}", LocUtils.GetTranslationWithDefault(WeightClassNames.GetName(attacker.Fighter.WeightClass), false));
        }

        SimFighterData defender = GetDefender();
        if (defender != null)
        {
            string defender_string = (m_AttackerIndex == 1 ? BLUE_CORNER : RED_CORNER) +
                                     defender.NameFull + END_COLOUR;
            opening = opening.Replace(DEFENDER, defender_string);
        }

        opening = opening.Replace(ROUND_PARAM, (m_CurrentRound + 1).ToString());

        return opening;
    }

    /// <summary>
    /// Translates the chunk's generated key and fills in the attacker, defender and technique
    /// tokens; a null line yields null. will_end_fight lets the technique lookups pick finishing
    /// techniques.
    /// </summary>
    private string BuildLine(FightChunkLine chunk_line, bool will_end_fight)
    {
        if (chunk_line != null)
        {
            string line = LocUtils.GetTranslationWithDefault(FIGHT_PREFIX + chunk_line.GenerateLine(), m_IsFemaleFight);

            SimFighterData attacker_data = GetAttacker();
            if (attacker_data != null)
            {
                // The colour follows the fighter, not the role: the player is blue even while
                // defending.
                string attacker_string = (m_AttackerIndex == 0 ? BLUE_CORNER : RED_CORNER) +
                                         GetFighterName(attacker_data) + END_COLOUR;
                line = line.Replace(ATTACKER, attacker_string);
            }

            SimFighterData defender_data = GetDefender();
            if (defender_data != null)
            {
                string defender_string = (m_AttackerIndex == 1 ? BLUE_CORNER : RED_CORNER) +
                                         GetFighterName(defender_data) + END_COLOUR;
                line = line.Replace(DEFENDER, defender_string);
            }

            ReplaceStrikingTechnique(ref line, will_end_fight);
            ReplaceSubmissionTechnique(ref line, will_end_fight);

            return line;
        }

        return null;
    }

    /// <summary>
    /// Event text names fighters by their index rather than their role: {playerFighter} is always
    /// fighter 0 and {opponent} fighter 1. Techniques are never finishing ones here.
    /// </summary>
    private void ReplaceTokensForEventString(ref string text)
    {
        if (text != null)
        {
            string player_fighter_string = BLUE_CORNER + GetFighterName(m_Fighters[0]) + END_COLOUR;
            text = text.Replace(PLAYER_FIGHTER, player_fighter_string);

            string opponent_string = RED_CORNER + GetFighterName(m_Fighters[1]) + END_COLOUR;
            text = text.Replace(OPPONENT, opponent_string);

            ReplaceStrikingTechnique(ref text, false);
            ReplaceSubmissionTechnique(ref text, false);
        }
    }

    /// <summary>
    /// A Random name format is resolved on first use and stored back, so every later line uses the
    /// same surname or nickname for that fighter.
    /// </summary>
    private string GetFighterName(SimFighterData sfd)
    {
        if (sfd != null)
        {
            if (sfd.NameFormat == EFightNameFormat.Random)
            {
                if (Random.Range(0, 2) == 1)
                {
                    sfd.NameFormat = EFightNameFormat.Last;
                    return sfd.Surname;
                }
                sfd.NameFormat = EFightNameFormat.Nickname;
                return sfd.Nickname;
            }

            if (sfd.NameFormat == EFightNameFormat.Nickname)
            {
                return sfd.Nickname;
            }
            return sfd.Surname;
        }
        return null;
    }

    /// <summary>
    /// Only does any work when the token is present. Standing, a player attacker uses their chosen
    /// technique on every finishing line and on about half of other lines, and falls back to a
    /// random technique when none is returned. On the ground, a random ground-striking technique is
    /// always used and is never a finishing one.
    /// </summary>
    private void ReplaceStrikingTechnique(ref string text, bool will_end_fight)
    {
        if (text.Contains(STRIKING_TECHNIQUE))
        {
            Fighter attacker = m_Fighters[m_AttackerIndex].Fighter;
            if (attacker != null)
            {
                if (m_WhereIsFight == EFightLocation.Standing)
                {
                    if (m_AttackerIndex == 0 && (will_end_fight || Random.value > 0.5f))
                    {
                        // Get the technique they decided at the starts of the round (for the player)
                        Technique technique = m_Fighters[m_AttackerIndex].GetTechnique(ETechniqueType.Striking,
                                                                                       will_end_fight);

                        if (technique != null)
                        {
                            text = text.Replace(STRIKING_TECHNIQUE, LocUtils.GetTranslationWithDefault(technique.Name, false));
                            return;
                        }
                    }

                    text = text.Replace(STRIKING_TECHNIQUE,
                                        LocUtils.GetTranslationWithDefault(BalanceDatabase.Techniques.GetRandomTechniqueForFighter(attacker,
                                                                                                ETechniqueType.
                                                                                                    Striking,
                                                                                                will_end_fight), false));
                }
                else
                {
                    text = text.Replace(STRIKING_TECHNIQUE,
                                        LocUtils.GetTranslationWithDefault(BalanceDatabase.Techniques.GetRandomTechniqueForFighter(attacker,
                                                                                                ETechniqueType.
                                                                                                    StrikingGround,
                                                                                                false), false));
                }
            }
        }
    }


    /// <summary>
    /// Only fills the token while the fight is on the ground. The player's chosen technique is used
    /// on finishing lines and about half of other lines, and is always requested as non-finishing;
    /// otherwise a random submission is used.
    /// </summary>
    private void ReplaceSubmissionTechnique(ref string text, bool will_end_fight)
    {
        if (m_WhereIsFight == EFightLocation.Ground && text.Contains(SUBMISSION_TECHNIQUE))
        {
            Fighter attacker = m_Fighters[m_AttackerIndex].Fighter;
            if (attacker != null)
            {
                if (m_AttackerIndex == 0 && (will_end_fight || Random.value > 0.5f))
                {
                    // Get the technique they decided at the starts of the round (for the player)
                    Technique technique = m_Fighters[m_AttackerIndex].GetTechnique(ETechniqueType.Submission, false);

                    if (technique != null)
                    {
                        text = text.Replace(SUBMISSION_TECHNIQUE, LocUtils.GetTranslationWithDefault(technique.Name, false));
                        return;
                    }
                }

                text = text.Replace(SUBMISSION_TECHNIQUE,
                                    LocUtils.GetTranslationWithDefault(BalanceDatabase.Techniques.GetRandomTechniqueForFighter(attacker,
                                                                                            ETechniqueType.
                                                                                                Submission,
                                                                                            false), false));
            }
        }
    }

    public int GetPlayerFightPopularity()
    {
        return m_Fighters[0].Popularity;
    }

    /// <summary>
    /// Delegates to the fighter at fighter_index (0 player, 1 opponent), which must be a valid
    /// index.
    /// </summary>
    public float CalculateCardioForUI(int fighter_index, float current_cardio, float delta)
    {
        return m_Fighters[fighter_index].ModifyCardioForUI(current_cardio, delta);
    }

    public float GetCardioForUI(int fighter_index)
    {
        return m_Fighters[fighter_index].CardioForUI;
    }

    /// <summary>
    /// Looks up an event for the current location, choosing between submission and ground striking
    /// when on the ground, and shows it only if a listener is attached. Returns false when no event
    /// is found or no listener exists, so the caller plays a normal chunk instead.
    /// </summary>
    private bool TryAndPlayEvent()
    {
        // Ground positions are stored from the attacker's view; when the opponent is attacking,
        // Top and Bottom are flipped so the event lookup always sees the player's position.
        EFighterGroundPosition ground_locaation = m_AttackerGroundPos;
        if (m_AttackerGroundPos != EFighterGroundPosition.Max && m_AttackerIndex != 0)
        {
            ground_locaation = m_AttackerGroundPos == EFighterGroundPosition.Bottom
                ? EFighterGroundPosition.Top
                : EFighterGroundPosition.Bottom;
        }

        FightEvent new_event = null;

        if (m_WhereIsFight == EFightLocation.Standing)
        {
            new_event = BalanceDatabase.FightEvents.GetFightEvent(m_WhereIsFight, ground_locaation);
        }
        else
        {
            new_event = BalanceDatabase.FightEvents.GetFightEvent(
                WantsToGoForSubmission() ? EFightLocation.Ground_Submission : EFightLocation.Ground_Striking,
                ground_locaation);
        }

        if (new_event != null && PlayFightEventCallback != null)
        {
            m_FightEvent = new_event;

            string title = LocUtils.GetTranslationWithDefault(FIGHT_EVENT_PREFIX + m_FightEvent.Name, false);

            string line = LocUtils.GetTranslationWithDefault(FIGHT_EVENT_PREFIX + m_FightEvent.Line, m_IsFemaleFight);
            ReplaceTokensForEventString(ref line);

            List<string> option_lines = new List<string>();
            for (int index = 0; index < m_FightEvent.Options.Count; ++index)
                option_lines.Add(LocUtils.GetTranslationWithDefault(FIGHT_EVENT_PREFIX + m_FightEvent.Options[index].Line, m_IsFemaleFight));

            // Title, line and options are passed by reference, so the listener can change them;
            // m_FightEvent is already set for PlayEventOption.
            PlayFightEventCallback(ref title, ref line, ref option_lines);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Resolves the option the player chose for the last event. Out-of-range options and calls with
    /// no event do nothing. The player is made attacker first, so the outcome chunk plays from the
    /// player's side.
    /// </summary>
    public void PlayEventOption(int option)
    {
        if (m_FightEvent != null && option < m_FightEvent.Options.Count)
        {
            // SwitchRoles also flips the ground position, which keeps it consistent with the new
            // attacker.
            if (m_AttackerIndex != 0)
                SwitchRoles();

            int event_id = m_FightEvent.Options[option].EventOutcomePool;
            FightChunk chunk =
                BalanceDatabase.FightChunks.GetFightChunk(
                    BalanceDatabase.FightEvents.GetFightChunkIDFromEventOutcomePool(event_id));

            if (m_IsTutorialFight)
            {
                // In tutorial fights the outcome is redrawn until it is null, does not end the
                // fight, or ends it with the attacker (the player) winning.
                while (chunk != null && chunk.EndsFights() && !chunk.AttackerWins)
                {
                    chunk =
                        BalanceDatabase.FightChunks.GetFightChunk(
                            BalanceDatabase.FightEvents.GetFightChunkIDFromEventOutcomePool(event_id));
                }
            }

            // A change_chance of 10 means that after an event outcome the roles swap only if the
            // chunk forces it or the stats decide.
            if (chunk != null)
                PlayChunk(chunk, 10);
        }
    }
}
