/*
 * Shows tweet and email entries in a modal scrolling list, one after another. ShowTweet and
 * ShowEmail open the panel and add an entry right away, which starts a countdown. Update runs that
 * countdown and then takes the next entry from the pending queue, which restarts the countdown, so
 * queued entries appear at m_TimeBetweenTweets intervals. Each entry gets a padding spacer before
 * it, and the first three entries move the scroll rect between set anchored positions. Later
 * entries tween the scroll view to the bottom. HideModal recycles every spawned entry and resets
 * the counters and the queue.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
using TMPro;
using I2.Loc;

public class TweetWindow : Singleton<TweetWindow>
{
    public class PendingTweet
    {
        public string m_Tweeter;
        public string m_Message;
        public string m_EffectText;
        public bool m_PositiveEffect;
        public bool m_IsEmail;

        public Fighter m_Fighter;
        public Coach m_CoachFrom;

        /// <summary>
        /// Built this way, the entry has a null m_EffectText and m_PositiveEffect is false.
        /// </summary>
        public PendingTweet(string from, string msg, Fighter fighter, Coach coach, bool is_email)
        {
            m_Tweeter = from;
            m_Message = msg;
            m_Fighter = fighter;
            m_CoachFrom = coach;
            m_IsEmail = is_email;
        }

        public PendingTweet(string from, string msg, string effectText, bool positiveEffect, Fighter fighter, Coach coach, bool is_email)
        {
            m_Tweeter = from;
            m_Message = msg;
            m_Fighter = fighter;
            m_CoachFrom = coach;
            m_EffectText = effectText;
            m_PositiveEffect = positiveEffect;
            m_IsEmail = is_email;
        }
    }

    [System.Serializable]
    public class MediaSprite
    {
        public Sprite m_Sprite;
        public string m_Name = "Media";
        public Color m_Color = Color.white;
        public Vector2 m_Size = new Vector2(172, 172);

        /// <summary>
        /// Only acts when both the image and m_Sprite are set. The size is the configured size
        /// times scale, so a scale of 0.5 turns 172x172 into 86x86.
        /// </summary>
        public void ApplyTo(UnityEngine.UI.Image img,float scale = 1.0f)
        {
            if (img != null)
            {
                if (m_Sprite != null)
                {
                    img.sprite = m_Sprite;
                    img.color = m_Color;
                    var rt = img.GetComponent<RectTransform>();
                    if (rt != null)
                    {
                        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_Size.x * scale);
                        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_Size.y * scale);
                    }
                }
            }
        }
    }

    public string m_LastEntryButtonText = "Confirm";
    public string m_NextEntryButtonText = "Next";

    public TextMeshProUGUI m_ButtonText;

    public Canvas m_ModalPanelCanvas;

    public Color m_PositiveEffectColour = Color.green;
    public Color m_NegativeEffectColour = Color.red;

    public GameObject m_TweetPrefab;
    public GameObject m_EmailPrefab;

    public GameObject m_PaddingPrefab;
    public GameObject m_ContentHolder;

    public ScrollRect m_ScrollRect;
    public SliderVisibilityControl m_SliderVisControl;
    public float m_ScrollBarOffset = -20.0f;

    /// <summary>
    /// Looked up by exact m_Name match in GetMediaSprite; null slots are skipped.
    /// </summary>
    public MediaSprite[] m_MediaSprites = new MediaSprite[3];
    public MediaSprite m_FallbackSprite;

    public float m_StartingPaddingSize = 500.0f;
    public float m_TimeBetweenTweets = 2.75f;
    public float m_TweenTime = 2.0f;

    public Ease m_AnimationEase = Ease.OutExpo;

    /// <summary>
    /// Entries waiting to be shown; index 0 is shown next, by ShowNextTweet.
    /// </summary>
    private List<PendingTweet> m_PendingTweets = new List<PendingTweet>();

    /// <summary>
    /// Indexed 0 to 2 by IncrementVisibleTweetsCounter, so at least three entries are needed.
    /// </summary>
    public Vector2[] m_ScrollRectPositions = new Vector2[3];
    private float m_CurrentPaddingSize = 0.0f;
    public float m_PaddingSizeReductionPerEntry = 0.0f;
    public float m_MinPaddingSize = 0.0f;

    /// <summary>
    /// Counted down in Update; when it reaches zero or less, the next pending entry is shown.
    /// </summary>
    private float m_TimeUntilShowNext = 0.0f;

    /// <summary>
    /// Number of entries added since the panel was last hidden. It is read before being
    /// incremented, so the first entry sees 0.
    /// </summary>
    private int m_VisibleTweets = 0;

    private bool m_Visible = false;
    private bool m_ScrollToBottomNextFrame = false;


    public static void ShowTweet(string tweeter, string messageTerm, string effectString, bool positiveEffect, Fighter fighter = null, Coach coach = null)
    {
        if (Instance != null)
        {
            // Reset enqueue timer if active
            if (Instance.m_Visible)
            {
                Instance.m_TimeUntilShowNext = 0.0f;
            }

            Instance.ShowTweetInternal(new PendingTweet(tweeter, messageTerm, effectString, positiveEffect, fighter, coach, false));
        }
    }

    public static void ShowEmail(string tweeter, string messageTerm, string effectString, bool positiveEffect, Fighter fighter = null, Coach coach = null)
    {
        if (Instance != null)
        {
            // Reset enqueue timer if active
            if (Instance.m_Visible)
            {
                Instance.m_TimeUntilShowNext = 0.0f;
            }

            Instance.ShowTweetInternal(new PendingTweet(tweeter, messageTerm, effectString, positiveEffect, fighter, coach, true));
        }
    }

    protected TweetWindow()
    {

    }

    private void ShowTweetInternal(PendingTweet tweet)
    {
        // ShowPanel comes before AddTweet so that a newly opened panel resets the padding size
        // before the first spacer reads it.
        ShowPanel();
        AddTweet(tweet);
        // Restarting the timer here means each shown entry schedules the next pending one. This
        // overwrites the zero set by ShowTweet and ShowEmail.
        m_TimeUntilShowNext = m_TimeBetweenTweets; // Set active delay timer
    }

    private void AddTweet(PendingTweet tweet)
    {
        if (tweet != null)
        {
            // An email also needs m_TweetPrefab to be set, even though it spawns from
            // m_EmailPrefab.
            if (m_ContentHolder != null && m_TweetPrefab != null)
            {
                // The spacer is spawned before the entry, so each entry follows its own padding
                // under the content holder.
                AddPadding();

                GameObject obj = tweet.m_IsEmail ? m_EmailPrefab.Spawn(m_ContentHolder.transform) : m_TweetPrefab.Spawn(m_ContentHolder.transform);
                if (obj != null)
                {
                    var content = obj.GetComponent<TweetInfo>();
                    if (content != null)
                    {
                        content.Setup(tweet, m_PositiveEffectColour, m_NegativeEffectColour);

                        var mediaSprite = GetMediaSprite(tweet.m_Tweeter);
                        if (mediaSprite != null)
                        {
                            mediaSprite.ApplyTo(content.m_MailIcon);
                        }
                    }
                }

                // Runs even when the spawn returned null, so layout still advances by one entry.
                IncrementVisibleTweetsCounter();
            }
        }
    }

    public MediaSprite GetMediaSprite(string tweeterName)
    {
        for (int i = 0; i < m_MediaSprites.Length; ++i)
        {
            MediaSprite mediaSprite = m_MediaSprites[i];
            if (mediaSprite != null)
            {
                if (mediaSprite.m_Name == tweeterName)
                {
                    return mediaSprite;
                }
            }
        }

        // Used when no slot name matches; this may be null, and AddTweet then skips the icon.
        return m_FallbackSprite;
    }

    private void IncrementVisibleTweetsCounter()
    {
        if (m_SliderVisControl != null)
        {
            // Reads the count before this entry is added, so the slider becomes allowed from the
            // fourth entry on.
            m_SliderVisControl.SetCanShow(m_VisibleTweets >= 3);
        }

        switch (m_VisibleTweets)
        {
            // Start and target are equal, so the first entry snaps to position 0 with no tween.
            // The second entry tweens from 0 to 1, and the third from 1 to 2.
            case 0: RepositionScrollRect(m_ScrollRectPositions[0], m_ScrollRectPositions[0]); break;
            case 1: RepositionScrollRect(m_ScrollRectPositions[m_VisibleTweets - 1], m_ScrollRectPositions[m_VisibleTweets]); break;
            case 2: RepositionScrollRect(m_ScrollRectPositions[m_VisibleTweets - 1], m_ScrollRectPositions[m_VisibleTweets]); break;
            // Fourth and later entries are scrolled into view by Update rather than by moving the
            // rect.
            default: m_ScrollToBottomNextFrame = true; break;
        }

        ++m_VisibleTweets;
    }

    private void RepositionScrollRect(Vector2 start, Vector2 target)
    {
        if (m_ScrollRect != null)
        {
            var rectTrans = m_ScrollRect.GetComponent<RectTransform>();
            if(m_ScrollRect != null)
            {
                // The start position is applied at once, so a tween always begins from the
                // previous slot and not from wherever the rect was left.
                rectTrans.anchoredPosition = start;

                // Completes any tweens targeted at the ScrollRect before a new one is set up.
                m_ScrollRect.DOKill(true);
                if (start != target)
                {
                    Tweener tweaner = DOTween.To(() => rectTrans.anchoredPosition, (curTarg) => rectTrans.anchoredPosition = curTarg, target, m_TweenTime);
                    tweaner.SetEase(m_AnimationEase);
                }
            }
        }
    }

    private void ScrollToBottom()
    {
        if (m_ScrollRect != null)
        {
            m_ScrollRect.DOKill(true);

            // A normalized position of (0,0) is the bottom-left of the scroll content.
            Tweener tweaner = DOTween.To(() => m_ScrollRect.normalizedPosition, (curTarg) => m_ScrollRect.normalizedPosition = curTarg, Vector2.zero, m_TweenTime);
            tweaner.SetEase(m_AnimationEase);
        }
    }

    private void SnapToTop()
    {
        if (m_ScrollRect != null)
        {
            // A normalized position of (1,1) puts the view at the top.
            m_ScrollRect.normalizedPosition = Vector2.one;
        }
    }

    private void AddPadding()
    {
        if (m_ContentHolder != null && m_PaddingPrefab != null)
        {
            GameObject obj = m_PaddingPrefab.Spawn(m_ContentHolder.transform);
            if (obj != null)
            {
                var paddingListEntry = obj.GetComponent<ListEntryPaddingAnim>();
                if (paddingListEntry != null)
                {
                    paddingListEntry.m_ShrinkType = EShrinkType.Vertical;
                    // The spacer finishes in three quarters of the scroll tween time, so a 2
                    // second tween gives 1.5 seconds.
                    paddingListEntry.m_Duration = (m_TweenTime * 0.75f);

                    bool canShow = m_VisibleTweets < 3;
                    // Only the first three spacers get a size; later spacers are given 0.
                    paddingListEntry.StartShrink(canShow ? m_CurrentPaddingSize : 0.0f);

                    // The size drops per spacer down to a floor. With 500 start, 100 reduction and
                    // a 200 minimum, the spacers get 500, 400 and 300, and the stored size then
                    // stays at 200.
                    m_CurrentPaddingSize -= m_PaddingSizeReductionPerEntry;
                    if (m_CurrentPaddingSize <= m_MinPaddingSize)
                    {
                        m_CurrentPaddingSize = m_MinPaddingSize;
                    }
                }
            }
        }
    }

    private void AddToPending(PendingTweet pending)
    {
        m_PendingTweets.Add(pending);
    }

    private void ShowPanel()
    {
        // The canvas, padding size and scroll position are reset only when the panel opens, not
        // for each entry.
        if (!m_Visible)
        {
            if (m_ModalPanelCanvas != null)
            {
                m_ModalPanelCanvas.enabled = true;
            }

            m_CurrentPaddingSize = m_StartingPaddingSize;
            m_Visible = true;
            SnapToTop();
        }

        // The count is taken after ShowNextTweet has already removed the entry being shown. The
        // label reads Next while more than one entry remains, and Confirm otherwise.
        LocUtils.SetTranslatedStringOnUI(m_ButtonText, m_PendingTweets.Count > 1 ? m_NextEntryButtonText : m_LastEntryButtonText, false, false);
    }

    public void HideModal()
    {
        if (m_PaddingPrefab != null)
        {
            // RecycleAll is called per prefab, so tweets, emails and spacers all leave the list.
            m_PaddingPrefab.RecycleAll();
        }

        if (m_TweetPrefab != null)
        {
            m_TweetPrefab.RecycleAll();
        }

        if (m_EmailPrefab != null)
        {
            m_EmailPrefab.RecycleAll();
        }

        if (m_ModalPanelCanvas != null)
        {
            m_ModalPanelCanvas.enabled = false;
        }

        m_Visible = false;
        m_VisibleTweets = 0;
        // With the queue cleared, a countdown still running ends in a ShowNextTweet that finds
        // nothing to show.
        m_PendingTweets.Clear();
        TutorialManager.ShowHeaderForCurrentStage();
    }

    public void ShowNextTweet()
    {
        if (m_PendingTweets.Count > 0)
        {
            var tweet = m_PendingTweets[0];
            m_PendingTweets.RemoveAt(0);
            ShowTweetInternal(tweet);
        }
    }

    private void Update()
    {
        if (m_TimeUntilShowNext > 0.0f)
        {
            m_TimeUntilShowNext -= Time.deltaTime;
            // If the queue is empty, ShowNextTweet does nothing and the timer stays at zero or
            // below, so the countdown stops until another entry is shown.
            if (m_TimeUntilShowNext <= 0.0f)
            {
                ShowNextTweet();
            }
        }

        // Set by IncrementVisibleTweetsCounter for the fourth and later entries, and run here on
        // the next Update.
        if (m_ScrollToBottomNextFrame)
        {
            m_ScrollToBottomNextFrame = false;
            ScrollToBottom();
        }
    }
}
