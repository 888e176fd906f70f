/*
 * Holds an editable list of logos, each a sprite with a tint that starts white.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LogoData
{
	public Sprite m_Sprite;
	public Color m_LogoColour = Color.white;
}

public class LogosScriptableObject : ScriptableObject 
{
	public List<LogoData> m_Logos = new List<LogoData>(); 
}
