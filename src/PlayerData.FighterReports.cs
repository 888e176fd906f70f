using UnityEngine;

/// <summary>
/// One title fight seen from this fighter's side: Won and Challenger are from our point of view,
/// and Month and Year are what IsFightATitleDefence matches on.
/// </summary>
[System.Serializable]
public class TitleFightResult
{
    private uint    m_OpponentID;
    private int     m_League;
    private int     m_Month;
    private int     m_Year;
    private bool    m_Won;
    private bool    m_Challenger;       // Other way they could be defender

    /// <summary>
    /// Used by Load, which then fills every field through the setters.
    /// </summary>
    public TitleFightResult() { }       // Default c'tor
    
    public TitleFightResult(uint opponent_id, int league, int month, int year, bool won, bool challenger)
    {
        m_OpponentID = opponent_id;
        m_League = league;
        m_Month = month;
        m_Year = year;
        m_Won = won;
        m_Challenger = challenger;
    }

    public uint OpponentID { get { return m_OpponentID; } set { m_OpponentID = value; } }
    public int  League { get { return m_League; } set { m_League = value; } }
    public int  Month { get { return m_Month; } set { m_Month = value; } }
    public int  Year { get { return m_Year; } set { m_Year = value; } }
    public bool Won { get { return m_Won; } set { m_Won = value; } }
    public bool Challenger { get { return m_Challenger; } set { m_Challenger = value; } }
}

/// <summary>
/// Win/loss record of one fighter: overall and league counts, the current streak, recent opponents
/// (at most MAX_FIGHTS) and every title fight.
/// </summary>
[System.Serializable]
public class FighterHistory
{
    private const int MAX_FIGHTS = 20;
    private const int MAX_ARRAY_READ_SIZE = 200;

    private int                        m_CurrentStreak;
    private int                        m_LeagueWins;
    private int                        m_LeagueLosses;
    private int                        m_LeagueLossingStreak;
    private int                        m_TotalWins;
    private int                        m_TotalLosses;
    private bool                       m_WinningStreak;
    /// <summary>
    /// Indexed by the EFightResult values set in the constructor; only wins are counted here.
    /// </summary>
    private int[]                      m_NumWinsByResultType = new int[4];
    private System.Collections.Generic.List<FightResult>      m_Fights = new System.Collections.Generic.List<FightResult>();
    private System.Collections.Generic.List<TitleFightResult> m_TitleFights = new System.Collections.Generic.List<TitleFightResult>();

    public FighterHistory()
    {
        // Manually setup our fight types until I think of a smarter way of doing this
        m_NumWinsByResultType[(int)EFightResult.Unknown] = 0;
        m_NumWinsByResultType[(int)EFightResult.Stoppage] = 0;
        m_NumWinsByResultType[(int)EFightResult.Knockout] = 0;
        m_NumWinsByResultType[(int)EFightResult.UnanimousDecision] = 0;     // This is our decision
    }

    // Streaks
    public int CurrentStreak { get { return m_CurrentStreak; } set { m_CurrentStreak = value; } }
    public int LeagueWins { get { return m_LeagueWins; } set { m_LeagueWins = value; } }
    public int LeagueLosses { get { return m_LeagueLosses; } set { m_LeagueLosses = value; } }
    public int LeagueLossStreak { get { return m_LeagueLossingStreak; } }

    // Total Fight History
    public int TotalWins { get { return m_TotalWins; } set { m_TotalWins = value; } }
    public int TotalLosses { get { return m_TotalLosses; } set { m_TotalLosses = value; } }
    public bool WinningStreak { get { return m_WinningStreak; } set { m_WinningStreak = value; } }
    /// <summary>
    /// A replacement array needs at least four entries, since Save, Load and the counters index it
    /// directly.
    /// </summary>
    public int[] NumResultTypes { get { return m_NumWinsByResultType; } set { m_NumWinsByResultType = value; } }
    public System.Collections.Generic.List<FightResult> Fights { get { return m_Fights; } set { m_Fights = value; } }

