/*
 * Lists generated coach candidates for hiring in the shared scroll list, with Back and Refresh in
 * the footer. The candidates are kept in m_ProspectiveCoaches between opens. The two flags decide
 * whether Show generates a fresh set and whether Hide discards the cached one. Hide resets both
 * flags to true, so any change lasts for one trip only. To keep the list across a visit to another
 * screen, call SetClearOnHide(false) before leaving and SetRepopulateOnOpen(false) after the Hide
 * and before the next Show.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class HireCoachesScreen : ScreenBaseComponent
{
    private const string DISABLED_MSG = "Tutorial/HireCoach_CoachList_BackDisabled";

    public GameObject       m_CoachPrefab;

    public string           m_CoachesTitleLabel = "CoachHiringTitle";

    private List<Coach>     m_ProspectiveCoaches = new List<Coach>(); 

    private bool            m_RepopulateOnOpen = true;
    private bool            m_ClearOnHide = true;

    #region GUI FLOW

    public override bool SubMenu { get { return true; } }

    public override void Show(EScreen screenReplacing)
    {
		base.Show(screenReplacing);

        SharedScrollListManager.Show(m_CoachesTitleLabel, false, EScrollRectConfig.WithStandardHeader, true);
        SharedScrollListManager.SetTitleStyle(TextStyleType.EVENT_TITLE);

        // A new set is generated when asked for or when nothing is cached. Otherwise the cached
        // coaches are re-added as list entries without being regenerated.
        if(m_RepopulateOnOpen || m_ProspectiveCoaches.Count == 0)
        {
            PopulateCoaches();
        }
        else
        {
            for(int i=0;i<m_ProspectiveCoaches.Count;++i)
            {
                AddCoachToSharedScrollList(m_ProspectiveCoaches[i]);
            }
        }
        
        if(TutorialManager.Stage == TutorialStage.CoachList)
        {
            // Add in a pointer for the tutorial
            TutorialPointerControl.Instance.SetTargetForPointer(TutorialPointer.Down, SharedScrollListManager.ScrollRectTransform);
        }
	}

    public void RemoveCoach(Coach coachToRemove)
    {
        m_ProspectiveCoaches.Remove(coachToRemove);
    }

    public void SetRepopulateOnOpen(bool repop) { m_RepopulateOnOpen = repop; }
    public void SetClearOnHide(bool clear) { m_ClearOnHide = clear; }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);

        SharedScrollListManager.Hide(true);

        if(m_ClearOnHide)
        {
            m_ProspectiveCoaches.Clear();
        }

        // Both flags return to their defaults after every hide.
        m_RepopulateOnOpen = true;
        m_ClearOnHide = true;
    }

    public void BackToCoaches()
    {
        m_ClearOnHide = true;
        ScreenFlowManager.Instance.ShowScreen(EScreen.MAIN);
    }

    
    public override void SetupFooterButtons()
    {
		// The full-width Back button is set first, and then the double-button layout with Refresh
		// is applied.
		FooterButtonsControl.SetLHSButtonFull(
            "Back", 
            new UnityAction(BackToCoaches),
            ColourPaletteType.NEGATIVE_BUTTON);

		FooterButtonsControl.SetDoubleButtons(
			"Back", 
			"CoachHiringRefresh",
			new UnityAction(BackToCoaches), 
			new UnityAction(RefreshCoaches), 
			ColourPaletteType.NEGATIVE_BUTTON,
			ColourPaletteType.POSITIVE_BUTTON);
    }

    // Coaching
    private void RefreshCoaches()
    {
        SharedScrollListManager.Clear();
        SharedScrollListManager.ScrollToTop();
        m_ProspectiveCoaches.Clear();
        PopulateCoaches();
    }
    /// <summary>
    /// The number of candidates comes from the current gym level's NumProspectiveCoaches. When the
    /// level is missing, none are generated. Each coach is generated with a tier between 0 and the
    /// player's maximum tier, then added to both the list and the cache.
    /// </summary>
    public void PopulateCoaches()
    {
        int numCoaches = 0;

        GymLevel gymLevel = BalanceDatabase.GymLevels.GetGymLevel(PlayerData.GymLevel);
        if(gymLevel != null)
        {
            numCoaches = numCoaches + gymLevel.NumProspectiveCoaches;
        }

        if(numCoaches > 0)
        {
            int maxLevel = PlayerData.GetMaxGeneratedCoachTier();

            for(int i=0;i<numCoaches;i++)
            {
                Coach coach = CoachGeneration.GenerateCoach(0, maxLevel, PlayerData.GymLevel);
                AddCoachToSharedScrollList(coach);
                m_ProspectiveCoaches.Add(coach);
            }
        }
    }
    /// <summary>
    /// Returns null when the coach, the list holder or the prefab is missing. The entry receives
    /// this screen along with the coach.
    /// </summary>
    private RectTransform AddCoachToSharedScrollList(Coach coach)
    {
        if(coach != null && SharedScrollListManager.ContentHolder != null && m_CoachPrefab != null)
        {
            var obj = SharedScrollListManager.AddNewEntryToList(ref m_CoachPrefab, "coach", true);
            if(obj != null)
            {
                CoachInfoHiringListEntry infoComponent = obj.GetComponent<CoachInfoHiringListEntry>();
                // Initialize the components necessary.
                if(infoComponent != null) 
                {
                    infoComponent.SetupCoachInfo(coach, this);
                }
                return obj.GetComponent<RectTransform>();
            }
        }

        return null;
    }
    private void ShowButtonDisabledMessage()
    {
        ModalWindow.ShowMessage(
			DISABLED_MSG,
            "Confirm",
            null,
            false);
    }
    /// <summary>
    /// During the coach-list tutorial stage the Back button only shows a message, so the player
    /// cannot leave the list.
    /// </summary>
    public override void ApplyTutorialRequirements()
    {
        if(TutorialManager.Stage == TutorialStage.CoachList)
        {
            base.ApplyTutorialRequirements();

            FooterButtonsControl.SetLHSButtonFull(
                "Back", 
                new UnityAction(ShowButtonDisabledMessage),
                ColourPaletteType.NEGATIVE_BUTTON);
        }
    }
	#endregion // GUI FLOW
}
