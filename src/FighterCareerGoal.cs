/*
 * Picks and stores a random career goal for a fighter and produces its localized text.
 * GenerateCareerGoal fills the goal type and targets from the balance data. GetText turns those
 * targets into parameters for a tweet-style phrase, choosing and storing a phrase index the first
 * time so later calls reuse it; once the goal is achieved it uses a fixed completion term instead.
 * Save and Load keep all six fields in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
public class FighterCareerGoal
{
    public const string CAREER_GOAL_PREFIX = "TweetsCareerGoals/";
    public const string COMPLETE_POSTFIX = "Complete";

    /// <summary>
    /// Max means no goal has been set, and GetText then returns null.
    /// </summary>
    ECareerGoals		m_CareerGoal = ECareerGoals.Max;
    int					m_CareerGoalIndex;
    bool				m_Achieved;
    int					m_Target1;
    int					m_Target2;
    int					m_TextTagIndex;

	public FighterCareerGoal()
	{
	}

	public void GenerateCareerGoal()
	{
        m_CareerGoalIndex = BalanceDatabase.CareerGoals.GetRandomCareerGoal();

        CareerGoal goal = BalanceDatabase.CareerGoals.GetCareerGoal( m_CareerGoalIndex );

        if( goal != null )
        {
            // The goal's name in the balance data must match an ECareerGoals member, otherwise
            // Enum.Parse throws.
            m_CareerGoal = (ECareerGoals)(int)Enum.Parse( typeof( ECareerGoals ), goal.Name );
            m_Target1 = goal.GetRandomTarget();

            // Random.Range(0, 4) excludes 4, so the allowed losses are 0 to 3. For a league belt
            // goal, Target1 is replaced by a random league from tier 2, 3 or 4.
            if( m_CareerGoal == ECareerGoals.RetireWithNumLosses )
            {
                m_Target2 = UnityEngine.Random.Range( 0, 4 ); // max and min for possible losses
            }
            else if( m_CareerGoal == ECareerGoals.WinBeltInLeague )
            {
                m_Target1 = BalanceDatabase.FightLeagues.GetRandomLeagueInTier( UnityEngine.Random.Range( 2, 5 ) );
            }
        }
	}

	/// <summary>
	/// For the league belt goal, Target1 becomes a translated league name, and Target2 is always
	/// passed second. An achieved goal uses the goal's name plus Complete unless forceNotAchieved
	/// is set. Null is returned when no goal is set or no text tag is found.
	/// </summary>
	public string GetText( bool forceNotAchieved = false )
	{
	    if( m_CareerGoal != ECareerGoals.Max )
	    {
            List<string> parameters = new List<string>();

            if( m_CareerGoal == ECareerGoals.WinBeltInLeague )
            {
                parameters.Add( BalanceDatabase.GetLeagueNameTranslated( m_Target1 ) );
            }
            else
            {
                parameters.Add( m_Target1.ToString() );
            }

            parameters.Add( m_Target2.ToString() );

	        if( !m_Achieved || forceNotAchieved )
	        {
                // pick a phrase to use if we haven't already
                if( m_TextTagIndex == 0 )
                {
                    // The index is kept in m_TextTagIndex and saved, so the same phrase is reused
                    // across calls and loads; 0 means no phrase has been chosen yet.
                    m_TextTagIndex = BalanceDatabase.Tweets.GetRandomIndexForTweet( DataAccessHelper.CareerGoalsCategories[(int)m_CareerGoal]);
                }

                string textTag = BalanceDatabase.Tweets.GetTextTagForTweetWithIndex( DataAccessHelper.CareerGoalsCategories[(int)m_CareerGoal], m_TextTagIndex );

                if( textTag != null )
                {
                    return I2.Loc.LocUtils.GetTermTranslationWithParameters( CAREER_GOAL_PREFIX + textTag, parameters );
                }
	        }
	        else
	        {
		        string text = Enum.GetName( typeof(ECareerGoals), m_CareerGoal );
				return I2.Loc.LocUtils.GetTermTranslationWithParameters( CAREER_GOAL_PREFIX + text + COMPLETE_POSTFIX, parameters );
	        }
		}

		return null;
	}

    public ECareerGoals CareerGoal
    {
        set{ m_CareerGoal = value; }
        get{ return m_CareerGoal; }
    }

    public int CareerGoalIndex
    {
        set{ m_CareerGoalIndex = value; }
        get{ return m_CareerGoalIndex; }
    }

    public bool Achieved
    {
        set{ m_Achieved = value; }
        get{ return m_Achieved; }
    }

    public int Target1
    {
        set{ m_Target1 = value; }
        get{ return m_Target1; }
    }

    public int Target2
    {
        set{ m_Target2 = value; }
        get{ return m_Target2; }
    }

    public void Save( ref BinaryWriter bw )
    {
        bw.Write( (int)m_CareerGoal );
        bw.Write( m_CareerGoalIndex );
        bw.Write( m_Target1 );
        bw.Write( m_Target2 );
        bw.Write( m_Achieved );
        bw.Write( m_TextTagIndex );
    }

    public void Load( ref BinaryReader br )
    {
        m_CareerGoal = (ECareerGoals)br.ReadInt32();
        m_CareerGoalIndex = br.ReadInt32();
        m_Target1 = br.ReadInt32();
        m_Target2 = br.ReadInt32();
        m_Achieved = br.ReadBoolean();

        // m_TextTagIndex was added in save version 28. Older saves leave it at 0, so a phrase is
        // picked on the next GetText call.
        if( PlayerData.LoadingSaveVersion >= 28 )
        {
            m_TextTagIndex = br.ReadInt32();
        }
    }
}
