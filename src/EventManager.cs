/*
 * Keeps at most one active dilemma, a countdown to the next random one, a list of coach ids to
 * skip, and per-dilemma cooldowns. EndOfMonth counts down the cooldowns and the timer. If nothing
 * is active, it tries coach contract dilemmas, then fighter contract dilemmas. Only if still idle
 * with the timer run out does it pick a random dilemma and reset the timer. Each dilemma that
 * starts adds a cooldown keyed by dilemma and person, which is checked before reuse. Save and Load
 * handle the same fields in the same order.
 */
using System.Collections.Generic;
using System.IO;

// Decides when the gym is hit by a dilemma (random event) and which one. Saved inside PlayerDataRaw.
public class EventManager
{
	// Dilemma ids are the keys of BalanceDatabase.Dilemmas (the hash of the dilemma's name, the same as its text category)
	public const int FIGHTER_UNHAPPY_DILEMMA		= TweetCategory.D_F_UNHAPPY;
	public const int FIGHTER_CONTRACT_DILEMMA		= TweetCategory.D_F_UNHAPPY_CONTRACT;
	public const int COACH_CONTRACT_DILEMMA			= TweetCategory.D_C_COACH_CONTRACT;
	public const int FIGHTER_RETIRAL_DILEMMA		= TweetCategory.D_F_CONSIDERING_RETIRAL;
	public const int SUGGESTING_RETIRAL_DILEMMA		= TweetCategory.D_SUGGESTING_RETIRAL;

	/// <summary>
	/// Upper limits on the list counts Load accepts; a count at or above these throws instead of
	/// reading on.
	/// </summary>
	const int MAX_COACHES_TO_IGNORE	= 100;
	const int MAX_COOLDOWNS			= 1000;

	/// <summary>
	/// The dilemma currently raised: its id, the fighter or coach id it concerns, and whether that
	/// id belongs to a coach.
	/// </summary>
	public class CurrentDilemma
	{
		private int		m_DilemmaID;
		private uint	m_PersonID;
		private bool	m_CoachDilemma;

		/// <summary>
		/// Used by Load, which fills every field afterwards.
		/// </summary>
		public CurrentDilemma() {}
		public CurrentDilemma( int dilemma_id, uint person_id, bool coach_dilemma )
		{
			m_DilemmaID		= dilemma_id;
			m_PersonID		= person_id;
			m_CoachDilemma	= coach_dilemma;
		}

		public int DilemmaID { get { return m_DilemmaID; } }
		public uint PersonID { get { return m_PersonID; } }
		public bool CoachDilemma { get { return m_CoachDilemma; } }

		/// <summary>
		/// The field order here must match Load exactly.
		/// </summary>
		public void Save( ref BinaryWriter bw )
		{
			bw.Write( m_DilemmaID );
			bw.Write( m_PersonID );
			bw.Write( m_CoachDilemma );
		}

		public void Load( ref BinaryReader br )
		{
			m_DilemmaID		= br.ReadInt32();
			m_PersonID		= br.ReadUInt32();
			m_CoachDilemma	= br.ReadBoolean();
		}
	}

	// A dilemma that cannot be used again yet, for one person (or for anyone when the person is 0)
	class DilemmaCooldown
	{
		public int	m_DilemmaID;
		public uint	m_PersonID;
		public int	m_MonthsRemaining;
	}

	/// <summary>
	/// Decremented at every EndOfMonth, even while a dilemma is active, so it can drop below zero;
	/// a random pick happens once it is zero or less.
	/// </summary>
	int						m_MonthsUntilNextDilemma;
	/// <summary>
	/// Null whenever no dilemma is pending; EndOfMonth raises nothing new while this is set.
	/// </summary>
	CurrentDilemma			m_ActiveDilemma;
	List<uint>				m_CoachesToIgnore = new List<uint>();
	List<DilemmaCooldown>	m_Cooldowns = new List<DilemmaCooldown>();

	public CurrentDilemma ActiveDilemma { get { return m_ActiveDilemma; } }
	public List<uint> CoachesToIgnore { get { return m_CoachesToIgnore; } }

	/// <summary>
	/// Starts the countdown from balance data, with 3 months as the default.
	/// </summary>
	public void SetMinTimeUntilDilemma()
	{
		m_MonthsUntilNextDilemma = BalanceDatabase.GetMiscBalanceInt( MiscBalanceKeyStrings.MIN_MONTHS_BEFORE_FIRST_DILEMMA, 3 );
	}

