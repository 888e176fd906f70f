using System.IO;

/// <summary>
/// Represents a loan taken against the fight team. Info used for visual and can be used for game logic.
/// </summary>
public class Loan
{
	int m_LoanAmount;
	int m_MonthlyPayment;
	int m_AmountRepaid;

    public Loan()
    {
    }
	public Loan(int loan_amount, int monthly_payment)
	{
		m_LoanAmount = loan_amount;
		m_MonthlyPayment = monthly_payment;
		m_AmountRepaid = 0;
	}

	#region Properties

	/// <summary>
	/// Total we were loaned
	/// </summary>
	public int LoanAmount { get { return m_LoanAmount;} }
	/// <summary>
	/// Fixed value we pay off each month
	/// </summary>
	public int MonthlyPayment {get { return m_MonthlyPayment;}}
	/// <summary>
	/// How much we've paid back in total
	/// </summary>
	public int AmountRepaid {get { return m_AmountRepaid;}}
	/// <summary>
	/// How many months we have to pay off this loan, total number.
	/// </summary>
	public int TotalMonths { get { return m_LoanAmount / m_MonthlyPayment;}}
	/// <summary>
	/// How many months remaining to pay off loan, will be false based on payments rounding errors. 
	/// Use PaymentMade() to check if payed off instead
	/// </summary>
	public int MonthsRemaining {get { return (m_LoanAmount - m_AmountRepaid) / m_MonthlyPayment;}}

	#endregion
	
	/// <summary>
	/// Make a payment, returns true if the loan is payed off, otherwise remove it from our debts
	/// </summary>
	/// <returns><c>true</c>, if made was paymentd, <c>false</c> otherwise.</returns>
	public bool PaymentMade()
	{
		m_AmountRepaid += m_MonthlyPayment;
		return m_AmountRepaid >= m_LoanAmount;
	}

    #region Save / Load
    public void Save(ref BinaryWriter bw)
    {
        bw.Write((int)m_LoanAmount);		
        bw.Write((int)m_MonthlyPayment);

        bw.Write((int)m_AmountRepaid);
    }
    public void Load(ref BinaryReader br)
    {
        m_LoanAmount = br.ReadInt32();
        m_MonthlyPayment = br.ReadInt32();

        m_AmountRepaid = br.ReadInt32();
    } 
	#endregion
}
