/*
 * Maps stat names, spelled as the EFighterStats member names, to their enum values, and returns
 * EFighterStats.MAX for any name not in the table.
 */
using UnityEngine;

public static class FighterStatsEnumLookup
{
    private static System.Collections.Generic.Dictionary<string, EFighterStats> m_lookup = new System.Collections.Generic.Dictionary<string, EFighterStats>()
    {
        {"StrikingOffensive", EFighterStats.StrikingOffensive},
        {"StrikingDefensive", EFighterStats.StrikingDefensive},
        {"GrapplingOffensive", EFighterStats.GrapplingOffensive},
        {"GrapplingDefensive", EFighterStats.GrapplingDefensive},
        {"WrestlingOffensive", EFighterStats.WrestlingOffensive},
        {"WrestlingDefensive", EFighterStats.WrestlingDefensive},
        {"Fitness", EFighterStats.Fitness}
    };

    /// <summary>
    /// Matching is case-sensitive under the default string comparer, and a null key makes
    /// ContainsKey throw ArgumentNullException.
    /// </summary>
    public static EFighterStats GetFighterStatEnumEntry(string key)
    {
        if (m_lookup.ContainsKey(key))
            return m_lookup[key];

        return EFighterStats.MAX;   // Invalid but return it anyway
    }
}