	public void ClearDilemma()
	{
		m_ActiveDilemma = null;
	}

	/// <summary>
	/// Clears only when the active dilemma concerns this id; any cooldown it added stays in place.
	/// </summary>
	public void ClearDilemmaForThisPerson( uint person_id )
	{
		if( m_ActiveDilemma != null && m_ActiveDilemma.PersonID == person_id )
		{
			m_ActiveDilemma = null;
		}
	}

	// Called once the month has rolled over: contract problems come first, then the random dilemmas when their timer runs out
	public void EndOfMonth()
	{
		// Loops backwards so RemoveAt does not skip the next entry; a cooldown of 6 is removed at
		// the sixth EndOfMonth after it was added.
		for( int i = m_Cooldowns.Count - 1; i >= 0; --i )
		{
			if( --m_Cooldowns[i].m_MonthsRemaining <= 0 )
			{
				m_Cooldowns.RemoveAt( i );
			}
		}

		// Drops ignored ids whose coach is no longer among the player's coaches.
		m_CoachesToIgnore.RemoveAll( id => PlayerData.Coaches.Find( c => c.ID == id ) == null );

		// Keeps counting during an active dilemma, so a random dilemma can follow soon after that
		// one is cleared.
		--m_MonthsUntilNextDilemma;

		if( m_ActiveDilemma != null )
		{
			return;
		}

		// The coach check goes first, and each check returns at once if a dilemma is already
		// active, so at most one starts.
		CheckForCoachDilemmas();
		CheckForContractDilemmas();

		if( m_ActiveDilemma == null && m_MonthsUntilNextDilemma <= 0 )
		{
			// PickDilemma may start nothing, but the timer is still reset. With min 1 and max 3,
			// Range(1, 4) gives 1 to 3 months.
			PickDilemma();

			int min_months = BalanceDatabase.GetMiscBalanceInt( MiscBalanceKeyStrings.MIN_MONTHS_BETWEEN_DILEMMAS, 1 );
			int max_months = BalanceDatabase.GetMiscBalanceInt( MiscBalanceKeyStrings.MAX_MONTHS_BETWEEN_DILEMMAS, 3 );
			m_MonthsUntilNextDilemma = UnityEngine.Random.Range( min_months, max_months + 1 );
		}
	}

	public void CheckForCoachDilemmas()
	{
		// Also needed because the dilemma's MinMonthsBetweenUses is read below without a null
		// check.
		if( m_ActiveDilemma != null || BalanceDatabase.Dilemmas.GetDilemma( COACH_CONTRACT_DILEMMA ) == null )
		{
			return;
		}

		List<Coach> coaches = PlayerData.Coaches;
		for( int i = 0; i < coaches.Count; ++i )
		{
			Coach coach = coaches[i];
			// The first coach in list order who meets every condition gets the dilemma; the
			// cooldown is kept per coach id.
			if( coach != null && coach.IsComingToEndOfContract() && !coach.IsLastYearWillWorkHere && !coach.CantRehire
				&& !m_CoachesToIgnore.Contains( coach.ID ) && !IsOnCooldown( COACH_CONTRACT_DILEMMA, coach.ID ) )
			{
				m_ActiveDilemma = new CurrentDilemma( COACH_CONTRACT_DILEMMA, coach.ID, true );
				AddCooldown( COACH_CONTRACT_DILEMMA, coach.ID, BalanceDatabase.Dilemmas.GetDilemma( COACH_CONTRACT_DILEMMA ).MinMonthsBetweenUses );
				return;
			}
		}
	}

	public void CheckForContractDilemmas()
	{
		// Skips when a dilemma is active or the fighter contract dilemma is missing from balance
		// data.
		if( m_ActiveDilemma != null || BalanceDatabase.Dilemmas.GetDilemma( FIGHTER_CONTRACT_DILEMMA ) == null )
		{
			return;
		}

		List<PlayerFighterInfo> fighters = PlayerData.Fighters;
		for( int i = 0; i < fighters.Count; ++i )
		{
			PlayerFighterInfo fighter = fighters[i];
			float wanted_percentage;
			// The null check must come before fighter.Fighter.ID is read.
			if( fighter != null && !IsOnCooldown( FIGHTER_CONTRACT_DILEMMA, fighter.Fighter.ID )
				&& !fighter.IsHappyWithContractPercentage( out wanted_percentage ) )
			{
				// The cooldown length comes from misc balance (6 by default), not from the
				// dilemma's own MinMonthsBetweenUses.
				StartDilemma( FIGHTER_CONTRACT_DILEMMA, fighter.Fighter.ID,
							  BalanceDatabase.GetMiscBalanceInt( MiscBalanceKeyStrings.MIN_TIME_BETWEEN_CONTRACT_DILEMMAS_FOR_FIGHTER, 6 ) );
				return;
			}
		}
	}

