using System;
using System.Collections.Generic;

// The platform's achievements (Game Center / Play Games) are not here, so the unlocked set is kept in memory.
public static class Achievements
{
	static HashSet<EObjective> g_Unlocked = new HashSet<EObjective>();

	public static void UnlockAchievement( EObjective objective )
	{
		g_Unlocked.Add( objective );
	}

	// Re-reports every objective completed before achievements existed, then tells the caller it is done
	public static void FixupAchievements( ref List<EObjective> completed, Action onFixedUp )
	{
		for( int i=0; i<completed.Count; i++ )
		{
			UnlockAchievement( completed[i] );
		}

		if( onFixedUp != null )
		{
			onFixedUp();
		}
	}
}
