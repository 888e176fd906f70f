/*
 * Holds one fighter's identity, body measurements, record, stats, badges and fight scheduling, and
 * writes it to and reads it from a binary save. Names and portrait are stored as indices and a
 * seed; the display strings and portrait object are built lazily on first access and cached in
 * fields marked NonSerialized. Stats are generated once from the archetype, a tier and a random
 * seed fixed at construction. Save and Load must keep the same field order: a flag for the
 * optional stats, a bounded badge count, and a save-version check for the portrait version.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class Fighter
{
    private const int MAX_BADGES = 200;
	
    private uint			m_ID;
    protected bool			m_IsPlayerFighter = false;
	[NonSerialized]
	private string			m_Forename;
	[NonSerialized]
	private string			m_Surname;
	[NonSerialized]
    private string			m_Nickname;
	/// <summary>
	/// These start at -1 until assigned, and NameData turns them into strings the first time a name
	/// is read.
	/// </summary>
	private int				m_ForenameIndex = -1;
    private int				m_SurnameIndex = -1;
    private int				m_NicknameIndex = -1;
	private int				m_PortraitDataRandom = 0;
	private EGender			m_Gender;
    private int				m_Age;
    private int				m_BirthdayMonth = 0;
    private WeightClassEnums m_WeightClass;
    private int				m_Reach; // inches
    private int				m_Height; // inches
    private int				m_Archetype = 0;
    private FightRecord		m_Record;
	private FighterStats	m_Stats;
	private int				m_MonthsToNextFight;
	[NonSerialized]
	private FighterPortraitData m_PortraitData = null;
	private int				m_StatRandomSeed = 0;
    private List<int>       m_Badges = new List<int>();
	private EPortraitDataVersion	m_PortraitDataVersion = EPortraitDataVersion.VERSION_1;
	
    public Fighter() { }

    public Fighter( bool is_player_fighter )
    {
        m_IsPlayerFighter   = is_player_fighter;
        // Integer Random.Range excludes its maximum, so the seed can be any int except
        // Int32.MaxValue; the parameterless constructor leaves it at 0.
        m_StatRandomSeed    = UnityEngine.Random.Range( Int32.MinValue, Int32.MaxValue );
    }

    public void GenerateID()
    {
        if (Singleton<PlayerData>.Instance != null) // unit testing isn't a singleton for certain data calls that call this function!
            m_ID = PlayerData.GetIDForGeneratedFighter();
    }

	/// <summary>
	/// Only ever switches to Female; for any other weight class the gender is left as it was.
	/// </summary>
	public void SetGender( WeightClassEnums wc )
	{
		if (WeightClassSet.IsWomensDivision( wc ))
		{
			m_Gender = EGender.Female;
		}
	}

    /// <summary>
    /// Keeps badge IDs unique, so adding an ID that is already present does nothing.
    /// </summary>
    public void AddBadge( int badge_id )
    {
        if( !m_Badges.Contains( badge_id ) )
        {
            m_Badges.Add( badge_id );
        }
    }

    public bool HasBadge( int badge_id )
    {
        return m_Badges.Contains( badge_id );
    }

    public bool HasBadgeWithEffect( EBadgeEffect effect )
    {
        for( int i=0; i<m_Badges.Count; i++ )
        {
            if( BalanceDatabase.Badges.HasEffect( m_Badges[i], effect ) )
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Age goes up by one only when the given month equals the birthday month.
    /// </summary>
    public void GetOlder( int month )
    {
        if( month == m_BirthdayMonth )
        {
            m_Age++;
        }
    }

    /// <summary>
    /// Does nothing if stats already exist or the archetype is 0, so this call never replaces
    /// existing stats. The archetype builds the stats from the tier and the stored seed.
    /// </summary>
    public void GenerateStats( int tier )
    {
        if (m_Stats == null && m_Archetype != 0)
        {
            FighterArchetype archetype = BalanceDatabase.FighterArchetypes.GetFighterArchetype( m_Archetype );

            if (archetype != null)
            {
                archetype.GenerateStats( out m_Stats, tier, m_StatRandomSeed );
            }
        }
    }

    public float GetStat( EFighterStats stat )
    {
        return m_Stats.GetStatImpl( stat );
    }

    /// <summary>
    /// Scales the stat by 100 and rounds down; for example, 0.756 gives 75.
    /// </summary>
    public int GetStatForUI( EFighterStats stat )
    {
        return Mathf.FloorToInt( GetStat( stat ) * 100f );
    }

	/// <summary>
	/// Without stats this returns 0 and sets the name to null.
	/// </summary>
	public int GetBestStat(out string statName)
	{
		if (m_Stats != null)
		{
			int stat = m_Stats.GetBestStatImpl( out statName, m_IsPlayerFighter );
			return stat;
		}
		else
		{
			statName = null;
			return 0;
		}
	}

	/// <summary>
	/// Integer Random.Range excludes its upper bound, so a champion waits 4 or 5 months and anyone
	/// else waits 1 to 3.
	/// </summary>
	public void NPFRandomMonthsToNextFight( bool is_champ )
	{
		if (is_champ)
		{
			m_MonthsToNextFight = UnityEngine.Random.Range( 4, 6 );
		}
		else
		{
			m_MonthsToNextFight = UnityEngine.Random.Range( 1, 4 );
		}
	}

    public bool CanFight()
    {
        return m_MonthsToNextFight == 0;
    }

    /// <summary>
    /// True when the months still to wait are no more than the given months. For example, with 3
    /// months left, 2 gives false and 3 gives true.
    /// </summary>
    public bool CanFight( int months_to_fight )
    {
        return m_MonthsToNextFight - months_to_fight <= 0;
    }

    /// <summary>
    /// Stops at 0, so CanFight() stays true once that point is reached.
    /// </summary>
    public void DecrementMonthsToFight()
    {
        if (m_MonthsToNextFight > 0)
        {
            m_MonthsToNextFight--;
        }
    }

	/// <summary>
	/// Built on first request from the seed, gender and portrait version, then cached. Save does
	/// not write it, so after Load it is generated again.
	/// </summary>
	public FighterPortraitData GetPortraitData()
	{
		if (m_PortraitData == null)
		{
			m_PortraitData = PortraitGeneration.GenerateFighterPortrait( false, m_PortraitDataRandom, m_Gender, m_PortraitDataVersion );
		}

		return m_PortraitData;
	}

	/// <summary>
	/// Fills all three cached strings together, so reading any one name also refreshes the other
	/// two.
	/// </summary>
	private void GetNameData()
	{
		m_Forename = NameData.GetForename( m_ForenameIndex );
		m_Surname = NameData.GetSurname( m_SurnameIndex );
		m_Nickname = NameData.GetNickname( m_NicknameIndex );
	}
	
	public bool IsFemaleFighter()
	{
		return m_Gender == EGender.Female;
	}

	public int ForenameIndex
	{
		set{ m_ForenameIndex = value; }
		get{ return m_ForenameIndex; }
	}
    
	public int SurnameIndex
	{
		set{ m_SurnameIndex = value; }
		get{ return m_SurnameIndex; }
	}
	
	/// <summary>
	/// Clears the cached nickname only when the index actually changes, so the next Nickname read
	/// looks it up again.
	/// </summary>
	public int NicknameIndex
	{
		set
		{
			if( m_NicknameIndex != value )
			{
				m_NicknameIndex = value;
				m_Nickname = null;
			}
		}
		get{ return m_NicknameIndex; }
	}
    
	public int		Age
	{
		set{ m_Age = value; }
		get{ return m_Age; }
	}
    
	public int		BirthdayMonth
	{
		set{ m_BirthdayMonth = value; }
		get{ return m_BirthdayMonth; }
	}

    [XmlIgnore]
    public WeightClassEnums WeightClass
    {
        set{ m_WeightClass = value; }
        get{ return m_WeightClass; }
    }
	
	public int Reach
	{
		set{ m_Reach = value; }
		get{ return m_Reach; }
	}

	/// <summary>
	/// Converts inches to centimetres and rounds; for example, 72 inches gives 182.88 and so 183.
	/// </summary>
	public int ReachMetric
	{
		get{ return Mathf.RoundToInt(m_Reach * 2.54f); }
	}
	
	public int Height
	{
		set{ m_Height = value; }
		get{ return m_Height; }
	}

	public int HeightMetric
	{
		get{ return Mathf.RoundToInt(m_Height * 2.54f); }
	}
    
	public int Archetype
	{
		set{ m_Archetype = value; }
		get{ return m_Archetype; }
	}
    
    [XmlIgnore]
	public FightRecord Record
	{
		set{ m_Record = value; }
		get{ return m_Record; }
	}
    
    [XmlIgnore]
	public FighterStats Stats
	{
		set{ m_Stats = value; }
		get{ return m_Stats; }
	}

	public bool IsPlayerFighter
	{
		set { m_IsPlayerFighter = value; }
		get { return m_IsPlayerFighter; }
	}
    
	public uint ID
	{
		set{ m_ID = value; }
		get{ return m_ID; }
	}

    [XmlIgnore]
    public List<int> Badges
    {
        set{ m_Badges = value; }
        get{ return m_Badges;  }
    }

	[XmlIgnore]
    public EGender Gender
    {
        get { return m_Gender; }
    }
	
	public int MonthsToNextFight
	{
		set{ m_MonthsToNextFight = value; }
		get{ return m_MonthsToNextFight; }
	}

	public int StatRandomSeed
	{
		set{ m_StatRandomSeed = value; }
		get{ return m_StatRandomSeed; }
	}

	/// <summary>
	/// Returns 0 when no stats exist yet.
	/// </summary>
	[XmlIgnore]
	public int Level
	{
		get
		{
			if (m_Stats != null)
			{
				return m_Stats.GetLevelImpl( m_IsPlayerFighter );
			}

			return 0;
		}
	}

	/// <summary>
	/// Lets callers replace the cached portrait; GetPortraitData generates one only while this
	/// field is null.
	/// </summary>
	[XmlIgnore]
	public FighterPortraitData PortaitData
	{
		set	{ m_PortraitData = value; }
	}

	public int PortraitRandom
	{
		get	{ return m_PortraitDataRandom; }
		set { m_PortraitDataRandom = value; }
	}

	public EPortraitDataVersion PortraitDataVersion	{ get{ return m_PortraitDataVersion; } }

    [XmlIgnore]
	public string Forename
	{
		get
		{
			if( m_Forename == null )
			{
				GetNameData();
			}

			return m_Forename;
		}
	}

    [XmlIgnore]
	public string Surname
	{
		get
		{
			if( m_Surname == null )
			{
				GetNameData();
			}
			
			return m_Surname;
		}
	}

    [XmlIgnore]
	public string Nickname
	{
		get
		{
			if( m_Nickname == null )
			{
				GetNameData();
			}
			
			return m_Nickname;
		}
	}

	[XmlIgnore]
	public string NameFull
	{
		// Passes forename, nickname and surname in that order to the localized format term; each
		// getter may trigger the lazy name lookup.
		get{ return I2.Loc.LocUtils.GetTermTranslationWithUntranslatedParameters( "FighterNameFormat", new List<string>{ Forename, Nickname, Surname } ); }
	}

	[XmlIgnore]
	public string Name
	{
		get{ return I2.Loc.LocUtils.GetTermTranslationWithUntranslatedParameters( "CoachNameFormat", new List<string>{ Forename, Surname } ); }
	}
	
	[XmlIgnore]
	public string NickNameAndLast
	{
		get{ return I2.Loc.LocUtils.GetTermTranslationWithUntranslatedParameters( "FighterNameNickNameSurnameFormat", new List<string>{ Nickname, Surname } ); }
	}

    // Debug ------------------------------------------------------------------
    public void DebugLog()
    {
    }

    public void Save( ref BinaryWriter bw )
    {
        bw.Write( m_ID );

        bw.Write( m_IsPlayerFighter );

        bw.Write( m_ForenameIndex );
        bw.Write( m_SurnameIndex );
        bw.Write( m_NicknameIndex );
        bw.Write( m_PortraitDataRandom );
        bw.Write( (int)m_Gender );
        bw.Write( m_Age );
        bw.Write( m_BirthdayMonth );
        bw.Write( (int)m_WeightClass );
        bw.Write( m_Reach );
        bw.Write( m_Height );
        bw.Write( m_Archetype );
		bw.Write( m_MonthsToNextFight );
		bw.Write( m_StatRandomSeed );

        m_Record.Save( ref bw );

        if (m_Stats != null)
        {
            bw.Write( true );
            m_Stats.Save( ref bw );
        }
        else
        {
            bw.Write( false );
        }

        bw.Write( m_Badges.Count );

        for( int i=0; i<m_Badges.Count; i++ )
        {
            bw.Write( m_Badges[i] );
        }

		bw.Write( (int) m_PortraitDataVersion );
    }
    
    /// <summary>
    /// Reads in exactly Save's order. Stats are read only when the saved flag is true, and the
    /// badge list is rebuilt from scratch.
    /// </summary>
    public void Load( ref BinaryReader br )
    {
        m_ID = br.ReadUInt32();

        m_IsPlayerFighter = br.ReadBoolean();

        m_ForenameIndex = br.ReadInt32();
        m_SurnameIndex = br.ReadInt32();
        m_NicknameIndex = br.ReadInt32();
        m_PortraitDataRandom = br.ReadInt32();
        m_Gender = (EGender)br.ReadInt32();
        m_Age = br.ReadInt32();
        m_BirthdayMonth = br.ReadInt32();
        m_WeightClass = (WeightClassEnums)br.ReadInt32();
        m_Reach = br.ReadInt32();
        m_Height = br.ReadInt32();
        m_Archetype = br.ReadInt32();
        m_MonthsToNextFight = br.ReadInt32();
        m_StatRandomSeed = br.ReadInt32();

        m_Record = new FightRecord();
        m_Record.Load( ref br );

        bool has_stats = br.ReadBoolean();

        if( has_stats )
        {
            m_Stats = new FighterStats();
            m_Stats.Load( ref br );
        }

        m_Badges = new List<int>();

        int n = br.ReadInt32();

        // Up to 200 badges are accepted; a larger or negative count means the stream is
        // misaligned.
        if( n > MAX_BADGES || n < 0 )
        {
            throw new System.ArgumentException("Num entries for badges is too large or negative, save data is misaligned!");
        }

        for( int i=0; i<n; i++ )
        {
            m_Badges.Add( br.ReadInt32() );
        }

		// Saves older than version 35 have no portrait version field and are treated as VERSION_0.
		if( PlayerData.LoadingSaveVersion >= 35 )
		{
			m_PortraitDataVersion = (EPortraitDataVersion)br.ReadInt32();
		}
		else
		{
			m_PortraitDataVersion = EPortraitDataVersion.VERSION_0;
		}
    }
}