	void PickDilemma()
	{
		List<PlayerFighterInfo> fighters = PlayerData.Fighters;
		// No fighters means nothing is picked.
		if( fighters.Count == 0 )
		{
			return;
		}

		// An unhappy fighter or one at the end of their career takes priority over the random events
		float min_happiness = BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.MIN_HAPPINESS_TO_TRIGGER_DILEMMA, 0.2f );
		// A fighter on this many straight losses or more can be offered the suggested-retiral
		// dilemma.
		int losing_streak = BalanceDatabase.GetMiscBalanceInt( MiscBalanceKeyStrings.LOSING_STREAK_TO_INSPIRE_RETIRAL, 3 );
		for( int i = 0; i < fighters.Count; ++i )
		{
			PlayerFighterInfo fighter = fighters[i];
			// Within each fighter the checks run in order: unhappiness, then retiral age, then
			// losing streak. The first match in list order wins.
			uint id = fighter.Fighter.ID;

			if( fighter.Happiness < min_happiness && CanStart( FIGHTER_UNHAPPY_DILEMMA, id ) )
			{
				StartDilemma( FIGHTER_UNHAPPY_DILEMMA, id, BalanceDatabase.GetMiscBalanceInt( MiscBalanceKeyStrings.MIN_TIME_BETWEEN_HAPPINESS_DILEMMAS_FOR_FIGHTER, 6 ) );
				return;
			}

			// Both retiral dilemmas share this gap, but each is still on its own cooldown because
			// the cooldowns are keyed by dilemma id.
			int retiral_gap = BalanceDatabase.GetMiscBalanceInt( MiscBalanceKeyStrings.MIN_TIME_BETWEEN_RETIRAL_DILEMMAS_FOR_FIGHTER, 6 );
			if( fighter.Fighter.Age >= fighter.RetiralAge && CanStart( FIGHTER_RETIRAL_DILEMMA, id ) )
			{
				StartDilemma( FIGHTER_RETIRAL_DILEMMA, id, retiral_gap );
				return;
			}

			// History may be null. With a threshold of 3, a fighter on three straight losses
			// qualifies.
			if( fighter.History != null && !fighter.History.WinningStreak && fighter.History.CurrentStreak >= losing_streak
				&& CanStart( SUGGESTING_RETIRAL_DILEMMA, id ) )
			{
				StartDilemma( SUGGESTING_RETIRAL_DILEMMA, id, retiral_gap );
				return;
			}
		}

		// Otherwise one of the general dilemmas, for a random fighter
		PlayerFighterInfo chosen = fighters[UnityEngine.Random.Range( 0, fighters.Count )];
		uint chosen_id = chosen.Fighter.ID;
		// Dilemmas that need a booked fight are only considered if the chosen fighter has one.
		bool has_fight = PlayerData.DoesFighterHaveFightBooked( chosen_id );

		List<int> candidates = new List<int>();
		foreach( KeyValuePair<int, Dilemma> pair in BalanceDatabase.Dilemmas.GetDilemmas() )
		{
			int id = pair.Key;
			Dilemma dilemma = pair.Value;
			// These five are handled by the checks above and are never picked at random.
			if( id == FIGHTER_UNHAPPY_DILEMMA || id == FIGHTER_CONTRACT_DILEMMA || id == COACH_CONTRACT_DILEMMA
				|| id == FIGHTER_RETIRAL_DILEMMA || id == SUGGESTING_RETIRAL_DILEMMA )
			{
				continue;
			}

			// General dilemmas are put on cooldown under person 0, so once used one is blocked for
			// every fighter until it expires.
			if( IsOnCooldown( id, 0 ) || ( dilemma.RequireFightBooked && !has_fight ) )
			{
				continue;
			}

			// Each dilemma is rolled on its own; with a ChanceOfSelection of 0.3 it passes about
			// 30% of the time, and only if the fighter's level fits.
			if( UnityEngine.Random.value <= dilemma.ChanceOfSelection && dilemma.DoesFighterOfLevelDoThis( chosen.Fighter.Level ) )
			{
				candidates.Add( id );
			}
		}