    // Title records
    public System.Collections.Generic.List<TitleFightResult> TitleFights { get { return m_TitleFights; } set { m_TitleFights = value; } }

    private void UpdateCounts(bool won)
    {
        // m_WinningStreak starts false, so a first loss takes a streak of 0 to 1, the same value
        // the reset branch gives. Example: W, W, L gives a winning streak of 2, then a losing
        // streak of 1.
        if(m_WinningStreak == won)
            m_CurrentStreak++;
        else
        {
            m_WinningStreak = won;
            m_CurrentStreak = 1;
        }

        // The league losing streak runs separately from m_CurrentStreak. It is the only counter
        // here that a win resets to 0.
        if(!won)
            m_LeagueLossingStreak++;
        else
            m_LeagueLossingStreak = 0;

        if (won)
        {
            m_TotalWins++;
            m_LeagueWins++;
        }
        else
        {
            m_TotalLosses++;
            m_LeagueLosses++;
        }
    }

    public void ResetLeagueRecord()
    {
        // Only the league counters are cleared; totals, the current streak and the fight lists
        // carry over.
        m_LeagueWins = 0;
        m_LeagueLosses = 0;
        m_LeagueLossingStreak = 0;
    }

    public void RecordTitleFight(uint opponent_id, int league, int month,
                                 int year, bool won, bool challenger, EFightResult type)
    {
        // A title fight also counts toward streaks, totals and the per-opponent list, exactly like
        // RecordFight. Only wins update the result-type counts.
        UpdateCounts(won);
        UpdateFights(opponent_id, won);

        m_TitleFights.Add(new TitleFightResult(opponent_id, league, month, year, won, challenger));

        if (won)
            UpdateResultType(type);
    }

    public void RecordFight(uint opponent_id, bool won, EFightResult type)
    {
        UpdateCounts(won);
        UpdateFights(opponent_id, won);

        if (won)
            UpdateResultType(type);
    }

    private void UpdateFights(uint opponent_id, bool won)
    {
        // Find our opponent in the list.. If they are already there update and we're done
        for (int i = 0; i < m_Fights.Count; ++i)
        {
            // A repeat opponent's entry is updated and moved to the back. This keeps the list
            // ordered from least to most recently fought, with the oldest meeting always at index
            // 0.
            if (m_Fights[i].OpponentID == opponent_id)
            {
                FightResult res = m_Fights[i];
                res.Update(won);

                // Updated so remove and re-add at back
                m_Fights.RemoveAt(i);
                m_Fights.Add(res);

                return;
            }
        }
        
        m_Fights.Add(new FightResult(opponent_id, won));

        // Trim if required
        int trim_count = m_Fights.Count - MAX_FIGHTS;
        if (trim_count > 0)
            m_Fights.RemoveRange(0, trim_count);     // Removes from beginning of list    
    }

    private void UpdateResultType(EFightResult type)
    {
        // We're collapsing the two decision types into a single 'decision' win type so all do just
        // that prior to incrementing the relevant entry.
        if (type == EFightResult.SplitDecision || type == EFightResult.UnanimousDecision)
            m_NumWinsByResultType[(int)EFightResult.UnanimousDecision]++;
        else
            m_NumWinsByResultType[(int)type]++;
    }

    public int GetNumWinsByType(EFightResult type)
    {
        // Convert back to our class types buckets
        if (type == EFightResult.SplitDecision || type == EFightResult.UnanimousDecision)
            return m_NumWinsByResultType[(int)EFightResult.UnanimousDecision];

        return m_NumWinsByResultType[(int)type];
    }

    /// <summary>
    /// Only the last 20 distinct opponents are kept, so an older opponent reads as a first meeting.
    /// won_last is left untouched when this returns false.
    /// </summary>
    public bool IsRematch(uint fighter_id, ref bool won_last)
    {
        // Find our opponent in the list.. If they are already there update and we're done
        for (int i = 0; i < m_Fights.Count; ++i)
        {
            if (m_Fights[i].OpponentID == fighter_id)
            {
                won_last = m_Fights[i].WonLast;

                return true;
            }
        }

        return false;
    }

