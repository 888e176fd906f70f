/*
 * Maps a logo index to LogoData through the singleton's assigned list, falling back to the default
 * logo when no list is set.
 */
using UnityEngine;

public class LogosManager : Singleton<LogosManager> 
{
	public LogosScriptableObject m_Logos;
	public LogoData m_DefaultLogo;

    protected LogosManager() { } // guarantee this will be always a singleton only - can't use the constructor!

    public static LogoData GetLogoFromIndex(int index)
    {
        return Singleton<LogosManager>.Instance.GetLogoSpriteFromIndex(index);
    }

    LogoData GetLogoSpriteFromIndex(int index)
    {
        // An index of -1, or 3 in a three-entry list, returns the default.
        if (m_Logos != null && index >= 0 && m_Logos.m_Logos.Count > index)
        {
            return m_Logos.m_Logos[index];
        }
        else
        {
            return m_DefaultLogo;
        }
    }

}
