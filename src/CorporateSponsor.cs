/*
 * Holds one sponsor record read from a binary stream, and turns its month range into a random
 * contract length and its icon index into a logo sprite.
 */
using UnityEngine;
using System;
using System.IO;

public class CorporateSponsor : CSVDataBase
{
	const string LOGO_FILE = "SponsorLogos";
	
	string 	m_Name = string.Empty;
	int m_Icon;
	int m_Income;
	
	int m_MinNumMonths;
	int m_MaxNumMonths;
	int m_MinGymLevel;
	
	public CorporateSponsor()
	{
	}
	
	public int GetRandomNumberOfMonths()
	{
		// Integer Range excludes its maximum, so the +1 includes it: min 3 and max 6 yields 3 to
		// 6.
		return UnityEngine.Random.Range(m_MinNumMonths, m_MaxNumMonths+1);
	}
	
	public Sprite GetSponsorLogo()
	{
		SponsorLogosScriptableObject sponsorLogoObject = Resources.Load(LOGO_FILE) as SponsorLogosScriptableObject;
		// Null comes back when the resource is missing or is not a logo asset.
		if(sponsorLogoObject != null)
		{
			return sponsorLogoObject.GetLogo(m_Icon);
		}
		
		return null;
	}
	
	//this format means we can look it up directly from the strings file.
	public string Name { get { return m_Name; } }
	
	public int Income { get {return m_Income;} }
	public int MinGymLevel { get {return m_MinGymLevel;} }
	
	public void Load( ref BinaryReader br )
    {
        m_Name	 		= br.ReadString();
		m_Icon	 		= br.ReadInt32();
		m_Income 		= br.ReadInt32();
		m_MinNumMonths	= br.ReadInt32();
		m_MaxNumMonths	= br.ReadInt32();
		m_MinGymLevel	= br.ReadInt32();
	}
}
