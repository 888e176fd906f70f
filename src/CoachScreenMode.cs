/// <summary>
/// Screen modes for coaches, including a transition state back to Main.
/// </summary>
public enum CoachScreenMode
{
	Main,
	Skills,
	ChangingBackToMain,
}
