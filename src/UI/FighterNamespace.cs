// The screens' `using UI.Fighter;` names this namespace; none of its classes is used by the current code.
namespace UI.Fighter
{
	internal static class FighterNamespace
	{
	}
}