    /*
        BELT HELD:  To check if we won the belt from this fighter, we should look in the title fighter results
        array for the last entry. It can only exist there if it did take place and in our title results, there
        should not be any subsequent entries for this fighter as number of wins does not matter. Subsequent 
        losses would however invalidate.
     */
    public bool WonBeltFrom(uint fighter_id)
    {
        int num_title_fights = m_TitleFights.Count;

        // Walks back from the newest title fight and stops at the first one where we were the
        // challenger, skipping any defences. The belt counts as won from fighter_id only if that
        // latest challenge was against them and was won, so a later challenge against anyone else
        // makes this false.
        while(num_title_fights-- > 0)
        {
            // Find last entry where we were the challenger but not defender and check if it's agains this fighter
            if (m_TitleFights[num_title_fights].Challenger)
                return m_TitleFights[num_title_fights].OpponentID == fighter_id && m_TitleFights[num_title_fights].Won;
        }

        return false;
    }

    /*
        TITLE DEFENCES: Most fights our fighter simply has X fights per month per stats. However for the last
        fight of the month, we want to ensure that fighters who took part in title fights at the end of the
        previous month (at the start of the start month) can only have on fight each that month. It's the
        best way I can come up with to preserve realism. As equally we want title fights to always have been
        fought by fighters who CAN fight at the end of the month. We do this by checking if that fight is
        a title defence as then it must be scheduled.
     */
    public bool IsFightATitleDefence(int month, int year)
    {
        // Returns on the first title fight in the given month and year, in recording order. The
        // result is true only if we were defending in it, and false for a challenge or when no
        // title fight matches.
        for(int i = 0; i < m_TitleFights.Count; i++)
        {
            TitleFightResult res = m_TitleFights[i];

            if (res != null)
            {
                if (res.Month == month && res.Year == year)
                    return !res.Challenger;
            }
        }

        return false;
    }

    public void Save(ref System.IO.BinaryWriter bw)
    {
        // The field order and types here are the file format. Load reads the same sequence, so any
        // change must be made in both methods together.
        bw.Write(m_CurrentStreak);
        bw.Write(m_LeagueWins);
        bw.Write(m_LeagueLosses);
        bw.Write(m_LeagueLossingStreak);
        bw.Write(m_TotalWins);
        bw.Write(m_TotalLosses);
        bw.Write(m_WinningStreak);

        bw.Write(m_NumWinsByResultType[(int)EFightResult.Unknown]);
        bw.Write(m_NumWinsByResultType[(int)EFightResult.Stoppage]);
        bw.Write(m_NumWinsByResultType[(int)EFightResult.Knockout]);
        bw.Write(m_NumWinsByResultType[(int)EFightResult.UnanimousDecision]);
    
        bw.Write(m_Fights.Count);
        for (int i = 0; i < m_Fights.Count; i++)
        {
            bw.Write(m_Fights[i].OpponentID);
            bw.Write(m_Fights[i].Wins);
            bw.Write(m_Fights[i].Losses);
            bw.Write(m_Fights[i].WonLast);
        }

        bw.Write(m_TitleFights.Count);
        for (int i = 0; i < m_TitleFights.Count; i++)
        {
            bw.Write(m_TitleFights[i].OpponentID);
            bw.Write(m_TitleFights[i].League);
            bw.Write(m_TitleFights[i].Month);
            bw.Write(m_TitleFights[i].Year);
            bw.Write(m_TitleFights[i].Won);
            bw.Write(m_TitleFights[i].Challenger);
        }
    }

