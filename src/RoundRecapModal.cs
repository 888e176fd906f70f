/*
 * Shows a fight's round-by-round recap text in a modal, with up/down buttons to step between
 * rounds and an optional sponsor block. Show stores the screen and round count, renders the first
 * round, activates the object, slides the content in and then fills in the sponsor data. Hide
 * slides the content back out. When that slide completes, it tells the screen to restore its
 * footer buttons and mark the recap hidden, then deactivates the modal. Every slide goes through
 * the single m_CurrentTween field.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using I2.Loc;
using DG.Tweening;

public class RoundRecapModal : MonoBehaviour
{
    public Button m_RoundUp = null;
    public Button m_RoundDown = null;
    public TextMeshProUGUI m_RoundDesc = null;
    public TextMeshProUGUI m_RoundTitle = null;
    public GameObject m_SponsorBlock = null;
    public Image m_SponsorLogo = null;
    public TextMeshProUGUI m_SponsorLine = null;
    public RectTransform m_TweenTarget = null;
    public Vector2 m_StartPos = Vector2.zero;

    public string m_RoundFormat = "RoundScreenRoundFormat";
    public string m_SponsorFormat = "RoundScreenSponsorFormat";
    public float m_TweenTime = 1.0f;
    public Vector2 m_TargetPos = new Vector2(0.0f, 30f);
    public Ease m_EaseIn = Ease.OutExpo;
    public Ease m_EaseOut = Ease.InExpo;

    RoundScreen m_ScreenReference = null;
    /// <summary>
    /// Zero-based index of the round on display; it changes only when ShowRoundRecap accepts a
    /// round in the range 0 to m_NumRounds - 1.
    /// </summary>
    int m_InternalIndex = 0;
    int m_NumRounds = 0;
    /// <summary>
    /// Kept so that a new slide can stop the running one; Hide's completion callback clears it.
    /// </summary>
    DG.Tweening.Tweener m_CurrentTween = null;

    public void Show(RoundScreen screen, int initialRound, int numRounds)
    {
        m_ScreenReference = screen;
        m_NumRounds = numRounds;
        // This must follow the assignment of m_NumRounds, or the range check rejects every round;
        // an out-of-range initialRound leaves the text and index unchanged.
        ShowRoundRecap(initialRound);
        Utils.SetObjectActive(gameObject, true);
        TweenContentHolder(m_StartPos, m_TargetPos, m_EaseIn, null);
        SetupSponsorData();
    }

    public void SetupSponsorData()
    {
        if(m_SponsorBlock != null && m_ScreenReference != null)
        {
            int sponsorID = m_ScreenReference.GetFightSponsorID();
            // An ID of 0 hides the whole sponsor block.
            if(sponsorID != 0)
            {
                Utils.SetObjectActive(m_SponsorBlock, true);
                Sponsor sponsor = BalanceDatabase.Sponsors.GetSponsor(sponsorID);
                if(sponsor != null)
                {
                    if(m_SponsorLogo != null)
                    {
                        m_SponsorLogo.sprite = sponsor.GetSponsorLogo();
                    }


					List<Pair<string,string>> parameters = new List <Pair<string,string>>();
					// The sponsor name is a translation term resolved with a default; the league
					// name is inserted exactly as the screen returns it.
					parameters.Add(new Pair<string,string>("sponsorName", LocUtils.GetTranslationWithDefault(BalanceDatabase.Sponsors.GetSponsorName(sponsorID))));
				    parameters.Add(new Pair<string,string>("leagueName", m_ScreenReference.GetFightLeagueName()));
                    string sponsorLine = LocUtils.GetTermTranslationWithParameters(m_SponsorFormat, parameters);
                    LocUtils.SetTranslatedStringOnUI(m_SponsorLine, sponsorLine);

          
                }
            }
            else
            {
                Utils.SetObjectActive(m_SponsorBlock, false);
            }
        }
    }

    public void Hide()
    {
        // Screen notification and deactivation wait until the content has slid back to m_StartPos.
        TweenContentHolder(m_TargetPos, m_StartPos, m_EaseIn, delegate ()
        {
            if (m_ScreenReference != null)
            {
                m_ScreenReference.SetupFooterButtons();
                m_ScreenReference.SetRecapVisible(false);
            }
            Utils.SetObjectActive(gameObject, false);
            m_CurrentTween = null;
        });
    }

    void TweenContentHolder(Vector2 from, Vector2 to, Ease easeType, TweenCallback callbackOnComplete)
    {
        if (m_TweenTarget != null)
        {
            // Snapping to the start point first makes each slide begin from a fixed place, even if
            // an interrupted tween left the content midway.
            m_TweenTarget.anchoredPosition = from;
            // Killing without completing means the old tween's OnComplete callback, such as Hide's
            // deactivation, does not run.
            if (m_CurrentTween != null) m_CurrentTween.Kill(false);
            m_CurrentTween = DOTween.To(() => { return m_TweenTarget.anchoredPosition; }, delegate (Vector2 curTarg) { m_TweenTarget.anchoredPosition = curTarg; }, to, m_TweenTime);
            m_CurrentTween.SetEase(easeType);
            if (callbackOnComplete != null) m_CurrentTween.OnComplete(callbackOnComplete);
        }
    }

    void ShowRoundRecap(int round)
    {
        if(round >= 0 && round < m_NumRounds)
        {
            if(m_ScreenReference != null)
            {
                LocUtils.SetTranslatedStringOnUI(m_RoundDesc, m_ScreenReference.GetRoundRecap(round));
                m_InternalIndex = round;
                // With 3 rounds, index 0 disables Down, index 2 disables Up and index 1 enables
                // both.
                Utils.SetButtonInteractable(m_RoundUp, m_InternalIndex < m_NumRounds - 1);
                Utils.SetButtonInteractable(m_RoundDown, m_InternalIndex > 0);
                // The title uses one-based numbering, so round index 0 is shown as 1.
                string title = LocUtils.GetTermTranslationWithParameters(m_RoundFormat, new List<string>() { (round + 1).ToString() });
                LocUtils.SetTranslatedStringOnUI(m_RoundTitle, title);
            }
        }
    }

    public void RoundUp()
    {
        // Taps at the last round do nothing; this matches the bound that ShowRoundRecap checks.
        if (m_InternalIndex < m_NumRounds - 1)
        { 
            ShowRoundRecap(m_InternalIndex + 1);
        }
    }

    public void RoundDown()
    {
        if (m_InternalIndex > 0)
        { 
            ShowRoundRecap(m_InternalIndex - 1);
        }
    }
}
