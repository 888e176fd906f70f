/*
 * Serializable record holding a credited name plus handle and profile-link defaults.
 */
using UnityEngine;

[System.Serializable]
public class Credit
{
	public string m_Name;
	public string m_Twitter = "@";
	public string m_TwitterUrl = "https://twitter.com/";
}
