/*
 * Lists the player's objectives in the shared scroll list and returns to whichever screen opened
 * it. Show records where to return, resets the option selection to the first entry and fills the
 * list with the current objectives. ShowCompleted swaps the list to finished objectives. Each row
 * is built from the prefab and handed its objective.
 */
#region USINGS
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
#endregion

public class ObjectivesScreen : ScreenBaseComponent 
{
    #region DATA
    public TripleButtonOptionsContainer m_Options;

    public GameObject m_ObjectivePrefab;

    /// <summary>
    /// Changed only when the screen is opened from the month-end or main screen, so coming back
    /// from any other screen keeps the earlier exit target.
    /// </summary>
    private EScreen m_ReturnScreen = EScreen.MAIN;      //Where we should go if we get an Exit() event...
    #endregion

    #region CALLBACKS
    public override bool SubMenu
    {
        get
        {
            // Counts as a sub-menu only while the exit target is the month-end screen.
            return m_ReturnScreen == EScreen.MONTH_END_MAIN_SCREEN;
        }
    }
	///----------------------------
    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);

        if ((screenReplacing == EScreen.MONTH_END_MAIN_SCREEN) || (screenReplacing == EScreen.MAIN))
        {
            m_ReturnScreen = screenReplacing;
        }

        SharedScrollListManager.Show(string.Empty, true, EScrollRectConfig.Objectives, true);

        if (m_Options != null)
        {
            // Both the initial and current selection go back to the first option on every Show.
            m_Options.m_InitialSelected = 0;
            m_Options.m_CurrentSelected = 0;
            m_Options.RefreshSelectionColour();
        }

        ShowCurrent(true);
    }
	
	///--------------------------
	public override void Hide(EScreen screenReplacingThis)
	{
        base.Hide (screenReplacingThis);

		SharedScrollListManager.Hide(true);
	}

	///--------------------------------------------
    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetLHSButtonFull("Back", Exit, ColourPaletteType.NEGATIVE_BUTTON);
    }
    #endregion

    #region STATE FUNCTIONALITY
	///-------------------------------
	void SetButtonState(Button butt, bool interactable)
	{
		if (butt != null)
		{
			butt.interactable = interactable;
		}
	}

    public void ShowCurrent(bool animate)
    {
        //Display current objectives
        SharedScrollListManager.Clear();
        
        List<ObjectiveData> objectives = PlayerData.Objectives.ObjectivesList;
        
        // Null slots in the objectives list are skipped, so they produce no row.
        for (int i = 0; i < objectives.Count; i++)
        {
            if (objectives[i] != null)
            {
                AddObjectiveEntry(objectives[i].Objective, animate);
            }
        }
    }
	
	///---------------------------
	public void ShowCompleted()
    {
        SharedScrollListManager.Clear();
        
        List<EObjective> formerObjectives = PlayerData.Objectives.CompletedObjectives;
        
        for (int i = 0; i < formerObjectives.Count; i++)
        {
            // Completed objectives are stored as plain enum values, so there is nothing to
            // null-check, and rows appear without animation.
            AddObjectiveEntry(formerObjectives[i], false);
        }
    }
    #endregion
    
    #region FUNCTIONALITY
    void AddObjectiveEntry(EObjective obj, bool animate)
    {
        // A missing prefab, row or ObjectiveListEntry component silently leaves that objective
        // out.
        if (m_ObjectivePrefab != null)
        {
            GameObject newEntry = SharedScrollListManager.AddNewEntryToList(ref m_ObjectivePrefab, "obj", animate);
            if (newEntry != null)
            {
                ObjectiveListEntry objectiveEntry = newEntry.GetComponent<ObjectiveListEntry>();
                if (objectiveEntry != null)
                {
                    objectiveEntry.SetObjective(obj);
                }
            }
        }
    }

	///----------------
    void Exit()
    {
        // Goes to the main screen unless Show recorded the month-end screen.
        ScreenFlowManager.Instance.ShowScreen(m_ReturnScreen);
    }
	#endregion
}
