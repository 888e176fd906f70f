/*
 * Tracks which screens' tutorials the player has seen by prefixing each screen's tutorial string,
 * hashing it, and looking up or storing that hash in player data.
 */
using UnityEngine;

public class ScreenTutorials
{
	const string m_TutorialPreference = "Tutorial_";

	public static bool HasSeenScreenTutorial(EScreen screenTut)
	{
		string preference = m_TutorialPreference + ScreenFlowManager.Instance.GetTutorialString(screenTut);
		// A screen with an empty tutorial string counts as already seen, so it never shows a
		// tutorial.
		if(preference == m_TutorialPreference)
		{
			return true;
		}

		return PlayerData.HasSeenScreenTutorial(NamedStrings.GetHashCode(preference));
	}

	public static void SaveTutorialViewed(EScreen screenTut)
	{
		// Saves nothing for tutorials already seen.
		if(!HasSeenScreenTutorial(screenTut))
		{
			string preference = m_TutorialPreference + ScreenFlowManager.Instance.GetTutorialString(screenTut);
			if(preference == string.Empty)
			{
				return;
			}

			PlayerData.SaveScreenTutorialViewed(NamedStrings.GetHashCode(preference));
		}
	}
}
