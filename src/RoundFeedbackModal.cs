/*
 * Slides a feedback panel into view after a round and fills it with a per-round result list, a
 * localized message and a backing colour chosen from the results so far. Show activates the
 * object, tweens the panel from m_StartPos to m_TargetPos, and then reads the round count, current
 * round and results from the RoundScreen. Hide only deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using I2.Loc;

public class RoundFeedbackModal : MonoBehaviour
{
    const string RoundWin = "RoundFeedbackWin";
    const string RoundLose = "RoundFeedbackLose";
    const string RoundDraw = "RoundFeedbackDraw";

    public RectTransform m_TweenTarget = null;
    public float m_TweenTime = 1.0f;
    public Vector2 m_StartPos = new Vector2(0.0f, -1200.0f);
    public Vector2 m_TargetPos = new Vector2(0.0f, 35.0f);
    public Ease m_EaseIn = Ease.OutExpo;
    public Ease m_EaseOut = Ease.InExpo;
    public PalleteSwapComponent m_BackingColour = null;
    public ColourPaletteType m_WinningColour = ColourPaletteType.TRIPLE_BUTTON_SELECTED;
    public ColourPaletteType m_LosingColour = ColourPaletteType.NEGATIVE_RHS_FOOTER_BUTTON;
    public ColourPaletteType m_DrawingColour = ColourPaletteType.BLUE_GREY_500;
    public TextMeshProUGUI m_FeedbackText = null;
    /// <summary>
    /// Indexed in parallel with m_RoundScores. SetupScores always walks five slots, so both arrays
    /// need at least five entries.
    /// </summary>
    public GameObject[] m_RoundScoreObjects = new GameObject[5];
    public TextMeshProUGUI[] m_RoundScores = new TextMeshProUGUI[5];

    RoundScreen m_ScreenReference = null;
    DG.Tweening.Tweener m_CurrentTween = null;

    public bool IsVisible { get { return gameObject.activeSelf; } }

    public void Show(RoundScreen screen)
    {
        Utils.SetObjectActive(gameObject, true);
        TweenContentHolder(m_StartPos, m_TargetPos, m_EaseIn, null);
        SetupScores(screen);
    }

    public void Hide()
    {
        Utils.SetObjectActive(gameObject, false);
    }

    void TweenContentHolder(Vector2 from, Vector2 to, Ease easeType, TweenCallback callbackOnComplete)
    {
        if (m_TweenTarget != null)
        {
            m_TweenTarget.anchoredPosition = from;
            // Any running slide is killed first so that only one tween drives the position.
            if (m_CurrentTween != null) m_CurrentTween.Kill(true);
            m_CurrentTween = DOTween.To(() => { return m_TweenTarget.anchoredPosition; }, delegate (Vector2 curTarg) { m_TweenTarget.anchoredPosition = curTarg; }, to, m_TweenTime);
            m_CurrentTween.SetEase(easeType);
            if (callbackOnComplete != null) m_CurrentTween.OnComplete(callbackOnComplete);
        }
    }

    void SetupScores(RoundScreen screen)
    {
        if(screen != null)
        {
            int numRounds = screen.GetNumRounds();
            int winCount = 0;
            int loseCount = 0;
            // Slots at or past numRounds are hidden. Slots for rounds already played (index below
            // the current round) show win, lose or draw and add to the tallies, and the remaining
            // slots are blank. With three rounds and current round 2, slots 0 and 1 show results,
            // slot 2 is blank, and slots 3 and 4 are hidden.
            for(int a = 0; a < 5; ++a)
            {
                bool visible = a < numRounds;
                Utils.SetObjectActive(m_RoundScoreObjects[a], visible);
                if(visible)
                {
                    if(screen.GetCurrentRound() > a)
                    {
                        ERoundResult roundResult = screen.GetRoundResult(a);
                        if(roundResult == ERoundResult.PlayerHasWon)
                        {
                            ++winCount;
                            LocUtils.SetTranslatedStringOnUI(m_RoundScores[a], RoundWin);
                        }
                        else if(roundResult == ERoundResult.OpponentWon)
                        {
                            ++loseCount;
                            LocUtils.SetTranslatedStringOnUI(m_RoundScores[a], RoundLose);
                        }
                        else
                        {
                            LocUtils.SetTranslatedStringOnUI(m_RoundScores[a], RoundDraw);
                        }
                    }
                    else
                    {
                        LocUtils.SetTranslatedStringOnUI(m_RoundScores[a], string.Empty);
                    }
                }
            }

            //tweet setup
            int tweetID = 1280385377;
            // The message and colour start from who won the most recent round, and a match-level
            // outcome below may replace them.
            ERoundResult roundResult2 = screen.GetWhoWonLastRound();
            ColourPaletteType roundColourPallete = m_WinningColour;
            if (roundResult2 == ERoundResult.OpponentWon)
            {
                tweetID = -1355627517;
                roundColourPallete = m_LosingColour;
            }
            else if (roundResult2 == ERoundResult.Draw)
            {
                tweetID = -456237969;
                roundColourPallete = m_DrawingColour;
            }

            // A match-level result overrides the per-round one: a tie at the final round is
            // checked first, then a majority of losses, then a majority of wins. numRounds / 2 is
            // integer division, so with three rounds two wins (2 > 1) already decide the match,
            // and with five rounds three are needed.
            if (screen.GetCurrentRound() == numRounds - 1 && winCount == loseCount)
            {	//Tied after last round.
                tweetID = 1030343370;
                roundColourPallete = m_DrawingColour;
            }
            else if(loseCount > numRounds / 2)
            {
                tweetID = 105666481;
                roundColourPallete = m_LosingColour;
            }
            else if(winCount > numRounds / 2)
            {
                tweetID = -1648938221;
                roundColourPallete = m_WinningColour;
            }
            if (m_BackingColour != null)
            {
                m_BackingColour.SetPaletteType(roundColourPallete, false);
            }
            // A random text tag for the chosen tweet id is looked up and shown under the
            // TweetsRoundFeedback prefix, together with whether the fight is female.
            string textTag = BalanceDatabase.Tweets.GetRandomTextTagForTweet(tweetID);
            LocUtils.SetTranslatedStringOnUI(m_FeedbackText, "TweetsRoundFeedback/" + textTag, false, screen.IsFemaleFight());
        }
    }
}
