using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System.Collections.Generic;
using System;


public class ScreenBaseComponent : MonoBehaviour
{
    /// <summary>
    /// Used to turn buttons on or off throughout the tutorial.
    /// </summary>
    [Serializable]
    public class StageEnabledButtons
    {
        public TutorialStage m_Stage;
        public Button[] m_ButtonsEnabled = new Button[1];

        public bool ShouldButtonBeEnabled(Button b)
        {
            if (b != null)
            {
                if (m_ButtonsEnabled != null && m_ButtonsEnabled.Length > 0)
                {
                    for (int buttonIndex = 0; buttonIndex < m_ButtonsEnabled.Length; ++buttonIndex)
                    {
                        if (m_ButtonsEnabled[buttonIndex] == b)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    public Canvas               m_ScreenRoot;
    public string				m_ShowAnim;			// Use an anim to show this screen
    public string				m_HideAnim;			// Use to hide
    public EScreen[]            m_ChildMenus;       // An array of menu screens that are children of this one. Used to handle transitions and back button
    public EScreen              m_ScreenType = EScreen.MAIN;

    public StageEnabledButtons[] m_StageEnabledButtons;

    public bool                 m_AutoShowTutorialTextTag = true;	// Does this pop up with it help/tutorial text?
    public string               m_HelpTextTag = string.Empty;		// Text tag to use when i (help) is clicked.
    public string               m_TutorialTextTag = string.Empty;	// If this screen shows a "new/tutorial" message specific to a screen.

    private RectTransform       m_ScreenPanelRect;
    private Tweener             m_CurrentTween;
    private bool                m_IsVisible;

    public List<Button>         m_DisabledButtons = new List<Button>(); // Buttons that are disabled by a tutorial stage incase something needs to be undone later

    public bool IsVisible { get { return m_IsVisible;  } }
    public virtual bool ShowDefaultScreenHeader { get { return true;  } }
    public virtual bool SubMenu { get { return false; } }
    public virtual bool ShowHelpButton { get { return HelpTextTag != string.Empty; } }
    public virtual bool ShowScreenshotButton { get { return true; } }
    public virtual string HelpTextTag { get { return m_HelpTextTag; } }
    public virtual string TutorialTextTag { get { return m_TutorialTextTag; } }
    public bool AutoShowTutorialTextTag { get { return m_AutoShowTutorialTextTag;  } }
    public EScreen ScreenType { get { return m_ScreenType; } private set { m_ScreenType = value; } }

    // Use this for initialization
    void Start()
    {
        if (m_ScreenRoot == null)
        {
            m_ScreenRoot = GetComponent<Canvas>();
        }

        // Cache reference to the anchor leaf that we grab and move about
        if (m_ScreenRoot != null)
        {
            Transform screenChild = m_ScreenRoot.transform.GetChild(0);
            if (screenChild != null)
            {
                m_ScreenPanelRect = screenChild.gameObject.GetComponent<RectTransform>();
            }
        }
    }

    public virtual void Show(EScreen screenReplacing)
    {
        m_IsVisible = true;
        SetupFooterButtons();
        SetupHeader();
        SetCanvasEnabled(true);

        // Check if we need to show an info screen due to a tutorial
        DoTutorialCheck();
    }

    public virtual void PlayShowMovement(EScreen screenReplacing)
    {
        // Do some movement on show
        if (m_ShowAnim.Length == 0)
        {
            ScreenFlowManager sfm = ScreenFlowManager.Instance;
            if (sfm != null)
            {
                Vector2 startPos = sfm.m_TweenStart;
                Vector2 targPos = sfm.m_TweenShowingTarget;

                if (screenReplacing == EScreen.MAIN)
                {
                    // If we replacing main then we want to do a bigger movement
                    startPos = sfm.m_TweenStartMain;
                }
                else
                {
                    bool isSubMenu = IsScreenASubMenu(screenReplacing);
                    bool isChildMenu = IsScreenAChildMenuOfThis(screenReplacing);
                    if (isChildMenu && !isSubMenu)
                    {
                        startPos = sfm.m_TweenHide;
                    }
                    else if (IsScreenAParentMenuOfThis(screenReplacing))
                    {
                        startPos = sfm.m_TweenStart;
                    }
                    else if (isSubMenu)
                    {
                        startPos = sfm.m_TweenHide;
                    }
                }

                // Aspect ratio adjustment
                startPos.x *= Utils.GetAspectAdjustMultiplier();

                m_CurrentTween = PlayTweenOnPanel(startPos,
                    targPos,
                    sfm.m_AnimEaseIn,
                    delegate () { SetCanvasEnabled(true); });

                SetCanvasEnabled(true);
            }
        }
    }

    protected void DoTutorialCheck()
    {
        // Has the tutorial requested this screens actions / info
        string currentStageScreenTag = TutorialManager.Instance.GetCurrentStageModalTag();
        bool seenTut = TutorialManager.HasSeenScreenTutorial(currentStageScreenTag);
        bool showTut = TutorialManager.ShouldShowScreenTutorialForCurrentStage();
        if (currentStageScreenTag != string.Empty && !seenTut && showTut)
        {
            TutorialManager.ShowInfoModalForCurrentStage(false);
        }
        else if (AutoShowTutorialTextTag)
        {
            // No tutorial show us the text if required
            bool bIgnoring = TutorialManager.IsIgnoringTutorial;
            if (!bIgnoring)
            {
                if (ScreenTutorials.HasSeenScreenTutorial(m_ScreenType) == false)
                {
                    // We only want to auto show tutorial text when we are not in a stage
                    // Or in a stage that we specifically want to show help text on this screen.
                    if (currentStageScreenTag == string.Empty 
                         || TutorialManager.Stage == TutorialStage.FINISHED || TutorialManager.Stage == TutorialStage.GamePlan)
                    {
                        ShowTutorial();
                    }
                }
            }        
        }
        TutorialManager.Instance.ShowPointer();
    }

    protected void ShowTutorial()
    {
        // Show the modal for this screen info
        string screenTextTag = (m_TutorialTextTag != string.Empty) ? m_TutorialTextTag : HelpTextTag;

        if (screenTextTag != string.Empty)
        {
            ModalWindow.ShowMessage("ScreenHelp/" + screenTextTag, "Confirm", null, true);
        }

        // Save out that we viewed this tutorial now
        ScreenTutorials.SaveTutorialViewed(m_ScreenType);
    }

    public virtual void Hide(EScreen screenReplacingThis)
    {
        m_IsVisible = false;
        TutorialPointerControl.Instance.Hide();
    }

    public virtual void PlayHideMovement(EScreen screenReplacingThis)
    {
        if (m_HideAnim.Length == 0)
        {
            ScreenFlowManager sfm = ScreenFlowManager.Instance;
            if (m_ScreenPanelRect != null && sfm != null)
            {
                Vector2 fromPos = sfm.m_TweenShowingTarget;
                Vector2 targPos = sfm.m_TweenStart;

                if (screenReplacingThis == EScreen.MAIN)
                {
                    // If we replacing main then we want to do a bigger movement
                    targPos = sfm.m_TweenStartMain;
                }
                else
                {
                    bool isSubMenu = IsScreenASubMenu(screenReplacingThis);
                    bool isParentMenu = IsScreenAParentMenuOfThis(screenReplacingThis);
                    if (isParentMenu)
                    {
                        targPos = sfm.m_TweenStart;
                    }
                    else if (isSubMenu)
                    {
                        targPos = sfm.m_TweenHide;
                    }
                }

                // Aspect ratio adjustment
                targPos.x *= Utils.GetAspectAdjustMultiplier();
                m_CurrentTween = PlayTweenOnPanel(fromPos,
                    targPos,
                    sfm.m_AnimEaseOut,
                    delegate () { this.SetCanvasEnabled(false); });
            }
            else
            {
                SetCanvasEnabled(false);
            }
        }
    }

    public bool IsScreenAChildMenuOfThis(EScreen screenReplacing)
    {
        if (m_ChildMenus != null)
        {
            for (int childScreenIndex = 0; childScreenIndex < m_ChildMenus.Length; ++childScreenIndex)
            {
                if (m_ChildMenus[childScreenIndex] == screenReplacing)
                {
                    return true;
                }
            }
        }

        return false;
    }

    private bool IsScreenAParentMenuOfThis(EScreen screenReplacingThis)
    {
        // Is the new screen a parent of this screen
        ScreenBaseComponent parentScreen = ScreenFlowManager.Instance.FindScreenBaseForScreen(screenReplacingThis);
        if (parentScreen != null)
        {
            return parentScreen.IsScreenAChildMenuOfThis(m_ScreenType);
        }
        
        return false;
    }

    private bool IsScreenASubMenu(EScreen screenReplacing)
    {
        ScreenBaseComponent s = ScreenFlowManager.Instance.FindScreenBaseForScreen(screenReplacing);
        if (s != null)
        {
            return s.SubMenu;
        }
        
        return false;
    }

    public virtual void SetCanvasEnabled(bool enabled)
    {
        if (m_ScreenRoot != null)
        {
            m_ScreenRoot.enabled = enabled;
        }
    }

    private Tweener PlayTweenOnPanel(Vector2 from, Vector2 to, Ease easeType, TweenCallback callbackOnComplete)
    {
        ScreenFlowManager sfm = ScreenFlowManager.Instance;
        if (m_ScreenPanelRect != null && sfm != null)
        {
            // Set at the beginning - from
            m_ScreenPanelRect.anchoredPosition = from;


            // Kill others for this panel
            if (m_CurrentTween != null && !m_CurrentTween.IsComplete())
            {
                m_CurrentTween.Kill(true);
                m_CurrentTween = null;
            }

            Tweener t = DOTween.To(() => { return m_ScreenPanelRect.anchoredPosition; }, curTarg => m_ScreenPanelRect.anchoredPosition = curTarg, to, sfm.m_AnimDuration);
            t.SetEase(easeType);
            if (callbackOnComplete != null)
            {

                t.OnComplete(callbackOnComplete);
            }

            return t;
        }
        return null;
    }

    public virtual void SetupFooterButtons()
    {
        FooterButtonsControl.Hide();
    }

    public virtual void SetupHeader()
    {
        ScreenHeaderControl.SetActive(ShowDefaultScreenHeader);

        if (ShowDefaultScreenHeader)
        {
            ScreenHeaderControl.RefreshText();
        }
    }

    public static void SetupFighterAgeHeightReach(PlayerFighterInfo fighterInfo, TextMeshProUGUI ageText, TextMeshProUGUI heightText, TextMeshProUGUI reachText)
    {
        if (fighterInfo != null)
        {
            Fighter f = fighterInfo.Fighter;

            // Age
            string ageStr = I2.Loc.LocUtils.GetTermTranslationWithParameters("AgeDisplayFormat", new List<string> { f.Age.ToString() }, false);
            I2.Loc.LocUtils.SetTranslatedStringOnUI(ageText, ageStr, true, false);

            // Height & Reach
            if (PlayerData.MetricMeasurement)
            {
                string heightStr = I2.Loc.LocUtils.GetTermTranslationWithParameters("HeightTitleFormatMetric", new List<string> { f.HeightMetric.ToString() }, false);

                I2.Loc.LocUtils.SetTranslatedStringOnUI(heightText, heightStr, true, false);

                string reachStr = I2.Loc.LocUtils.GetTermTranslationWithParameters("ReachTitleFormatMetric", new List<string> { f.ReachMetric.ToString() }, false);
                I2.Loc.LocUtils.SetTranslatedStringOnUI(reachText, reachStr, true, false);
            }
            else
            {
                string heightStr = I2.Loc.LocUtils.GetTermTranslationWithParameters("HeightTitleDisplayFormat", new List<string> { I2.Loc.LocUtils.GetHeightInFeetAndInches(f.Height) }, false);
                I2.Loc.LocUtils.SetTranslatedStringOnUI(heightText, heightStr, true, false);

                string reachStr = I2.Loc.LocUtils.GetTermTranslationWithParameters("ReachTitleFormat", new List<string> { f.Reach.ToString() }, false);
                I2.Loc.LocUtils.SetTranslatedStringOnUI(reachText, reachStr, true, false);
            }
        }
    }

    protected void SetButtonInteractable(Button butt, bool enabled)
    {
        if (butt != null)
        {
            butt.interactable = enabled;
        }
    }

    protected void DoPostFightCleanupSteps(PlayerFighterInfo playerFighter)
    {
        // Remove the fight booking
        if (playerFighter != null)
        {
            PlayerData.PopBookedFight();
        }

        // Do any league fight popups first, and then fight offers for gym fights if any more slots are left
        if (playerFighter != null && playerFighter.NumLeagueFightsRemaining <= 0)
        {
            ScreenFlowManager.Instance.ShowLeagueOffersForFighter(playerFighter, null);
        }
        else if (playerFighter != null && playerFighter.CanTakeFights && playerFighter.DrugBanned == false)
        {
            ScreenFlowManager.Instance.ShowFightOffers(playerFighter, null);
        }
        else
        {
            // Back to main
            ScreenFlowManager.Instance.ShowScreen(EScreen.MAIN);
        }

        // Back to boxing music
        if (MusicManager.Instance != null)
        {
            MusicManager.Instance.PlayTrack(MusicManager.TrackName.MAIN_MENU, false);
        }
    }

    public virtual void PauseForModalScreen()
    {

    }

    public virtual void UnPauseForModalScreen()
    {

    }

    protected void DisableOnScreenButtons()
    {
        StageEnabledButtons buttonsInfo = GetEnabledButtonsForThisStage(TutorialManager.Stage);

        // Remove any non busy buttons
        if (m_ScreenRoot != null && m_ScreenRoot.enabled == true)
        {
            Button[] buttonsOnScreen = gameObject.GetComponentsInChildren<Button>();
            if (buttonsOnScreen != null && buttonsOnScreen.Length > 0)
            {
                int numButtons = buttonsOnScreen.Length;
                for (int buttonIndex = 0; buttonIndex < numButtons; ++buttonIndex)
                {
                    Button but = buttonsOnScreen[buttonIndex];
                    if (but != null)
                    {
                        // It is active, but should it be?
                        if (but.interactable)
                        {
                            if (buttonsInfo != null)
                            {
                                // Has information on which buttons to set active - we only want to 
                                // set stuff that is moved / in this list to active - so we add it 
                                // to our disabled button list every time
                                if (buttonsInfo.ShouldButtonBeEnabled(but) == false)
                                {
                                    but.interactable = false;
                                    m_DisabledButtons.Add(but);
                                }
                            }
                            else    // No buttons to render for this stage so block things out
                            {
                                but.interactable = false;
                                m_DisabledButtons.Add(but);
                            }
                        }
                    }
                }
            }
        }
    }

    public virtual void ApplyTutorialRequirements()
    {
        TutorialManager.ShowHeaderForCurrentStage();
    }

    private StageEnabledButtons GetEnabledButtonsForThisStage(TutorialStage stage)
    {
        if (m_StageEnabledButtons != null)
        {
            for (int stageIndex = 0; stageIndex < m_StageEnabledButtons.Length; ++stageIndex)
            {
                StageEnabledButtons stageInfo = m_StageEnabledButtons[stageIndex];
                if (stageInfo != null)
                {
                    if (stageInfo.m_Stage == stage)
                    {
                        return stageInfo;
                    }
                }
            }
        }
        return null;
    }

    protected void EnableTutorialDisabledButton(Button b)
    {
        // Re-active this button
        if (b != null)
        {
            if (m_DisabledButtons.Contains(b))
            {
                b.interactable = true;
                m_DisabledButtons.Remove(b);
            }
        }
    }

    public virtual void UndoTutorialEffects()
    {
        // Re-active any buttons we disabled earlier
        for (int buttonIndex = 0; buttonIndex < m_DisabledButtons.Count; ++buttonIndex)
        {
            Button b = m_DisabledButtons[buttonIndex];
            if (b != null)
            {
                b.interactable = true;
            }
        }
        m_DisabledButtons.Clear();
    }

    public virtual string GetShareScreenshotText()
    {
        string text = BalanceDatabase.Tweets.GetRandomTextTagForTweet(-1891685407);
        if (text != string.Empty)
        {
            text = I2.Loc.LocUtils.GetTranslationWithDefault("TweetsScreenshots/" + text, false);
        }

        return text;
    }
};