    public void Load(ref System.IO.BinaryReader br)
    {
        m_CurrentStreak = br.ReadInt32();
        m_LeagueWins = br.ReadInt32();
        m_LeagueLosses = br.ReadInt32();
        m_LeagueLossingStreak = br.ReadInt32();
        m_TotalWins = br.ReadInt32();
        m_TotalLosses = br.ReadInt32();
        m_WinningStreak = br.ReadBoolean();

        m_NumWinsByResultType[(int)EFightResult.Unknown] = br.ReadInt32();
        m_NumWinsByResultType[(int)EFightResult.Stoppage] = br.ReadInt32();
        m_NumWinsByResultType[(int)EFightResult.Knockout] = br.ReadInt32();
        m_NumWinsByResultType[(int)EFightResult.UnanimousDecision] = br.ReadInt32();

        int num_fights = br.ReadInt32();
        // Counts of 200 or more, or negative, are treated as a misaligned stream; 199 is accepted.
        // Recording keeps at most 20 fights, so a saved count stays well under this.
        if (num_fights >= MAX_ARRAY_READ_SIZE || num_fights < 0)
        {
            throw new System.ArgumentException("Num fights number is too large or negative, save data is misaligned!");
        }

        // Presizes the list to the count just read, so the adds below don't regrow it. Entries are
        // appended after anything the list already holds.
        m_Fights.Capacity = num_fights;
        for (int i = 0; i < num_fights; i++)
        {
            FightResult res = new FightResult();

            res.OpponentID = br.ReadUInt32();
            res.Wins = br.ReadInt32();
            res.Losses = br.ReadInt32();
            res.WonLast = br.ReadBoolean();

            m_Fights.Add(res);
        }

        int num_title_fights = br.ReadInt32();
        // Title fights are never trimmed when recorded, so this check is the only bound on how
        // many are read back.
        if (num_title_fights >= MAX_ARRAY_READ_SIZE || num_title_fights < 0)
        {
            throw new System.ArgumentException("Num title fights number is too large or negative, save data is misaligned!");
        }

        m_TitleFights.Capacity = num_title_fights;
        for (int i = 0; i < num_title_fights; i++)
        {
            TitleFightResult res = new TitleFightResult();

            res.OpponentID = br.ReadUInt32();
            res.League = br.ReadInt32();
            res.Month = br.ReadInt32();
            res.Year = br.ReadInt32();
            res.Won = br.ReadBoolean();
            res.Challenger = br.ReadBoolean();

            m_TitleFights.Add(res);
        }
    }
}

[System.Serializable]
public class FRStatChange
{
    private EFighterStats m_Stat;
    private int           m_From;
    private int           m_To;

    public FRStatChange() { } // Default c'tor
    public FRStatChange(EFighterStats stat, int from, int to) 
    { 
        m_Stat = stat;

        m_From = from;
        m_To = to;
    }

    public EFighterStats Stat { get { return m_Stat; } set { m_Stat = value; } }
    public int           From { get { return m_From; } set { m_From = value; } }
    public int           To { get { return m_To; } set { m_To = value; } }
}

[System.Serializable]
public class FROutcome
{
    private string m_Name;
    private int    m_League;
    private bool   m_Won;

    public FROutcome() { } // Default c'tor    
    public FROutcome(string opponent_name, int league, bool won) 
    {
        m_Name = opponent_name;
        m_League = league;

        m_Won = won;
    }

    public string OpponentName { get { return m_Name; } set { m_Name = value; } }
    public int League { get { return m_League; } set { m_League = value; } }
    public bool Won { get { return m_Won; } set { m_Won = value; } }
}

[System.Serializable]
public class FRBadgeEarned
{
    private int    m_BadgeID;
    private string m_CoachName;

    public FRBadgeEarned() { } // Default c'tor

    public FRBadgeEarned(string coachName, int badgeID)
    {
        m_CoachName = coachName;
        m_BadgeID = badgeID;
    }

    public string CoachName { get { return m_CoachName; } set { m_CoachName = value; } }
    public int    BadgeID { get { return m_BadgeID; } set { m_BadgeID = value; } }
}

[System.Serializable]
public class FRLeagueChange
{
    private int m_OldLeague;
    private int m_NewLeague;

    public FRLeagueChange() { } // Default c'tor

