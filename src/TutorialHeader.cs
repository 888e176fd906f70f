/*
 * Slides a tutorial header panel between three vertical positions indexed by State, using DOTween
 * to animate its anchored position. The static Show loads localized title and body text under a
 * "Tutorial/" key prefix and moves the panel to Shown. Update counts down while Shown and then
 * collapses the panel to TopOnly. Hide animates to Hidden and deactivates the holder at the end of
 * the tween. Every animated move goes through ChangeStateTo, which raises the show or hide event
 * and refreshes the plus button.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialHeader : Singleton<TutorialHeader>
{
    public delegate void TutorialHeaderShow();
    public static event TutorialHeaderShow TutorialHeaderShowCallback;
    
	public delegate void TutorialHeaderHide();
    public static event TutorialHeaderHide TutorialHeaderHideCallback;

    [System.Serializable]
    public enum State
    {
        Hidden = 0,
        TopOnly,
        Shown,
        MAX,
    };

    // static show with instance
    public static void Show(string titleLabel, string label)
    {
        if (Singleton<TutorialHeader>.Instance != null)
        {
            // An empty label, an open modal window or SetCanShow(false) hides the header instead
            // of showing it.
            if (label != string.Empty && ! ModalWindow.Showing && Singleton<TutorialHeader>.Instance.m_CanShow)
            {
                Utils.SetObjectActive(Singleton<TutorialHeader>.Instance.m_Holder, true);

                // The body text's hash is taken before the new text is set, so the two can be
                // compared afterwards to see whether the text changed.
                int existingHash = Singleton<TutorialHeader>.Instance.m_Text.text.GetHashCode();
				                
                I2.Loc.LocUtils.SetTranslatedStringOnUI(Singleton<TutorialHeader>.Instance.m_Text, "Tutorial/" + label);
                I2.Loc.LocUtils.SetTranslatedStringOnUI(Singleton<TutorialHeader>.Instance.m_Title, "Tutorial/" + titleLabel);
                Singleton<TutorialHeader>.Instance.ChangeStateTo(State.Shown);

                // If the text is new, the countdown restarts even when the header is already
                // Shown; if it is the same, the running countdown keeps going.
                bool showPulse = (existingHash != Singleton<TutorialHeader>.Instance.m_Text.text.GetHashCode());
                if (showPulse)
                {
                    Singleton<TutorialHeader>.Instance.m_TimeLeft = Singleton<TutorialHeader>.Instance.m_TransitionTime + Singleton<TutorialHeader>.Instance.m_TimeUntilGoTopOnly;
                }
            }
            else
            {
                TutorialHeader.Hide();
            }
        }
    }

    // header stuff
    public GameObject m_Holder;
    public RectTransform m_HolderRect;
    public TMPro.TextMeshProUGUI m_Text;
    public TMPro.TextMeshProUGUI m_Title;
    public Vector2[] m_VerticalPositions = new Vector2[3];

    public GameObject m_PlusButton;

    public float m_TransitionTime = 0.1f;
    public float m_TimeUntilGoTopOnly = 5f;

    public Ease m_AnimEaseIn = Ease.OutExpo;

    // Anim stuff
    public State m_State = State.Hidden;
    Tweener m_CurrentTween = null;

    // timer for hiding
    float m_TimeLeft;

    private bool m_CanShow = true;

    Vector2 GetDisplayPos(State state)
    {
        // The enum value is the array index, so Hidden, TopOnly and Shown use entries 0, 1 and 2.
        int index = (int)state;
        if (m_VerticalPositions.Length >= index)
        {
            return m_VerticalPositions[index];
        }

        return Vector2.zero;
    }

    void ChangeStateTo(State newState, bool deactivateAtEnd = false)
    {
        // A request for the current state, or one made before three positions and the rect are set
        // up, does nothing: no event, no tween.
        if (newState != m_State && m_VerticalPositions.Length >= 3 && m_HolderRect != null)
        {
            if (newState == State.Shown && TutorialHeaderShowCallback != null)
            {
                TutorialHeaderShowCallback();
            }
            else if (newState == State.Hidden && TutorialHeaderHideCallback != null)
            {
                TutorialHeaderHideCallback();
            }

            Vector2 oldPos = GetDisplayPos(m_State);
            Vector2 newPos = GetDisplayPos(newState);

            m_State = newState;

            // Snapping to the old state's position first makes an interrupted tween restart from a
            // fixed point rather than from wherever it had stopped.
            m_HolderRect.anchoredPosition = oldPos;

            if (m_CurrentTween != null)
            {
                // Killing without completing means an earlier hide tween's OnComplete never runs,
                // so a later Show is not deactivated by it.
                m_CurrentTween.Kill(false);
            }

            // change position
            m_CurrentTween = DOTween.To(() => m_HolderRect.anchoredPosition, curTarg => m_HolderRect.anchoredPosition = curTarg, newPos, m_TransitionTime);

            m_CurrentTween.SetEase(m_AnimEaseIn);

            if (deactivateAtEnd)
            {
                m_CurrentTween.OnComplete(() => { Utils.SetObjectActive(m_Holder, false); });
            }

            if (newState == State.Shown)
            {
                // With the defaults, the header stays Shown for 0.1 + 5 = 5.1 seconds before
                // Update moves it to TopOnly.
                m_TimeLeft = m_TransitionTime + m_TimeUntilGoTopOnly;
            }

            RefreshPlusButton();
        }
    }

    void RefreshPlusButton()
    {
        if (m_PlusButton != null)
        {
            string modalTag = TutorialManager.GetModalTagForStage(TutorialManager.Stage);
            // The button appears when the header is collapsed, or when the current stage has a
            // non-empty modal tag.
            Utils.SetObjectActive(m_PlusButton, m_State == State.TopOnly || modalTag != string.Empty);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_State == State.Shown)
        {
            m_TimeLeft -= Time.deltaTime;
            if (m_TimeLeft <= 0f)
            {
                ChangeStateTo(State.TopOnly);
            }
        }
    }

    // static hide. awww yeah!
    public static void Hide()
    {
        Singleton<TutorialHeader>.Instance.ChangeStateTo(State.Hidden, true);
    }

    /// <summary>
    /// Sets the state directly, so no hide event is raised and the plus button is not refreshed.
    /// </summary>
    public static void HideImmediately()
    {
        if (Singleton<TutorialHeader>.Instance.m_CurrentTween != null)
        {
            Singleton<TutorialHeader>.Instance.m_CurrentTween.Kill(false);
        }
        Singleton<TutorialHeader>.Instance.m_State = State.Hidden;
        Utils.SetObjectActive(Singleton<TutorialHeader>.Instance.m_Holder, false);
    }

    public static void SetCanShow(bool canShow)
    {
        Singleton<TutorialHeader>.Instance.m_CanShow = canShow;
    }

    public void ShowInfoModal()
    {
        // A press while collapsed expands the header again; in any other state it opens the
        // current stage's info modal.
        if (m_State == State.TopOnly)
        {
            ChangeStateTo(State.Shown);
        }
        else
        {
            TutorialManager.ShowInfoModalForCurrentStage();
        }
    }
}
