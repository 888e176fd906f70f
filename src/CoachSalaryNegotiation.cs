using UnityEngine;

// The three wages and three contract lengths offered to a coach, and whether the coach takes an offer.
// The coach wants a wage somewhere between the lowest and the highest option, and won't sign on past the
// year they stop working. They only hear a limited number of offers.
public class CoachSalaryNegotiation
{
	private static readonly float[]	g_SalaryMultipliers = { 0.8f, 1.0f, 1.2f };

	private int[]	m_Salaries = new int[3];
	private int[]	m_ContractLengths = new int[3];
	private int		m_MinAcceptableSalary;
	private int		m_NumOffersMade;
	private int		m_MaxOffers;

	public CoachSalaryNegotiation( Coach coach )
	{
		for( int i = 0; i < m_Salaries.Length; ++i )
		{
			m_Salaries[i] = Mathf.RoundToInt( coach.MonthlyCost * g_SalaryMultipliers[i] / 10.0f ) * 10;
		}

		int min_tenure = BalanceDatabase.GetMiscBalanceInt( MiscBalanceKeyStrings.MIN_COACH_TENURE, 6 );
		int max_tenure = BalanceDatabase.GetMiscBalanceInt( MiscBalanceKeyStrings.MAX_COACH_TENURE, 24 );
		m_ContractLengths[0] = min_tenure;
		m_ContractLengths[1] = ( min_tenure + max_tenure ) / 2;
		m_ContractLengths[2] = max_tenure;

		m_MinAcceptableSalary = Mathf.RoundToInt( Random.Range( (float)m_Salaries[0], (float)m_Salaries[m_Salaries.Length - 1] ) );
		m_MaxOffers = BalanceDatabase.GetMiscBalanceInt( MiscBalanceKeyStrings.NUM_CHANCES_TO_NEGOTIATE_WITH_COACHES, 3 );
	}

	public int GetSalary( ENegotiationOptions option )
	{
		return m_Salaries[(int)option];
	}

	public int GetContractLength( ENegotiationOptions option )
	{
		return m_ContractLengths[(int)option];
	}

	public bool OfferContract( Coach coach, ENegotiationOptions salary_option, ENegotiationOptions length_option )
	{
		++m_NumOffersMade;

		int last_month_of_contract = PlayerData.Year * 12 + PlayerData.Month + GetContractLength( length_option );
		if( last_month_of_contract > ( coach.MaxYearWillWorkTo + 1 ) * 12 )
		{
			return false;
		}

		return GetSalary( salary_option ) >= m_MinAcceptableSalary;
	}

	public bool CanMakeAnotherOffer()
	{
		return m_NumOffersMade < m_MaxOffers;
	}
}
