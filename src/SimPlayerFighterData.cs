// The player's fighter in a FightSimulation: named as the gym names them, and helped by the gym's equipment
public class SimPlayerFighterData : SimFighterData
{
	private PlayerFighterInfo m_Info;

	public SimPlayerFighterData( PlayerFighterInfo fighter ) : base( fighter.Fighter )
	{
		m_Info = fighter;
	}

	public override float GetStat( EFighterStats stat )
	{
		float stat_value = base.GetStat( stat );
		FighterStats equipment = PlayerData.GymEquipmentStats;
		if( equipment != null )
		{
			stat_value += equipment.GetStatImpl( stat );
		}
		return stat_value;
	}

	public override bool IsPlayerFighter { get { return true; } }
	public override string NameFull { get { return m_Info.NameFull; } }
	public override string Nickname { get { return m_Info.Nickname; } }
}
