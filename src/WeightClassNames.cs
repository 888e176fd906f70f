/*
 * Maps weight class enum values to name strings by indexing static tables with the enum's integer
 * value, and gives the five women's divisions a longer name from a second table.
 */
using UnityEngine;
using System;

public class WeightClassNames
{
	/// <summary>
	/// Entries are read by the enum's integer value, so their order must match the enum's order.
	/// </summary>
	private static string[] m_Names = new string[] {
		"Flyweight",
		"Bantamweight",
		"Featherweight",
		"Lightweight",
		"Welterweight",
		"Middleweight",
		"LightHeavyweight",
		"Heavyweight",
		"AtomweightWomens",
		"StrawweightWomens",
		"FlyweightWomens" ,
		"BantamweightWomens",
		"FeatherweightWomens",
	};

    private static string[] m_WomensLongNames = new string[] {
        "AtomweightWomensLong",
		"StrawweightWomensLong",
		"FlyweightWomensLong",
		"BantamweightWomensLong",
		"FeatherweightWomensLong",
    };

	public static string GetName(WeightClassEnums name)
	{
		int name_int = (int)name;
		
		// An empty entry is filled on first request and then stays cached in the static table.
		if(m_Names[name_int] == string.Empty)
		{
			m_Names[name_int] = Enum.GetName(typeof(WeightClassNames), name);
		}
		
		return m_Names[name_int];
	}
    public static string GetLongName(WeightClassEnums name)
    {
        if (! IsWomensDivision(name))
        {
            int name_int = (int)name;

            if (m_Names[name_int] == string.Empty)
            {
                m_Names[name_int] = Enum.GetName(typeof(WeightClassNames), name);
            }

            return m_Names[name_int];
        }
        else
        {
            // Rebases the value against Heavyweight, so a women's class directly after it lands on
            // index 0; a result outside the long-name table falls back to the short name.
            int womens_name_int = (int)name - (int)WeightClassEnums.Heavyweight - 1;

            if (womens_name_int >= 0 && womens_name_int < m_WomensLongNames.Length)
            {
                return m_WomensLongNames[womens_name_int];
            }

            return GetName(name);
        }
    }
    /// <summary>
    /// Checks each of the five women's values by name, whereas WeightClassSet.IsWomensDivision
    /// checks by numeric range.
    /// </summary>
    public static bool IsWomensDivision(WeightClassEnums div)
    {
        switch (div)
        {
            case WeightClassEnums.AtomweightWomens:
            case WeightClassEnums.StrawweightWomens:
            case WeightClassEnums.FlyweightWomens:
            case WeightClassEnums.BantamweightWomens:
            case WeightClassEnums.FeatherweightWomens: return true;
        }

        return false;
    }
}
