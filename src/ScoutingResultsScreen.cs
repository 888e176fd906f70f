/*
 * Shows the result of a scouting spend in the shared scroll list. PopulateProspects rolls against
 * the chosen scouting level and generates prospects into the static g_ScoutedProspects. It then
 * charges the level's cost and adds one entry per prospect, or shows a no-results message that
 * leads back to the prospect list. Show rebuilds the scroll list from that same list, and
 * BackToProspects empties it before switching screens. In the RecruitSecondFighter_Results
 * tutorial stage the roll and the count are forced, Back only shows a message, and hiding the
 * screen advances the tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoutingResultsScreen : ScreenBaseComponent
{
    public string m_ProspectsLabel = "ScoutedProspects";
    
    public GameObject m_FighterPrefab;    // The prefab that this spawns in each prospect scroller entry

    private const string DISABLED_MSG = "Tutorial/RecruitFighter_Recruitment_BackDisabled";

    /// <summary>
    /// Static, so the prospects outlive this component; Show re-adds whatever it holds, and only
    /// PopulateProspects and BackToProspects empty it.
    /// </summary>
    public static List<PlayerFighterInfo> g_ScoutedProspects = new List<PlayerFighterInfo>();

    public override bool SubMenu
    {
        get { return true;  }
    }

    // Override the show function
    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);

        // The shared scroller will be opened and closed, as well as populated with stuff at this point
        SharedScrollListManager.Clear();            // Reset at beginning

        // The scroller is opened and titled before entries are added;
        // AddProspectToSharedScrollList adds nothing while the ContentHolder is null.
        SharedScrollListManager.Show(m_ProspectsLabel, false, EScrollRectConfig.WithStandardHeader, true);
        SharedScrollListManager.SetTitleStyle(TextStyleType.EVENT_TITLE);

        if (g_ScoutedProspects.Count > 0)
        {
            for (int prospectIndex = 0; prospectIndex < g_ScoutedProspects.Count; prospectIndex++)
            {
                AddProspectToSharedScrollList(g_ScoutedProspects[prospectIndex]);
            }
        }
    }

    // Override the hide function
    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);

        SharedScrollListManager.Hide(true);

        // Leaving this screen completes the RecruitSecondFighter_Results stage, whichever way the
        // player exits.
        if (TutorialManager.Stage == TutorialStage.RecruitSecondFighter_Results)
        {
            TutorialManager.Advance();
        }
    }

    public void BackToProspects()
    {
        // Cleared before switching screens so a later Show of this screen starts with no leftover
        // prospects.
        g_ScoutedProspects.Clear();

        ScreenFlowManager.Instance.ShowScreen(EScreen.PROSPECT_LIST);
    }

    private void ExitQuery()
    {
        ModalWindow.ShowQuery("ScoutingExitNoRecruitQuery", "No", null, "Yes", new UnityEngine.Events.UnityAction(BackToProspects));
    }

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetLHSButtonFull("Back", ExitQuery, ColourPaletteType.NEGATIVE_BUTTON);
    }

    public void PopulateProspects(int scoutingLevelIndex)	// Index into the balance database's scouting levels
    {
        g_ScoutedProspects.Clear();

        // Grab player prospect stuff
        GymLevel gymLevelInfo = BalanceDatabase.GymLevels.GetGymLevel(PlayerData.GymLevel);
        // If no gym level matches PlayerData.GymLevel, no prospects are generated and no cost is
        // taken, so the list stays empty and the no-results message is shown.
        if (gymLevelInfo != null)
        {
            // How many prospects does the player get?
            ScoutingLevel scoutLevelInfo = BalanceDatabase.ScoutingData.ScoutingLevels[scoutingLevelIndex];
            bool isTutorialStage = TutorialManager.Stage == TutorialStage.RecruitSecondFighter_Results;
            if (scoutLevelInfo != null)
            {
                // Random.value lies in [0,1], so a ChanceOfSuccess of 0.6 passes about 60% of the
                // time; in the tutorial stage the roll is skipped and scouting always succeeds.
                if (isTutorialStage || UnityEngine.Random.value <= scoutLevelInfo.ChanceOfSuccess)
                {
                    int prospectRatingMin = 0;
                    int prospectRatingMax = gymLevelInfo.ProspectMaxTier;

                    Dorm dormLevelInfo = BalanceDatabase.DormLevels.GetDormLevel(PlayerData.DormLevel);
                    if (dormLevelInfo != null)
                    {
                        // Dorm values shift the tier band: gym ProspectMaxTier 3 with dorm
                        // MinTierForGeneration 1 and MaxTierForGeneration 2 gives ratings 1 to 5;
                        // without a matching dorm the band is 0 to ProspectMaxTier.
                        prospectRatingMin += dormLevelInfo.MinTierForGeneration;
                        prospectRatingMax += dormLevelInfo.MaxTierForGeneration;
                    }

                    RivalGym defaultRivalGym = BalanceDatabase.RivalGyms.GetDefaultGym();

                    // Random.Range's int maximum is exclusive, hence the +1: MinScouted 2 and
                    // MaxScouted 4 yield 2, 3 or 4 prospects.
                    int numProspectsToShow = Random.Range(scoutLevelInfo.MinScouted, scoutLevelInfo.MaxScouted + 1);
                    if (isTutorialStage)
                    {
                        numProspectsToShow = scoutLevelInfo.MaxScouted;
                    }

                    // Read once before the loop, with fallbacks of 0.05 and 0.02, and the same
                    // values go to every prospect generated here.
                    float KOChance = BalanceDatabase.GetMiscBalanceFloat(1675576553, 0.05f);
                    float DQChance = BalanceDatabase.GetMiscBalanceFloat(-1875597194, 0.02f);

                    // Generate them one by one
                    for (int i = 0; i < numProspectsToShow; i++)
                    {
                        WeightClassEnums createThisWeightClass = PlayerData.WeightClasses.GetWeightClassForGeneration();
						
						PlayerFighterInfo fighter = FighterGeneration.GenerateScoutedProspect(prospectRatingMin, 
																							  prospectRatingMax,
																							  createThisWeightClass,
																							  defaultRivalGym, 
																							  KOChance, 
																							  DQChance);

                        g_ScoutedProspects.Add(fighter);
                    }
                }
            }

            // Pay the cost
            Analytics.CustomEvent("Scouting", scoutLevelInfo.Cost);
            // The cost is spent whether or not the success roll passed, then the data is saved and
            // the header text refreshed after the spend.
            PlayerData.Spend(EOutgoingsReason.ProspectScoutingCost, scoutLevelInfo.Cost);
            PlayerData.Save();

            ScreenHeaderControl.RefreshText();
        }

        // Add to list or report there were none
        if (g_ScoutedProspects.Count > 0)
        {
            // Each non-null prospect gets a scroll entry; an empty list (failed roll, zero count
            // or no gym level) takes the else branch, whose Confirm runs BackToProspects.
            for (int prospectIndex = 0; prospectIndex < g_ScoutedProspects.Count; prospectIndex++)
            {
                PlayerFighterInfo fighter = g_ScoutedProspects[prospectIndex];
                if (fighter != null)
                {
                    AddProspectToSharedScrollList(fighter);
                }
            }
        }
        else
        {
            // Pop up a little msg window to notify the player.
            ModalWindow.ShowMessage("ScoutingNoResultsMsg", "Confirm", new UnityEngine.Events.UnityAction(BackToProspects), false);
        }
    }
	
    /// <summary>
    /// Helper function to add a prospect to the shared scroll list on this screen.
    /// </summary>
    /// <param name="fighter">Fighter.</param>
    private void AddProspectToSharedScrollList(PlayerFighterInfo fighter)
    {
        // Adds nothing if the fighter, the ContentHolder or the prefab is missing, and skips setup
        // if the spawned entry has no ProspectInfoListEntry.
        if (fighter != null && SharedScrollListManager.ContentHolder != null && m_FighterPrefab != null)
        {
            GameObject fighterListEntryObj = SharedScrollListManager.AddNewEntryToList(ref m_FighterPrefab, "prospect", true);
            if (fighterListEntryObj != null)
            {
                ProspectInfoListEntry fighterListEntry = fighterListEntryObj.GetComponent<ProspectInfoListEntry>();
                if (fighterListEntry != null)
                {
                    fighterListEntry.SetUpFighterInfo(fighter, false);
                }
            }
        }
    }

    private void ShowButtonDisabledMessage()
    {
        ModalWindow.ShowMessage(DISABLED_MSG, "Confirm", null, false);
    }

    public override void ApplyTutorialRequirements()
    {
        if (TutorialManager.Stage == TutorialStage.RecruitSecondFighter_Results)
        {
            // In the results tutorial stage Back only explains that it is disabled, so the player
            // cannot leave through ExitQuery.
            FooterButtonsControl.SetLHSButtonFull("Back", ShowButtonDisabledMessage, ColourPaletteType.NEGATIVE_BUTTON);
        }
    }
}