    public FRLeagueChange(int old_league, int new_league) 
    { 
        m_OldLeague = old_league;
        m_NewLeague = new_league;
    }

    public int OldLeague { get { return m_OldLeague; } set { m_OldLeague = value; } }
    public int NewLeague { get { return m_NewLeague; } set { m_NewLeague = value; } }
}

[System.Serializable]
public class FRRankChange
{
    private int m_OldRank;
    private int m_NewRank;

    public FRRankChange() { } // Default c'tor

    public FRRankChange(int old_rank, int new_rank) 
    { 
        m_OldRank = old_rank;
        m_NewRank = new_rank; 
    }

    public int OldRank { get { return m_OldRank; } set { m_OldRank = value; } }
    public int NewRank { get { return m_NewRank; } set { m_NewRank = value; } }
}

public class FRCantImproveWithCoach
{
    private string            m_CoachName;
    private EFighterStats     m_Stat;

	public FRCantImproveWithCoach() { } // Default c'tor
    public FRCantImproveWithCoach(string coachName, EFighterStats stat) 
    {
        m_CoachName = coachName;
        m_Stat = stat;
    }

    public string CoachName { get { return m_CoachName; } set { m_CoachName = value; } }
    public EFighterStats Stat { get { return m_Stat; } set { m_Stat = value; } }
}

/*
 * All the data reporting for a given fighter.
 */
[System.Serializable]
public class FighterReport
{
    // Constants available to all other classes
    private const int MAX_OUTCOMES          = 10;
    private const int MAX_STAT_CHANGES      = 2000;
    private const int MAX_BADGES_EARNED     = 100;
    private const int MAX_CANT_IMPROVE      = 100;

    // Internal attributes
    private uint                                    m_FighterID;
    private FRLeagueChange                          m_LeagueChange;
    private FRRankChange                            m_RankChange;
    private bool                                    m_ReadyToReturnFromInjury;
    private System.Collections.Generic.List<FROutcome>         m_FightOutcomes = new System.Collections.Generic.List<FROutcome>();
    private System.Collections.Generic.List<FRStatChange>      m_StatChanges = new System.Collections.Generic.List<FRStatChange>();
    private System.Collections.Generic.List<FRBadgeEarned>     m_BadgesAwarded = new System.Collections.Generic.List<FRBadgeEarned>();
    private System.Collections.Generic.List<FRCantImproveWithCoach> m_CantImprove = new System.Collections.Generic.List<FRCantImproveWithCoach>();
 
    // --------------------------------------------------------
    // Public API    
    public FighterReport() { }     // Default c'tor
    /// <summary>
    /// Reports created by FighterReports always go through this constructor, so FighterID is the
    /// lookup key from the start.
    /// </summary>
    public FighterReport(uint id) { m_FighterID = id; }

    public uint FighterID { get { return m_FighterID; } set { m_FighterID = value; } }

    // Iterable items
    public System.Collections.Generic.List<FROutcome>         Outcomes { get { return m_FightOutcomes; } }
    public System.Collections.Generic.List<FRStatChange>      StatChanges { get { return m_StatChanges; } }
    public System.Collections.Generic.List<FRBadgeEarned>     BadgesAwarded { get { return m_BadgesAwarded; } }
    public System.Collections.Generic.List<FRCantImproveWithCoach> CantImprove { get { return m_CantImprove; } }

    //Currently only hold last changes so use properties
    public FRLeagueChange LeagueChange { get { return m_LeagueChange; } set { m_LeagueChange = value; } }
    public FRRankChange   RankChange { get { return m_RankChange; } set { m_RankChange = value; } }
    public bool           ReadyToReturnFromInjury { get { return m_ReadyToReturnFromInjury; } set { m_ReadyToReturnFromInjury = value; } }
    
    // Add new reports to this fighter.
    public void AddReport(FROutcome fight_outcome)
    {
        if (fight_outcome != null)
            m_FightOutcomes.Add(fight_outcome);
    }