		if( candidates.Count > 0 )
		{
			// Uniform pick among the passed candidates; if none passed, no dilemma starts this
			// time.
			int picked = candidates[UnityEngine.Random.Range( 0, candidates.Count )];
			m_ActiveDilemma = new CurrentDilemma( picked, chosen_id, false );
			AddCooldown( picked, 0, BalanceDatabase.Dilemmas.GetDilemma( picked ).MinMonthsBetweenUses );
		}
	}

	bool CanStart( int dilemma_id, uint person_id )
	{
		// The dilemma must exist in balance data and not be on cooldown for this id.
		return BalanceDatabase.Dilemmas.GetDilemma( dilemma_id ) != null && !IsOnCooldown( dilemma_id, person_id );
	}

	void StartDilemma( int dilemma_id, uint person_id, int months_before_again )
	{
		m_ActiveDilemma = new CurrentDilemma( dilemma_id, person_id, false );
		AddCooldown( dilemma_id, person_id, months_before_again );
	}

	bool IsOnCooldown( int dilemma_id, uint person_id )
	{
		return m_Cooldowns.Exists( c => c.m_DilemmaID == dilemma_id && c.m_PersonID == person_id );
	}

	void AddCooldown( int dilemma_id, uint person_id, int months )
	{
		// A length of zero or less adds no cooldown, so the dilemma can be raised again at the
		// next check.
		if( months > 0 )
		{
			m_Cooldowns.Add( new DilemmaCooldown() { m_DilemmaID = dilemma_id, m_PersonID = person_id, m_MonthsRemaining = months } );
		}
	}

	public void Save( ref BinaryWriter bw )
	{
		bw.Write( m_MonthsUntilNextDilemma );

		// A presence flag comes first so that Load knows whether to read a CurrentDilemma.
		bw.Write( m_ActiveDilemma != null );
		if( m_ActiveDilemma != null )
		{
			m_ActiveDilemma.Save( ref bw );
		}

		// Each list is written with its count first, which Load reads back and checks.
		bw.Write( m_CoachesToIgnore.Count );
		for( int i = 0; i < m_CoachesToIgnore.Count; ++i )
		{
			bw.Write( m_CoachesToIgnore[i] );
		}

		bw.Write( m_Cooldowns.Count );
		for( int i = 0; i < m_Cooldowns.Count; ++i )
		{
			bw.Write( m_Cooldowns[i].m_DilemmaID );
			bw.Write( m_Cooldowns[i].m_PersonID );
			bw.Write( m_Cooldowns[i].m_MonthsRemaining );
		}
	}

	public void Load( ref BinaryReader br )
	{
		m_MonthsUntilNextDilemma = br.ReadInt32();

		// Reset first so that an earlier dilemma does not survive when the saved flag is false.
		m_ActiveDilemma = null;
		if( br.ReadBoolean() )
		{
			m_ActiveDilemma = new CurrentDilemma();
			m_ActiveDilemma.Load( ref br );
		}

		int count = br.ReadInt32();
		// Only counts from 0 to 99 are accepted; 100 throws. Entries are added to the existing
		// list without clearing it.
		if( count >= MAX_COACHES_TO_IGNORE || count < 0 )
		{
			throw new System.ArgumentException("Num entries for coaches to ignore is too large or negative, save data is misaligned!");
		}
		for( int i = 0; i < count; ++i )
		{
			m_CoachesToIgnore.Add( br.ReadUInt32() );
		}

		count = br.ReadInt32();
		// Only counts from 0 to 999 are accepted; Load stops by throwing if the count falls
		// outside that.
		if( count >= MAX_COOLDOWNS || count < 0 )
		{
			throw new System.ArgumentException("Num entries for dilemma cooldowns is too large or negative, save data is misaligned!");
		}
		for( int i = 0; i < count; ++i )
		{
			DilemmaCooldown cooldown = new DilemmaCooldown();
			cooldown.m_DilemmaID = br.ReadInt32();
			cooldown.m_PersonID = br.ReadUInt32();
			cooldown.m_MonthsRemaining = br.ReadInt32();
			m_Cooldowns.Add( cooldown );
		}
	}
}
