/*
 * Lets the player pick a scouting level and start scouting. Show fills the triple button with one
 * cost string per entry in ScoutingLevels, in index order. Because of that order, the button's
 * m_CurrentSelected is also the level index that RefreshTextFromButtons displays and Scout passes
 * to ScreenFlowManager.ScoutForProspects. In the RecruitSecondFighter_ScoutSpend tutorial stage,
 * Back only shows a message and scouting advances the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using I2.Loc;

public class ScoutingSpendScreen : ScreenBaseComponent
{
    public TripleButtonOptionsContainer m_Buttons;

	public TextMeshProUGUI m_CostName;
	public TextMeshProUGUI m_MinFind;
	public TextMeshProUGUI m_MaxFind;
	public TextMeshProUGUI m_ChanceOfFind;

    private const string DISABLED_MSG = "Tutorial/AnotherFighter_ScoutSpend_BackDisabled";

    public override bool SubMenu
    {
        get { return true; }
    }

    // Use this for initialization
    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);

        // Populate with prices
        if (m_Buttons != null)
        {
            List<string> unscoutedFightersStrings = new List<string>();

            for (int priceIndex = 0; priceIndex < BalanceDatabase.ScoutingData.ScoutingLevels.Count; ++priceIndex)
            {
                unscoutedFightersStrings.Add(LocUtils.GetCostString(BalanceDatabase.ScoutingData.ScoutingLevels[priceIndex].Cost));
            }
            m_Buttons.SetData(string.Empty, unscoutedFightersStrings, true);
        }

        // Fills the labels for whichever option is selected as the screen opens.
        RefreshTextFromButtons();
    }

    // Override the hide function
    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);
    }

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetDoubleButtons("Back", "ScoutButton", Exit, Scout, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
    }

    private void Exit()
    {
        ScreenFlowManager.Instance.ShowScreen(EScreen.PROSPECT_LIST);
    }

	public void RefreshTextFromButtons()
	{
		// Only the upper bound is checked; an index past the last level leaves the labels as they
		// were.
		if ( m_Buttons != null && m_Buttons.m_CurrentSelected < BalanceDatabase.ScoutingData.ScoutingLevels.Count )
		{
			ScoutingLevel master = BalanceDatabase.ScoutingData.ScoutingLevels[m_Buttons.m_CurrentSelected];
			if (master != null)
			{
				// Field value display
				LocUtils.SetTranslatedStringOnUI( m_MinFind, master.MinScouted.ToString(), true, false);
				LocUtils.SetTranslatedStringOnUI( m_MaxFind, master.MaxScouted.ToString(), true, false);

				LocUtils.SetTranslatedStringOnUI( m_CostName, master.Name, true, false);	// Bit cheeky, but probably ok for now
				
				// ChanceOfSuccess is passed as a 0 to 1 fraction to be formatted as a percentage.
				LocUtils.SetTranslatedStringOnUI( m_ChanceOfFind, LocUtils.GetPercentageStringFromZeroToOne( master.ChanceOfSuccess ), true, false);
			}
		}
	}

    private void Scout()
    {
        if (m_Buttons != null)
        {
            // An out-of-range selection does nothing: no tutorial advance, no scouting, and
            // ScoutedThisMonth is left unchanged.
            if (m_Buttons.m_CurrentSelected < BalanceDatabase.ScoutingData.ScoutingLevels.Count)
            {
                // Move on in tutorial
                if (TutorialManager.Stage == TutorialStage.RecruitSecondFighter_ScoutSpend)
                {
                    // Advanced before ScoutForProspects runs, so the stage has already moved on
                    // when the scouting flow starts.
                    TutorialManager.Advance();
                }

                // Start the scouting procedures
                ScreenFlowManager.Instance.ScoutForProspects(m_Buttons.m_CurrentSelected);
                // Set only after scouting was started for a valid level.
                PlayerData.ScoutedThisMonth = true;
            }
        }
    }

    private void ShowButtonDisabledMessage()
    {
        ModalWindow.ShowMessage(DISABLED_MSG, "Confirm", null, false);
    }

    public override void ApplyTutorialRequirements()
    {
        if (TutorialManager.Stage == TutorialStage.RecruitSecondFighter_ScoutSpend)
        {
            // Just back to list on back button
            FooterButtonsControl.SetDoubleButtons("Back", "ScoutButton", ShowButtonDisabledMessage, Scout, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
        }
    }
}