    public void AddReport(FRStatChange stat_change)
    {
        if (stat_change != null)
        {
            // Only add a single stat stat change the minimum from and (new value so far is) maximum to
            for (int i = 0; i < m_StatChanges.Count; ++i)
            {
                if (m_StatChanges[i].Stat == stat_change.Stat)
                {
                    // Keeps one entry per stat and widens its range to the lowest From and highest
                    // To seen. Example: 10→12 then 12→15 becomes 10→15. The stored entry is
                    // changed in place and the passed object is dropped.
                    m_StatChanges[i].From = Mathf.Min(m_StatChanges[i].From, stat_change.From);
                    m_StatChanges[i].To = Mathf.Max(m_StatChanges[i].To, stat_change.To);
                    
                    return;
                }
            }

            // If we get here we didn't find it so no component match so add at back of the list
            m_StatChanges.Add(stat_change);
        }
    }

    public void AddReport(FRBadgeEarned badge)
    {
        m_BadgesAwarded.Add(badge);
    }

    public void AddReport(FRCantImproveWithCoach cant_improve)
    {
        m_CantImprove.Add(cant_improve);
    }

    public void AddReport(FRLeagueChange league_change)
    {
        m_LeagueChange = league_change;
    }

    public void AddReport(FRRankChange rank_change)
    {
        m_RankChange = rank_change;
    }

    public bool HasChangesToReport()
    {
        // Fight outcomes are not counted, so a report holding only outcomes has nothing to report.
        return  m_ReadyToReturnFromInjury ||
                m_StatChanges.Count > 0 ||
                m_BadgesAwarded.Count > 0 ||
                m_CantImprove.Count > 0 ||
                m_RankChange != null ||
                m_LeagueChange != null;
    }

    /*
        The order items are read back in MUST match the order they are written. So if there's
        different item types in the list, save them out in the same order. 
     */
    public void Save(ref System.IO.BinaryWriter bw)
    {
        bw.Write(m_FighterID);

        bw.Write(m_FightOutcomes.Count);
        for (int i = 0; i < m_FightOutcomes.Count; i++)
        {
            // BinaryWriter writes strings length-prefixed and throws on null, so OpponentName, and
            // CoachName below, must be set before saving.
            bw.Write(m_FightOutcomes[i].OpponentName);
            bw.Write(m_FightOutcomes[i].League);
            bw.Write(m_FightOutcomes[i].Won);
        }

        bw.Write(m_StatChanges.Count);
        for (int i = 0; i < m_StatChanges.Count; i++)
        {
            bw.Write((int)m_StatChanges[i].Stat);
            bw.Write(m_StatChanges[i].From);
            bw.Write(m_StatChanges[i].To);
        }

        bw.Write(m_BadgesAwarded.Count);
        for (int i = 0; i < m_BadgesAwarded.Count; i++)
        {
            bw.Write(m_BadgesAwarded[i].CoachName);
            bw.Write(m_BadgesAwarded[i].BadgeID);
        }

        bw.Write(m_CantImprove.Count);
        for (int i = 0; i < m_CantImprove.Count; i++)
        {
            bw.Write(m_CantImprove[i].CoachName);
            bw.Write((int)m_CantImprove[i].Stat);
        }

        // The next two could be harder to read if nulls, so use -1 as default if they are
        if (m_RankChange != null)
        {
            bw.Write(m_RankChange.OldRank);
            bw.Write(m_RankChange.NewRank);
        }
        else
        {
            // -1 marks a missing change. Load rebuilds the change only if both values differ from
            // -1, so a real change with either side equal to -1 reloads as null.
            bw.Write((int)-1);      // Old
            bw.Write((int)-1);      // New
        }

        if (m_LeagueChange != null)
        {
            bw.Write(m_LeagueChange.OldLeague);
            bw.Write(m_LeagueChange.NewLeague);
        }
        else
        {
            bw.Write((int)-1);      // Old
            bw.Write((int)-1);      // New
        }

        // Written last, so Load must also read it last.
        bw.Write(m_ReadyToReturnFromInjury);
    }

