using UnityEngine;
using System;

#region OUTGOINGS
// this class is here so we can store the actual outgoings information in the view without PlayerData
[System.Serializable]
public class OutgoingsInfo
{
	public EOutgoingsReason m_Reason;
	public int m_Cost;
	
	public OutgoingsInfo()
	{
		m_Reason = EOutgoingsReason.ProspectScoutingCost;
		m_Cost = 0;
	}

	public OutgoingsInfo(EOutgoingsReason reason, int cost)
	{
		m_Reason = reason;
		m_Cost = cost;
	}
}
#endregion

#region INCOME
// this class is here so we can store the actual income information in the view without PlayerData
[System.Serializable]
public class IncomeInfo
{
	public EIncomeReason m_Reason;
	public int m_Cost;

	public IncomeInfo()
	{
		m_Reason = EIncomeReason.FighterPurseIncome;
		m_Cost = 0;
	}
	
	public IncomeInfo(EIncomeReason reason, int cost)
	{
		m_Reason = reason;
		m_Cost = cost;
	}
}
#endregion
