/*
 * Shows the recruitment list in the shared scroll list: fighters returning from injury followed by
 * prospects, or injured fighters via PopulateInjured. Each entry is instantiated from a prefab by
 * AddProspectToSharedScrollList and filled through ProspectInfoListEntry. Show also labels the
 * current dorm level, and the footer offers Back to the main screen and Scout, which opens the
 * scouting screen at most once per month. During two tutorial stages Back only shows a message,
 * and hiding the screen in either stage advances the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using I2.Loc;
using TMPro;

public class ProspectsScreen : ScreenBaseComponent
{
	// GameObjects
	public GameObject m_FighterPrefab = null;
    public GameObject m_ReturneePrefab = null;
	
	// Scouting
	public string m_ProspectsLabel = "Prospects";
	public string m_ScoutLabel = "ScoutForProspects";
	public int m_ScoutingCost = 2000;
    
    const string DORMS_FORMAT = "DormButtonFormat";
    public string m_NoDormTag = "DormNameNone";
    public TextMeshProUGUI m_CurrentDorm;

    public TripleButtonOptionsContainer m_Tabs;
    const string DISABLED_MSG = "Tutorial/RecruitFighter_Recruitment_BackDisabled";

    public override bool SubMenu
    {
        get { return true; }
    }


	public override void Show( EScreen screenReplacing )
	{
		base.Show( screenReplacing );
        SharedScrollListManager.Show(string.Empty, false, EScrollRectConfig.Recruitment, true);
        PopulateProspects();

        // Two tab buttons are enabled and the first is selected on every Show, because the list
        // above is always rebuilt with prospects.
        if (m_Tabs != null)
        {
            m_Tabs.SetNumButtonsEnabled(2);
            m_Tabs.SelectButton(0);
        }

        Dorm level = BalanceDatabase.DormLevels.GetDormLevel(PlayerData.DormLevel);
        List<string> values = new List<string>();
        // With no dorm level data, the no-dorm term is passed as the format parameter in place of
        // a dorm name.
        if(level != null)
        {
            values.Add(level.Name);
        }
        else
        {
            values.Add(m_NoDormTag);
        }
        string arg = LocUtils.GetTermTranslationWithParameters(DORMS_FORMAT, values);
        LocUtils.SetTranslatedStringOnUI(m_CurrentDorm, arg);
	}

    public void ShowWeightClassChangeScreen()
    {
        Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.CHANGE_WEIGHTCLASSES);
    }

	public override void Hide( EScreen screenReplacingThis )
	{
		base.Hide( screenReplacingThis );
        SharedScrollListManager.Hide(true);

        // Hiding in either recruitment tutorial stage advances the tutorial once per Hide.
        if (TutorialManager.Stage == TutorialStage.Recruit_Screen ||
            TutorialManager.Stage == TutorialStage.RecruitSecondFighter_Recruitment)
        {
            TutorialManager.Advance();
        }
	}

	public void BackToFighters()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.MAIN );
	}

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetDoubleButtons("Back", "ScoutButton", BackToFighters, ScoutForProspects, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
    }

    public void PopulateProspects()
    {
        SharedScrollListManager.Clear();

        // Returning fighters are added first with the returnee prefab, so they sit above all
        // prospects.
        for (int i = 0; i < PlayerData.Fighters.Count; i++)
        {
            PlayerFighterInfo fighter = PlayerData.Fighters[i];
            if (null != fighter &&
                fighter.ReturningFromInjury)
            {
                AddProspectToSharedScrollList(fighter, true, true);
            }
        }

        // In the first recruitment tutorial stage the pointer targets the list itself.
        if (TutorialManager.Stage == TutorialStage.Recruit_Screen)
        {
            Singleton<TutorialPointerControl>.Instance.SetTargetForPointer(TutorialPointer.Down, SharedScrollListManager.ScrollRectTransform);
        }

        for (int i = 0; i < PlayerData.Prospects.Count; i++)
        {
            PlayerFighterInfo fighter = PlayerData.Prospects[i];
            if (null != fighter)
            {
                AddProspectToSharedScrollList(fighter, false, false);
            }
        }
    }

    /// <summary>
    /// Lists only employed fighters with injury months left, using the normal fighter prefab
    /// because returningFromInjury is false.
    /// </summary>
    public void PopulateInjured()
    {
        SharedScrollListManager.Clear();

        List<PlayerFighterInfo> fighters = PlayerData.Fighters;
        for(int i = 0; i < fighters.Count; i++)
        {
            if(fighters[i] != null &&
               fighters[i].MonthsOfInjuryRemaining > 0)
            {
                AddProspectToSharedScrollList(fighters[i], true, false);
            }
        }
    }

    /// <summary>
    /// The returnee prefab is used only when the entry is both an employee and returning. Returns
    /// the entry's RectTransform, or null when the fighter, list holder or prefab is missing or no
    /// entry was created; an entry without ProspectInfoListEntry is still added, just unfilled.
    /// </summary>
    private RectTransform AddProspectToSharedScrollList(PlayerFighterInfo fighter, bool isEmployee, bool returningFromInjury)
    {
        GameObject prefab = (returningFromInjury == true && isEmployee == true) ? m_ReturneePrefab : m_FighterPrefab;
        if (null != fighter &&
            null != SharedScrollListManager.ContentHolder &&
            null != prefab)
        {
            GameObject newEntry = SharedScrollListManager.AddNewEntryToList(ref prefab, "prospect", true);
            if (null != newEntry)
            {
                ProspectInfoListEntry entry = newEntry.GetComponent<ProspectInfoListEntry>();
                if (null != entry)
                {
                    entry.SetUpFighterInfo(fighter, isEmployee);
                }

                return newEntry.GetComponent<RectTransform>();
            }
        }
        return null;
    }

	public void ScoutForProspects()
	{
		// PlayerData.ScoutedThisMonth limits scouting to once a month; a repeat attempt shows a
		// message instead of the scouting screen.
		if( PlayerData.ScoutedThisMonth )
		{
			ModalWindow.ShowMessage("ScoutingAlreadyScoutedMsg", "Confirm", null, false);
		}
		else
		{
			Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.SCOUTING_SPEND_SCREEN);
		}
	}

    public void ShowDormsScreen()
    {
        Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.GYM_DORMS_UPGRADE);
    }

    void ShowButtonDisabledMessage()
    {
        ModalWindow.ShowMessage(DISABLED_MSG, "Confirm", null, false);
    }

    public override void ApplyTutorialRequirements()
    {
        // First stage: only Back is set, and it shows the disabled message. Second stage: Scout
        // stays live while Back is blocked and the list's buttons are made non-interactable.
        if(TutorialManager.Stage == TutorialStage.Recruit_Screen)
        {
            base.ApplyTutorialRequirements();
            DisableOnScreenButtons();
            FooterButtonsControl.SetLHSButtonFull("Back", ShowButtonDisabledMessage, ColourPaletteType.NEGATIVE_BUTTON);
        }
        else if(TutorialManager.Stage == TutorialStage.RecruitSecondFighter_Recruitment)
        {
            base.ApplyTutorialRequirements();
            DisableOnScreenButtons();
            FooterButtonsControl.SetDoubleButtons("Back", "ScoutButton", ShowButtonDisabledMessage, ScoutForProspects, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
            SharedScrollListManager.SetButtonsInListInteractable(false);
        }
    }
}
