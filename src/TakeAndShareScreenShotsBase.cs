/*
 * Drives a request, capture, then share cycle from LateUpdate: RequestScreenShot sets a flag, the
 * next LateUpdate calls TakeShot, and later frames poll TryShareFile until it succeeds or the wait
 * set by the subclass runs out. Platform subclasses override both hooks; the defaults only log.
 * GetContent builds the share text from the current screen's text, a hashtag and a URL.
 */
using UnityEngine;
using AUP;
using I2.Loc;

public class TakeAndShareScreenShotsBase : MonoBehaviour
{
    private bool m_ScreenshotRequested;

    public string m_ScreenShotNamePrefix = "MMA Manager - ";

    public string m_URL = "http://share-site.example";

    public string m_HashTagAddition = "#mmamanager";

    public float m_SecondsToWaitForFileCreation = 0.5f;

    protected string m_CurrentImagePath = string.Empty;

    protected string m_ContentString = string.Empty;

    protected float m_SecondsRemainingForFileCreationCheck = -1f;

    private void LateUpdate()
    {
        this.TakeShotIfRequested();
    }

    public void RequestScreenShot()
    {
        m_ScreenshotRequested = true;
    }

    protected void TakeShotIfRequested()
    {
        if (m_ScreenshotRequested)
        {
            this.TakeShot();

            m_ScreenshotRequested = false;
        }
        else if (m_SecondsRemainingForFileCreationCheck > 0f)
        {
            m_SecondsRemainingForFileCreationCheck -= Time.deltaTime;
	
            // Polled every frame during the wait; at 60 frames a second a 0.5 second wait gives
            // about 30 attempts. On timeout the failure message shows once, since the timer is
            // then no longer above zero.
            if (this.TryShareFile())
            {
                m_SecondsRemainingForFileCreationCheck = -1f;

                m_ContentString = string.Empty;
            }
            else if (m_SecondsRemainingForFileCreationCheck <= 0f && m_ContentString != string.Empty)
            {
                ModalWindow.ShowMessage("FailedToSaveScreenshotMsg","Confirm",null,false);
            }
        }
    }

    protected virtual bool TryShareFile()
    {
        return false;
    }

    protected virtual void TakeShot()
    {
        Utils.Log("Screenshot not available on this platform!");
        Utils.Log("Content would be: \n" + this.GetContent());
    }

    protected string GetContent()
    {
        var screen_content = Singleton<ScreenFlowManager>.Instance.GetCurrentShareScreenshotText();

        if (screen_content == string.Empty)
        {
            //#TT44207 - Show default share never had translation in backup language.
            screen_content = LocUtils.GetTranslationWithDefault("ShareScreenShotDefaultText", false);
        }

        var url_length = m_URL.Length;
        var hashtag_length = m_HashTagAddition.Length;
        var screen_content_length = screen_content.Length;
        // Fits the text into 140 characters, not counting the two newlines, keeping at least 10
        // spare. Example: text 100, hashtag 11 and URL 20 leave 9, so the hashtag is dropped;
        // without it 20 remain, so the URL is kept.
        if (140 - screen_content_length - hashtag_length - url_length >= 10)
        {
            return screen_content + '\n' + m_HashTagAddition + '\n' + m_URL;
        }
        else if (140 - screen_content_length - url_length >= 10)
        {
            return screen_content + '\n' + m_URL;
        }
        else
        {
            return screen_content;    
        }
    }
}
