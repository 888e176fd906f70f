using UnityEngine;

// One fighter's state during a FightSimulation: health and cardio (0..1), the fight plan (intensity,
// location preference, chosen techniques), the crowd popularity earned in this fight and how the
// commentary names them. Cardio drains faster at high intensity and for unfit fighters, and a tired
// fighter's stats count for less.
public class SimFighterData
{
	private const float MIN_CARDIO_STAT_EFFECT = 0.5f;
	private const float FITNESS_DRAIN_MAX = 1.5f;
	private const float FITNESS_DRAIN_MIN = 0.5f;

	protected Fighter				m_Fighter;
	private float					m_Health = 1.0f;
	private float					m_Cardio = 1.0f;
	private int						m_Popularity;
	private int[]					m_Techniques;
	private EFightIntensity			m_FightIntensity = EFightIntensity.Normal;
	private EFightLocationPreference m_FightLocationPreference = EFightLocationPreference.GoWithFlow;
	private EFightNameFormat		m_NameFormat = EFightNameFormat.Random;

	public SimFighterData( Fighter fighter )
	{
		m_Fighter = fighter;
	}

	public virtual float GetStat( EFighterStats stat )
	{
		return m_Fighter.GetStat( stat );
	}

	public float GetStatModifiedByCardio( EFighterStats stat )
	{
		float intensity_multiplier = 1.0f;
		if( m_FightIntensity == EFightIntensity.High )
		{
			intensity_multiplier = BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.HIGH_INTENSITY_STAT_MULTIPLIER, 1.1f );
		}
		else if( m_FightIntensity == EFightIntensity.Low )
		{
			intensity_multiplier = BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.LOW_INTENSITY_STAT_MULTIPLIER, 0.9f );
		}

		float cardio_multiplier = Mathf.Lerp( MIN_CARDIO_STAT_EFFECT, 1.0f, m_Cardio );
		return GetStat( stat ) * intensity_multiplier * cardio_multiplier;
	}

	private float GetCardioDrain( float amount )
	{
		float intensity_multiplier = 1.0f;
		if( m_FightIntensity == EFightIntensity.High )
		{
			intensity_multiplier = BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.HIGH_INTENSITY_CARDIO_MULTIPLIER, 1.25f );
		}
		else if( m_FightIntensity == EFightIntensity.Low )
		{
			intensity_multiplier = BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.LOW_INTENSITY_CARDIO_MULTIPLIER, 0.75f );
		}

		float fitness_multiplier = Mathf.Lerp( FITNESS_DRAIN_MAX, FITNESS_DRAIN_MIN, GetStat( EFighterStats.Fitness ) );
		return amount * intensity_multiplier * fitness_multiplier;
	}

	// Negative deltas are effort (scaled by intensity and fitness), positive ones are recovery
	public void ModifyCardio( float delta )
	{
		m_Cardio = ApplyCardioChange( m_Cardio, delta );
	}

	// The same change the simulation made, applied to the value a cardio bar shows (the UI passes the effort as a positive amount)
	public float ModifyCardioForUI( float current_cardio, float effort )
	{
		return ApplyCardioChange( current_cardio, -effort );
	}

	private float ApplyCardioChange( float cardio, float delta )
	{
		if( delta < 0.0f )
		{
			delta = -GetCardioDrain( -delta );
		}
		return Mathf.Clamp01( cardio + delta );
	}

	public void ModifyPopularity( int delta )
	{
		m_Popularity += delta;
	}

	public void SetTechniques( ref int[] techniques )
	{
		m_Techniques = techniques;
	}

	public Technique GetTechnique( ETechniqueType type, bool will_end_fight )
	{
		if( m_Techniques != null )
		{
			for( int i = 0; i < m_Techniques.Length; ++i )
			{
				if( BalanceDatabase.Techniques.IsTechniqueOfType( type, m_Techniques[i] ) )
				{
					Technique technique = BalanceDatabase.Techniques.GetTechniqueFromID( m_Techniques[i] );
					if( technique != null && technique.FightCanUseTechnique( m_Fighter, will_end_fight, true ) )
					{
						return technique;
					}
				}
			}
		}
		return null;
	}

	// The computer's plan: fight where its best discipline is compared with the opponent's defence,
	// unless it misses the optimal plan and goes with the flow; push the pace when it is the fitter fighter.
	public void PickFightStrategy( Fighter opponent )
	{
		float striking_edge = GetStat( EFighterStats.StrikingOffensive ) - opponent.GetStat( EFighterStats.StrikingDefensive );
		float ground_edge = ( GetStat( EFighterStats.WrestlingOffensive ) + GetStat( EFighterStats.GrapplingOffensive ) ) * 0.5f -
		                    ( opponent.GetStat( EFighterStats.WrestlingDefensive ) + opponent.GetStat( EFighterStats.GrapplingDefensive ) ) * 0.5f;

		if( Random.value < BalanceDatabase.GetMiscBalanceFloat( MiscBalanceKeyStrings.OPPONENT_CHANCE_OF_OPTIMAL_STRATEGY, 0.5f ) )
		{
			m_FightLocationPreference = striking_edge >= ground_edge ? EFightLocationPreference.Standing : EFightLocationPreference.Ground;
		}
		else
		{
			m_FightLocationPreference = EFightLocationPreference.GoWithFlow;
		}

		float fitness_edge = GetStat( EFighterStats.Fitness ) - opponent.GetStat( EFighterStats.Fitness );
		if( fitness_edge > 0.1f )
		{
			m_FightIntensity = EFightIntensity.High;
		}
		else if( fitness_edge < -0.1f )
		{
			m_FightIntensity = EFightIntensity.Low;
		}
		else
		{
			m_FightIntensity = EFightIntensity.Normal;
		}
	}

	public virtual bool IsPlayerFighter { get { return false; } }
	public virtual string NameFull { get { return m_Fighter.NameFull; } }
	public virtual string Nickname { get { return m_Fighter.Nickname; } }
	public string Surname { get { return m_Fighter.Surname; } }

	public Fighter Fighter { get { return m_Fighter; } }
	public float Health { get { return m_Health; } set { m_Health = Mathf.Clamp01( value ); } }
	public float CardioForUI { get { return m_Cardio; } }
	public int Popularity { get { return m_Popularity; } }
	public EFightIntensity FightIntensity { get { return m_FightIntensity; } set { m_FightIntensity = value; } }
	public EFightLocationPreference FightLocationPreference { get { return m_FightLocationPreference; } set { m_FightLocationPreference = value; } }
	public EFightNameFormat NameFormat { get { return m_NameFormat; } set { m_NameFormat = value; } }
}
