/*
 * Tracks a fight team's combined record and the championship reigns its fighters have held.
 * FightTeamTitleRecord copies a fighter's name indices, custom nickname, portrait seed, league and
 * date won, so it no longer depends on the fighter object. Its lost year encodes the reign state:
 * 0 means still champion, -1 means lost on an unknown date, and any other value is the year lost.
 * FightTeamRecord adds, closes, removes and reinstates these reigns, usually searching from the
 * newest entry backwards, and BootstrapTeamRecord can seed it from a fighter's own history. Both
 * classes save and load their fields in a fixed order, with save-version checks for fields added
 * later.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FightTeamTitleRecord
{
	/// <summary>
	/// New records default to VERSION_1, while Load sets VERSION_0 for saves older than version 35.
	/// </summary>
	EPortraitDataVersion	m_PortraitDataVersion = EPortraitDataVersion.VERSION_1;
	uint	m_FighterID;
	int		m_Forename;
	int		m_Surname;
	int		m_Nickname;
	int		m_PortraitDataRandom;
	int		m_League;
	int		m_MonthWon;
	int		m_YearWon;
	int		m_MonthLost;
	int		m_YearLost;
    bool    m_InterimTitle;
	bool	m_IsMale = true;

    // new ones for social media posts
    WeightClassEnums    m_WeightClass = WeightClassEnums.Heavyweight;
    /// <summary>
    /// When this is non-empty, GetName uses it in place of the indexed nickname.
    /// </summary>
    string              m_NicknameString = string.Empty;

	public FightTeamTitleRecord()
	{
	}

	/// <summary>
	/// A null fighter leaves every field at its default, and IsStillChamp reads such a record as a
	/// current title because the lost year is 0.
	/// </summary>
	public FightTeamTitleRecord( PlayerFighterInfo fighter, bool interim_title )
	{
        if( fighter != null )
		{
			m_FighterID				= fighter.Fighter.ID;
			m_Forename				= fighter.Fighter.ForenameIndex;
			m_Surname				= fighter.Fighter.SurnameIndex;
			m_Nickname				= fighter.Fighter.NicknameIndex;
			m_IsMale				= fighter.Fighter.Gender == EGender.Male;
			m_League				= fighter.CurrentLeague;
			m_WeightClass			= fighter.Fighter.WeightClass;
			m_NicknameString		= fighter.CustomNickname;

			m_MonthWon				= PlayerData.Month;
			m_YearWon				= PlayerData.Year;

			m_PortraitDataRandom	= fighter.Fighter.PortraitRandom;
			m_PortraitDataVersion	= fighter.Fighter.PortraitDataVersion;

            m_InterimTitle          = interim_title;
        }
	}

    /// <summary>
    /// Builds a record for a past title fight, taking the league and date from the fight rather
    /// than the current date. m_InterimTitle is not set here, so it stays false. Until
    /// SetUnknownLoss or RecordLoss is called, the record counts as still champion.
    /// </summary>
    public FightTeamTitleRecord( PlayerFighterInfo fighter, TitleFightResult title_fight )
    {
        if( fighter != null && title_fight != null )
        {
            m_FighterID				= fighter.Fighter.ID;
            m_Forename				= fighter.Fighter.ForenameIndex;
            m_Surname				= fighter.Fighter.SurnameIndex;
            m_Nickname				= fighter.Fighter.NicknameIndex;
            m_IsMale				= fighter.Fighter.Gender == EGender.Male;
            m_WeightClass           = fighter.Fighter.WeightClass;
            m_NicknameString        = fighter.CustomNickname;

            m_League				= title_fight.League;

            m_MonthWon				= title_fight.Month;
            m_YearWon				= title_fight.Year;

            m_PortraitDataRandom	= fighter.Fighter.PortraitRandom;
            m_PortraitDataVersion	= fighter.Fighter.PortraitDataVersion;
        }
    }

	public int		League			{ get{ return m_League;     } }
	public int		MonthWon		{ get{ return m_MonthWon;   } }
	public int		YearWon			{ get{ return m_YearWon;    } }
	public int		MonthLost		{ get{ return m_MonthLost;  } }
	public int		YearLost		{ get{ return m_YearLost;   } }
	public int		PortraitDataSeed{ get{ return m_PortraitDataRandom; } }
	public EPortraitDataVersion	PortraitDataVersion	{ get{ return m_PortraitDataVersion; } }
    public WeightClassEnums WeightClass { get { return m_WeightClass; } }
    public bool InterimTitle    { get { return m_InterimTitle; } }

	public EGender Gender
	{
		get
		{
			if (m_IsMale)
				return EGender.Male;

			return EGender.Female;
		}
	}

	public bool IsFighter( uint id )
	{
		return id == m_FighterID;
	}

	/// <summary>
	/// A lost year of zero marks a reign that is still running. SetStillChamp resets only the year,
	/// so an old lost month can remain.
	/// </summary>
	public bool IsStillChamp()
	{
		return m_YearLost == 0;
	}

	public void SetStillChamp()
	{
		m_YearLost = 0;
	}

	public bool IsUnknownLoss()
	{
		return m_YearLost == -1;
	}

	public void RecordLoss()
	{
		m_MonthLost = PlayerData.Month;
		m_YearLost = PlayerData.Year;
	}

	public void RecordLoss( int month, int year )
	{
		m_MonthLost = month;
		m_YearLost = year;
	}

	public void SetUnknownLoss()
	{
		m_YearLost = -1;
	}

	public string GetName()
	{
		string fName = NameData.GetForename( m_Forename );
		string surname = NameData.GetSurname( m_Surname );
		// A custom nickname replaces the indexed one. The three parts are passed to the
		// FighterNameFormat term in forename, nickname, surname order.
		string nickName = m_NicknameString == string.Empty ? NameData.GetNickname( m_Nickname ) : m_NicknameString;

		return I2.Loc.LocUtils.GetTermTranslationWithUntranslatedParameters( "FighterNameFormat", new List<string>{ fName, nickName, surname } );
	}

	public void Save( ref BinaryWriter bw )
	{
		bw.Write( m_FighterID );

		bw.Write( m_Forename );
		bw.Write( m_Surname );
		bw.Write( m_Nickname );
		bw.Write( m_PortraitDataRandom );

		bw.Write( m_League );

		bw.Write( m_MonthWon );
		bw.Write( m_YearWon );
		bw.Write( m_MonthLost );
		bw.Write( m_YearLost );

        bw.Write( (int)m_WeightClass );
        bw.Write( m_NicknameString );

        bw.Write( m_InterimTitle );

        bw.Write( m_IsMale );

		bw.Write( (int) m_PortraitDataVersion );
	}

	/// <summary>
	/// Fields after the nickname string were added in later save versions: the interim flag from
	/// 30, gender from 32 and portrait version from 35. Skipping them for older saves keeps the
	/// stream aligned. The interim flag and gender then keep the defaults of a fresh instance,
	/// which are not interim and male.
	/// </summary>
	public void Load( ref BinaryReader br )
	{
		m_FighterID			= br.ReadUInt32();

		m_Forename			= br.ReadInt32();
		m_Surname			= br.ReadInt32();
		m_Nickname			= br.ReadInt32();
		m_PortraitDataRandom= br.ReadInt32();

		m_League			= br.ReadInt32();

		m_MonthWon			= br.ReadInt32();
		m_YearWon			= br.ReadInt32();
		m_MonthLost			= br.ReadInt32();
		m_YearLost			= br.ReadInt32();

        m_WeightClass       = (WeightClassEnums)br.ReadInt32();
        m_NicknameString    = br.ReadString();

        if( PlayerData.LoadingSaveVersion >= 30 )
        {
            m_InterimTitle = br.ReadBoolean();
        }

        if( PlayerData.LoadingSaveVersion >= 32 )
        {
            m_IsMale			= br.ReadBoolean();
        }

		if( PlayerData.LoadingSaveVersion >= 35 )
		{
			m_PortraitDataVersion = (EPortraitDataVersion)br.ReadInt32();
		}
		else
		{
			m_PortraitDataVersion = EPortraitDataVersion.VERSION_0;
		}
	}

	/// <summary>
	/// Orders by year won, then by month won; for example, month 11 of year 2 sorts before month 1
	/// of year 3. Equal dates return 0, and List.Sort can leave such entries in either order.
	/// </summary>
	public static int Compare( FightTeamTitleRecord a, FightTeamTitleRecord b )
	{
		if( a.YearWon != b.YearWon )
		{
			return a.YearWon.CompareTo( b.YearWon );
		}

		return a.MonthWon.CompareTo( b.MonthWon );
	}
}

public class FightTeamRecord
{
    /// <summary>
    /// Upper bound on the title count Load accepts; a count of 5000 or more is rejected.
    /// </summary>
    const int   MAX_TITLES = 5000;

	FightRecord						m_Record = new FightRecord();
	List<FightTeamTitleRecord>		m_Titles = new List<FightTeamTitleRecord>();
	/// <summary>
	/// Loaded from the first boolean of the saved data, which Save always writes as true.
	/// </summary>
	bool							m_HasBootstrapped;

	public FightTeamRecord()
	{
	}

	public FightRecord Record
	{
		set{ m_Record = value; }
		get{ return m_Record; }
	}

	public List<FightTeamTitleRecord> TitleRecord
	{
		get{ return m_Titles; }
	}

	public bool HasBootstrapped
	{
		set{ m_HasBootstrapped = value; }
		get{ return m_HasBootstrapped; }
	}

    public void TitleWon( PlayerFighterInfo fighter, bool interim_title = false )
	{
		if( fighter != null )
		{
            m_Titles.Add( new FightTeamTitleRecord( fighter, interim_title ) );
		}
	}

	/// <summary>
	/// Walks backwards so the newest open reign for this fighter is the one closed, dated with the
	/// current month and year. Only the first match changes, and nothing happens if the fighter
	/// holds no open reign.
	/// </summary>
	public void TitleLost( PlayerFighterInfo fighter )
	{
		if( fighter != null )
		{
			int i = m_Titles.Count;
			uint id = fighter.Fighter.ID;

			while( i>0 )
			{
				--i;
				if( m_Titles[i].IsFighter( id ) && m_Titles[i].IsStillChamp() )
				{
					m_Titles[i].RecordLoss();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Only the very last title is checked. This undoes a title just added by TitleWon, and does
	/// nothing if another record came after it or if that reign is already closed.
	/// </summary>
	public void RemoveLastTitleFor( PlayerFighterInfo fighter )
	{
		if( fighter != null && m_Titles.Count > 0 )
		{
			int i = m_Titles.Count - 1;

			if( m_Titles[i].IsFighter( fighter.Fighter.ID ) && m_Titles[i].IsStillChamp() )
			{
				m_Titles.RemoveAt( i );
			}
		}
	}

	/// <summary>
	/// An interim champion gets a new full-title record dated now. Otherwise the last record is
	/// reopened if it belongs to this fighter and was closed, including one marked as an unknown
	/// loss.
	/// </summary>
	public void ReinstateFightersTitle( PlayerFighterInfo fighter, bool was_interim_champ )
	{
		if( fighter != null )
		{
            if( was_interim_champ )
            {
                TitleWon( fighter, false );
            }
            else if( m_Titles.Count > 0 )
            {
                int i = m_Titles.Count - 1;

                if( m_Titles[i].IsFighter( fighter.Fighter.ID ) && !m_Titles[i].IsStillChamp() )
                {
                    m_Titles[i].SetStillChamp();
                }
            }
		}
	}

	public void SortTitles()
	{
		m_Titles.Sort( FightTeamTitleRecord.Compare );
	}

    /// <summary>
    /// Adds the fighter's wins, losses, draws and no contests to the team totals. Every title fight
    /// they won as challenger becomes a record marked as an unknown loss, because only the winning
    /// date is available here.
    /// </summary>
    public void BootstrapTeamRecord( PlayerFighterInfo fighter )
    {
        if( fighter != null )
        {
            m_Record.Wins += fighter.Fighter.Record.Wins;
            m_Record.Losses += fighter.Fighter.Record.Losses;
            m_Record.Draws += fighter.Fighter.Record.Draws;
            m_Record.NoContests += fighter.Fighter.Record.NoContests;

            List<TitleFightResult> fights = fighter.History.TitleFights;

            for( int i=0; i<fights.Count; i++ )
            {
                if( fights[i].Challenger && fights[i].Won )
                {
                    m_Titles.Add( new FightTeamTitleRecord( fighter, fights[i] ) );
                    m_Titles[m_Titles.Count-1].SetUnknownLoss();
                }
            }

            // if they are champ, flatten out any recorded losses
            uint fighter_id = fighter.Fighter.ID;
            int league = fighter.CurrentLeague;
            // A rank of 0 is treated as holding the belt, so the newest record for this fighter in
            // their current league is reopened. For example, wins in leagues 1 and 2 while now
            // holding rank 0 in league 2 reopen only the league 2 entry.
            int rank = PlayerData.GetRank( fighter_id, fighter.CurrentLeague, fighter.Fighter.WeightClass );

			if( rank == 0 )
			{
				int i = m_Titles.Count;

				while( i>0 )
				{
					--i;
					if( m_Titles[i].IsFighter( fighter_id ) && m_Titles[i].League == league )
					{
						m_Titles[i].SetStillChamp();
						break;
					}
				}
			}
        }
    }

	/// <summary>
	/// The layout is bootstrap marker, team record, title count, then each title, and Load must
	/// read in this same order.
	/// </summary>
	public void Save( ref BinaryWriter bw )
	{
		// bootstrap marker for new format
		bw.Write( true );

		m_Record.Save( ref bw );

		bw.Write( m_Titles.Count );

		for( int i=0; i<m_Titles.Count; i++ )
		{
			m_Titles[i].Save( ref bw );
		}
	}

	/// <summary>
	/// Loaded titles are appended to the existing list. The count check rejects negative or
	/// oversized values read from a misaligned stream.
	/// </summary>
	public void Load( ref BinaryReader br )
	{
		m_HasBootstrapped = br.ReadBoolean();

		m_Record = new FightRecord();
		m_Record.Load( ref br );

        int count = br.ReadInt32();

        if( count >= MAX_TITLES || count < 0 )
        {
            throw new System.ArgumentException("Num entries for titles is too large or negative, save data is misaligned!");
        }

        for( int i=0; i< count; i++ )
		{
			FightTeamTitleRecord title = new FightTeamTitleRecord();
			title.Load( ref br );
			m_Titles.Add( title );
		}
	}
}
