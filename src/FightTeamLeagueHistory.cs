/*
 * Keeps a league's fight history as a list of month buckets. New fights are added only to the last
 * bucket or to a new bucket appended after it, so buckets stay in the order fights were added.
 * ChangeFightOutcome depends on that order because it edits only the newest bucket. Removing a
 * player fighter clears their entries and then drops any month left empty. GetFightsForFighter
 * builds fresh one-fight buckets instead of returning the stored ones. Save writes the league ID,
 * the bucket count and then each bucket, and Load reads them back in that same order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class FightTeamLeagueHistory
{
    /// <summary>
    /// Load uses this as the upper bound on the number of month buckets it reads; a count of 6000
    /// or more is rejected.
    /// </summary>
    public const int	MAX_FIGHT_RESULTS_FOR_MONTH = 6000;

    private int							m_LeagueID;
    private List<FightResultsForMonth>	m_Results = new List<FightResultsForMonth>();

    public FightTeamLeagueHistory() {}
    public FightTeamLeagueHistory( int league_id )
    {
        m_LeagueID = league_id;
    }

    public int LeagueID { get { return m_LeagueID; } }

    /// <summary>
    /// Groups the fight by the current in-game month and year from PlayerData. event_number is
    /// stored only when a new bucket is created, so a later fight in the same month keeps the first
    /// fight's event number.
    /// </summary>
    public void AddFightResult( uint player_fighter, uint opponent, EFightResult result, EFightOutcome outcome, int event_number )
    {
        // add the fight to the history
        int count = m_Results.Count;
        int current_month = PlayerData.Month;
        int current_year = PlayerData.Year;

        // if there are no fights in the history, then this is the first
        if( count == 0 )
        {
            FightResultsForMonth results = new FightResultsForMonth( current_month, current_year, event_number );
            results.AddFightResult( player_fighter, opponent, result, outcome );
            m_Results.Add( results );
        }
        else
        {
            int index = count - 1;

            // Only the newest bucket is compared. For example, if the last bucket is month 3 of
            // year 2 and it is now month 4 of year 2, a new bucket is appended.
            if( m_Results[index].Month == current_month && m_Results[index].Year == current_year )
            {
                // same month as the last fight was in the last entry in the history
                m_Results[index].AddFightResult( player_fighter, opponent, result, outcome );
            }
            else
            {
                // different month so we have to create a new entry for it in the history
                FightResultsForMonth results = new FightResultsForMonth( current_month, current_year, event_number );
                results.AddFightResult( player_fighter, opponent, result, outcome );
                m_Results.Add( results );
            }
        }
    }

    /// <summary>
    /// Only the newest month bucket is searched, so an outcome from an earlier month cannot be
    /// changed here; with an empty history nothing happens.
    /// </summary>
    public void ChangeFightOutcome( uint player_fighter, uint opponent, EFightOutcome outcome )
    {
        if( m_Results.Count > 0 )
        {
            m_Results[m_Results.Count-1].ChangeOutcome( player_fighter, opponent, outcome );
        }
    }

    public void RemoveHistoryForPlayerFighter( uint fighter_id )
    {
        for( int i=0; i<m_Results.Count; i++ )
        {
            m_Results[i].RemoveHistoryForPlayerFighter( fighter_id );
        }

        // remove any results for months with no fights
        int a = 0;
        while( a < m_Results.Count )
        {
            if( m_Results[a].NumResults == 0 )
            {
                m_Results.RemoveAt( a );
            }
            else
            {
                a++;
            }
        }
    }

    /// <summary>
    /// Each returned bucket is a new object holding just the one fight found for that fighter in
    /// that month, so editing the result leaves the stored history alone. Months with no fight for
    /// the fighter are skipped.
    /// </summary>
    public List<FightResultsForMonth> GetFightsForFighter( uint fighterID )
    {
        List<FightResultsForMonth> results = new List<FightResultsForMonth>();

        for( int i=0; i<m_Results.Count; i++ )
        {
            FightResultsForMonth month = m_Results[i];

            if( month != null )
            {
                StoredFightResult fight = month.GetFightForPlayerFighter( fighterID );

                if( fight != null )
                {
                    FightResultsForMonth new_month = new FightResultsForMonth( month.Month, month.Year, month.EventNumber );
                    new_month.AddFightResult( fight );
                    results.Add( new_month );
                }
            }
        }

        return results;
    }

    public bool HasEntryForNonPlayerFighter( uint fighter_id )
    {
        for( int i=0; i<m_Results.Count; i++ )
        {
            if( m_Results[i].HasEntryForNonPlayerFighter( fighter_id ) )
            {
                return true;
            }
        }

        return false;
    }

    public void Save( ref BinaryWriter bw )
    {
        bw.Write( m_LeagueID );

        bw.Write( m_Results.Count );

        for( int i=0; i<m_Results.Count; i++ )
        {
            m_Results[i].Save( ref bw );
        }
    }
    
    /// <summary>
    /// Fields are read in exactly the order Save wrote them. The count check stops a misaligned
    /// stream before it can drive a huge or negative loop, and loaded buckets are appended to the
    /// existing list.
    /// </summary>
    public void Load( ref BinaryReader br )
    {
        m_LeagueID = br.ReadInt32();

        int fight_results_count = br.ReadInt32();

        if( fight_results_count >= MAX_FIGHT_RESULTS_FOR_MONTH || fight_results_count < 0 )
        {
            throw new System.ArgumentException("Num entries for fight results for month is too large or negative, save data is misaligned!");
        }

        for( int i=0; i<fight_results_count; i++ )
        {
            FightResultsForMonth fight_results = new FightResultsForMonth();
            fight_results.Load( ref br );
            m_Results.Add( fight_results );
        }
    }
}
