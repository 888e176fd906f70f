/// <summary>
/// Pairs a gym id with an index into that gym's cost options; both default to zero and both can be
/// set freely.
/// </summary>
public class CrossTrainingSelection
{
	private int m_GymID; // Gym to perform cross training
	private int m_CostSelection; // Selected cost option
	
	public CrossTrainingSelection()
	{
		
	}
	
	public CrossTrainingSelection(int id, int costOption)
	{
		m_GymID = id;
		m_CostSelection = costOption;
	}
	
	public int GymID
	{
		get { return m_GymID; }
		set { m_GymID = value; }
	}
	
	public int CostSelection
	{
		get { return m_CostSelection; }
		set { m_CostSelection = value; }
	}
}