    /*
        Read back in our report. This has to be done in the exact order we wrote each item or we will
        'break' the channel. So on a load failure, always assume that you cannot load the rest of the
        save as one of the entities was probably corrupt.
     */
    public void Load(ref System.IO.BinaryReader br)
    {
        m_FighterID = br.ReadUInt32();

        int num_outcomes = br.ReadInt32();
        // Limits are exclusive: 10 or more outcomes, 2000 or more stat changes, 100 or more
        // badges, or 100 or more can't-improve entries throw. Entries are appended to whatever the
        // lists already hold.
        if (num_outcomes >= MAX_OUTCOMES || num_outcomes < 0)
        {
            throw new System.ArgumentException("Num entries for outcomes is too large or negative, save data is misaligned!");
        }

        for (int i = 0; i < num_outcomes; i++)
        {
            FROutcome outcome = new FROutcome();

            outcome.OpponentName = br.ReadString();
            outcome.League = br.ReadInt32();
            outcome.Won = br.ReadBoolean();

            m_FightOutcomes.Add(outcome);
        }

        int num_changes = br.ReadInt32();
        if (num_changes >= MAX_STAT_CHANGES || num_changes < 0)
        {
            throw new System.ArgumentException("Num entries for stat changes is too large or negative, save data is misaligned!");
        }

        for (int i = 0; i < num_changes; i++)
        {
            FRStatChange change = new FRStatChange();

            change.Stat = (EFighterStats)br.ReadInt32();
            change.From = br.ReadInt32();
            change.To = br.ReadInt32();

            m_StatChanges.Add(change);
        }

        int num_badges = br.ReadInt32();
        if (num_badges >= MAX_BADGES_EARNED || num_badges < 0)
        {
            throw new System.ArgumentException("Num entries for badges earned is too large or negative, save data is misaligned!");
        }

        for (int i = 0; i < num_badges; i++)
        {
            FRBadgeEarned badge = new FRBadgeEarned();

            badge.CoachName = br.ReadString();
            badge.BadgeID = br.ReadInt32();

            m_BadgesAwarded.Add(badge);
        }

        int num_cant_improve = br.ReadInt32();
        if (num_cant_improve >= MAX_CANT_IMPROVE || num_cant_improve < 0)
        {
            throw new System.ArgumentException("Num entries for CANT IMPROVE is too large or negative, save data is misaligned!");
        }

        for (int i = 0; i < num_cant_improve; i++)
        {
            FRCantImproveWithCoach ci = new FRCantImproveWithCoach();

            ci.CoachName = br.ReadString();
            ci.Stat = (EFighterStats)br.ReadInt32();

            m_CantImprove.Add(ci);
        }

        int rank_change_old = br.ReadInt32();
        int rank_change_new = br.ReadInt32();
        // Both values must differ from -1 to count as a change; see the matching writes in Save.
        if (rank_change_old != -1 && rank_change_new != -1)
        {
            m_RankChange = new FRRankChange(rank_change_old, rank_change_new);
        }

        int league_change_old = br.ReadInt32();
        int league_change_new = br.ReadInt32();
        if (league_change_old != -1 && league_change_new != -1)
        {
            m_LeagueChange = new FRLeagueChange(league_change_old, league_change_new);
        }

        m_ReadyToReturnFromInjury = br.ReadBoolean();
    }
}

/* All the reports available for our PlayerData class. */
[System.Serializable]
public class FighterReports
{
    // Constants available to other classes
    private const int MAX_FIGHTER_REPORTS = 200;

    // Internals
    private System.Collections.Generic.List<FighterReport> m_Reports = new System.Collections.Generic.List<FighterReport>();

    public FighterReports() { }     // Default c'tor
    public System.Collections.Generic.List<FighterReport> Reports { get { return m_Reports; } set { m_Reports = value; } }

    // Add new reports.
    public void AddReport(uint id, FROutcome fight_outcome)
    {
        // Empty as we don't actually store outcome changes, but they are passed onto the
        // PlayerFighterInfo class for tracking on the use interface.
    }

