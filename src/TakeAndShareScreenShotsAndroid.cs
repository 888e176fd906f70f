/*
 * Captures the screen to a timestamped PNG under the persistent data path and, once the file
 * exists, hands it with the share text to the share plugin, relying on the base class's polling to
 * wait for the file; in the editor it only logs.
 */
using UnityEngine;
using System.IO;
using AUP;


public class TakeAndShareScreenShotsAndroid  : TakeAndShareScreenShotsBase
{
	protected override void TakeShot()
    {
	    if(!Application.isEditor)
	    {
            m_ContentString = this.GetContent();
		    m_CurrentImagePath = Path.Combine(Application.persistentDataPath, m_ScreenShotNamePrefix + System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		    StartCoroutine(AUP.Utils.TakeScreenshot(m_CurrentImagePath));
            // Arms the base class's file check; without it TryShareFile is never polled.
            m_SecondsRemainingForFileCreationCheck = m_SecondsToWaitForFileCreation;
	    }
	    else
	    {
		   Utils.Log("Can't screen shot in Takeditor!");
        }
	}

    protected override bool TryShareFile()
    {
        if (m_CurrentImagePath != string.Empty && File.Exists(m_CurrentImagePath))
        {
            SharePlugin.GetInstance().SetDebug(0);
            SharePlugin.GetInstance().ShareImage("MMA Manager", m_ContentString, m_CurrentImagePath);
            
            return true;
        }

        return false;
    }
}