    public void AddReport(uint id, FRStatChange stat_change)
    {
        if (stat_change != null)
        {
            // Find-or-create keeps at most one FighterReport per fighter id.
            // RemoveReportForFighter relies on this and stops at the first match.
            FighterReport report = m_Reports.Find((FighterReport item) => { return item.FighterID == id; });
            if (report != null)
                report.AddReport(stat_change);
            else
            {
                FighterReport new_report = new FighterReport(id);
                new_report.AddReport(stat_change);

                m_Reports.Add(new_report);
            }
        }        
    }

    public void AddReport(uint id, FRBadgeEarned badge)
    {
        if (badge != null)
        {
            FighterReport report = m_Reports.Find((FighterReport item) => { return item.FighterID == id; });
            if (report != null)
                report.AddReport(badge);
            else
            {
                FighterReport new_report = new FighterReport(id);
                new_report.AddReport(badge);

                m_Reports.Add(new_report);
            }
        }
    }

    public void AddReport(uint id, FRLeagueChange league_change)
    {
        if (league_change != null)
        {
            FighterReport report = m_Reports.Find((FighterReport item) => { return item.FighterID == id; });
            if (report != null)
                report.AddReport(league_change);
            else
            {
                FighterReport new_report = new FighterReport(id);
                new_report.AddReport(league_change);

                m_Reports.Add(new_report);
            }
        }
    }

    public void AddReport(uint id, FRRankChange rank_change)
    {
        // With a null rank_change, a new id still gets a report, and an existing report has its
        // rank change cleared.
        FighterReport report = m_Reports.Find((FighterReport item) => { return item.FighterID == id; });
        if (report != null)
            report.AddReport(rank_change);
        else
        {
            FighterReport new_report = new FighterReport(id);
            new_report.AddReport(rank_change);

            m_Reports.Add(new_report);
        }
    }

    public void AddReport(uint id, FRCantImproveWithCoach cant_improve)
    {
        FighterReport report = m_Reports.Find((FighterReport item) => { return item.FighterID == id; });
        if (report != null)
            report.AddReport(cant_improve);
        else
        {
            FighterReport new_report = new FighterReport(id);
            new_report.AddReport(cant_improve);

            m_Reports.Add(new_report);
        }
    }

    public void AddInjuryHealedReport(uint id)
    {
        // Creating the report when missing ensures HasChangesToReport turns true for this fighter.
        FighterReport report = m_Reports.Find((FighterReport item) => { return item.FighterID == id; });
        if (report != null)
            report.ReadyToReturnFromInjury = true;
        else
        {
            FighterReport new_report = new FighterReport(id);
            new_report.ReadyToReturnFromInjury = true;

            m_Reports.Add(new_report);
        }
    }

    public void RemoveReportForFighter(uint id)
    {
        for (int i = 0; i < m_Reports.Count; ++i)
        {
            if (m_Reports[i].FighterID == id)
            {
                m_Reports.RemoveAt(i);
                return;
            }
        }
    }

    public void Save(ref System.IO.BinaryWriter bw)
    {
        bw.Write(m_Reports.Count);
        for (int i = 0; i < m_Reports.Count; i++)
            m_Reports[i].Save(ref bw);
    }

    /*
        Load our reports back in, in the same order they were saved.
     */
    public void Load(ref System.IO.BinaryReader br)
    {
        // Each report reads its own sections in the order Save wrote them. A throw partway through
        // leaves the reports read so far already added to the list.
        int num_reports = br.ReadInt32();
        if (num_reports >= MAX_FIGHTER_REPORTS || num_reports < 0)
        {
            throw new System.ArgumentException("Num entries for  fighter reports is too large or negative, save data is misaligned!");
        }

        for (int i = 0; i < num_reports; i++)
        {
            FighterReport report = new FighterReport();
            report.Load(ref br);

            m_Reports.Add(report);
        }
    }
}
