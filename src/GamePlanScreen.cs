/*
 * Runs the pre-fight game plan screen, where the player picks a fight intensity, a preferred fight
 * location and two preferred techniques. SetupFighters stores the fighters and the bout agreement
 * and fills the button labels and descriptions. Show then reads the current button selections back
 * into m_IntensityLevel and m_FightLocationPreference. Choosing a technique slot opens the shared
 * scroll list filled by ShowTechniquesList, and clicking an entry writes its ID into m_Techniques
 * before HideTechniques closes the list. The fight footer button passes every choice to
 * ScreenFlowManager.ShowRoundScreen, and Hide clears the fighter references and moves the tutorial
 * forward or back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using I2.Loc;
using TMPro;
using System;

public class GamePlanScreen : ScreenBaseComponent
{
    /// <summary>
    /// Passed as the entry name to SharedScrollListManager.AddNewEntryToList in AddTechniqueEntry:
    /// technique type 0 gets STRIKING_TECHNIQUE and every other type gets SUBMISSION_TECHNIQUE.
    /// </summary>
    private const string STRIKING_TECHNIQUE = "Striking";
    private const string SUBMISSION_TECHNIQUE = "Submission";

    public TextMeshProUGUI m_CurrentIntensity;
    public TextMeshProUGUI m_CurrentStyle;
    public TextMeshProUGUI m_CurrentTechniqueOne;
    public TextMeshProUGUI m_CurrentTechniqueTwo;

    /// <summary>
    /// Matched by index to m_IntensityStrings, since SetupFighters reads m_IntensityStrings[i] for
    /// each description slot, so that list must have at least as many entries as this array.
    /// </summary>
    public TextMeshProUGUI[] m_IntensityDescriptions = new TextMeshProUGUI[3];
    /// <summary>
    /// Slot i gets the description of the EFightLocationPreference value whose number is i.
    /// </summary>
    public TextMeshProUGUI[] m_GamePlanDescriptions = new TextMeshProUGUI[3];
    /// <summary>
    /// One description per technique slot; RefreshTechniques writes them only when this array has
    /// at least two entries.
    /// </summary>
    public TextMeshProUGUI[] m_TechniqueDescriptions = new TextMeshProUGUI[2];

    public TripleButtonOptionsContainer m_Tabs;
    public TripleButtonOptionsContainer m_Buttons;
    public TripleButtonOptionsContainer m_FightLocationButtons;
    public TripleButtonOptionsContainer m_PreferredTechniqueButtons;
    public TripleButtonOptionsContainer m_TechniqueTypesControl;

    /// <summary>
    /// Index into m_IntensityStrings, cast to EFightIntensity when the round starts;
    /// RefreshSelectedButtons overwrites it from m_Buttons and Reset sets it back to 1.
    /// </summary>
    [Range(0, 2)]
    public int m_IntensityLevel = 1;
    public List<string> m_IntensityStrings = new List<string> { "GamePlanIntensityLow", "GamePlanIntensityNormal", "GamePlanIntensityHigh" };
    
    public GameObject[] m_SectionHolders = new GameObject[3];
    
    public GameObject m_TechniquePrefab = null;

    /// <summary>
    /// One help tag per tab, read by HelpTextTag through m_Tabs.m_CurrentSelected, so it needs an
    /// entry for every tab index.
    /// </summary>
    public string[] m_HelpText = new string[3];

    public ColourPaletteType m_FightButtonColour = ColourPaletteType.FIGHT_BUTTON;
    public string m_FightButtonTitle = "FightButtonTitle";

    //The game objects to disable when the scroll view is showing
    public GameObject[] m_ObjectsToHideWhenShowingList = null;
    public GameObject[] m_ObjectsToShowWhenShowingList = null;

    /// <summary>
    /// Set by SetupFighters and cleared by Hide; ShowTechniquesList and ProgressToNextScreen rely
    /// on them being set in between.
    /// </summary>
    private PlayerFighterInfo m_PlayerFighter = null;
    private Fighter m_Opponent = null;
    private BoutAgreement m_Agreement = null;

    /// <summary>
    /// SetupFighters never assigns this, so the last choice carries over between visits until Reset
    /// restores Standing.
    /// </summary>
    private EFightLocationPreference m_FightLocationPreference;

    /// <summary>
    /// Technique IDs for slot 0 and slot 1; an ID with no matching technique in BalanceDatabase
    /// displays as "GamePlanNone".
    /// </summary>
    private int[] m_Techniques = new int[2];

    public override bool SubMenu
    {
        get { return true; }
    }

    public override bool ShowDefaultScreenHeader
    {
        get { return false; }
    }

    public override string HelpTextTag
    {
        get { return m_HelpText[m_Tabs.m_CurrentSelected]; }
    }


    /// <summary>
    /// Must run before the screen is used, since technique listing and starting the round read the
    /// references stored here.
    /// </summary>
    public void SetupFighters(PlayerFighterInfo playerFighter, Fighter opp, BoutAgreement agreement)
    {
        m_PlayerFighter = playerFighter;
        m_Opponent = opp;
        m_Agreement = agreement;

        if (m_Buttons != null)
        {
            // The stored level is saved before SetData rebuilds the intensity buttons, then
            // reselected, so a previous choice stays selected.
            int curSelected = m_IntensityLevel;
            m_Buttons.SetData(string.Empty, m_IntensityStrings, true);
            m_Buttons.SelectButton(curSelected);

            //Setup the descriptions
            for (int i = 0; i < m_IntensityDescriptions.Length; i++)
            {
                TextMeshProUGUI descText = m_IntensityDescriptions[i];
                if (descText != null)
                {
                    // The description tag is the intensity tag plus "Desc", e.g.
                    // "GamePlanIntensityLow" becomes "GamePlanIntensityLowDesc", translated with
                    // the player fighter's gender flag.
                    string tag = m_IntensityStrings[i] + "Desc";
                    LocUtils.SetTranslatedStringOnUI(descText, tag, false, playerFighter.IsFemaleFighter());
                }
            }
        }

        if (m_Tabs != null)
        {
            // The screen always opens on the first tab.
            m_Tabs.SelectButton(0);
            m_Tabs.RefreshSelectionColour();
        }

        if (m_FightLocationButtons != null)
        {
            // The enum value is used directly as a button index, so the button order must match
            // the order of EFightLocationPreference.
            m_FightLocationButtons.SelectButton((int)m_FightLocationPreference);

            //Setup the style descriptions
            for (int i = 0; i < m_GamePlanDescriptions.Length; i++)
            {
                TextMeshProUGUI descTextUgui = m_GamePlanDescriptions[i];
                if (descTextUgui != null)
                {
                    // The enum name plus "Desc" is the tag, e.g. Standing gives "StandingDesc".
                    string name = Enum.GetName(typeof(EFightLocationPreference), (EFightLocationPreference)i);
                    LocUtils.SetTranslatedStringOnUI(descTextUgui, name + "Desc", false, false);
                }
            }
        }

        RefreshTechniques();
    }


    /// <summary>
    /// Activates only the section holder whose index equals the selected tab and hides the rest,
    /// then runs the tutorial check.
    /// </summary>
    public void RefreshTabSelection()
    {
        if (m_Tabs != null)
        {
            int curTab = m_Tabs.m_CurrentSelected;
            for(int i = 0, holdersLen = m_SectionHolders.Length; i < holdersLen; ++i)
            {
                Utils.SetObjectActive(m_SectionHolders[i], i == curTab);
            }

            DoTutorialCheck();
        }
    }

    /// <summary>
    /// Rebuilds the two preferred-technique buttons and labels from the IDs in m_Techniques. A slot
    /// whose ID matches no technique shows "GamePlanNone" and the "GamePlanNoTechniqueSelectedDesc"
    /// description.
    /// </summary>
    public void RefreshTechniques()
    {
        if (m_PreferredTechniqueButtons != null)
        {
            List<string> names = new List<string>() { GetNameForTechnique(m_Techniques[0]), GetNameForTechnique(m_Techniques[1]) };
            m_PreferredTechniqueButtons.SetData("GamePlanPreferredTechniques", names, true);
            m_PreferredTechniqueButtons.SetNumButtonsEnabled(2);

            // The names are localisation terms, either a technique's Name or "GamePlanNone",
            // translated here for the current-technique labels.
            LocUtils.SetTranslatedStringOnUI(m_CurrentTechniqueOne, names[0], true, false);
            LocUtils.SetTranslatedStringOnUI(m_CurrentTechniqueTwo, names[1], true, false);

            //Show the description of the techniques too
            if (m_TechniqueDescriptions.Length >= 2)
            {
                for (int i = 0; i < m_Techniques.Length; i++)
                {
                    Technique tech = BalanceDatabase.Techniques.GetTechniqueFromID(m_Techniques[i]);
                    if (tech != null)
                    {
                        LocUtils.SetTranslatedStringOnUI(m_TechniqueDescriptions[i], tech.Description, false, false);
                    }
                    else
                    {
                        LocUtils.SetTranslatedStringOnUI(m_TechniqueDescriptions[i], "GamePlanNoTechniqueSelectedDesc", false, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the technique's name term, or "GamePlanNone" when BalanceDatabase has no technique
    /// with that ID.
    /// </summary>
    private string GetNameForTechnique(int techID)
    {
        Technique tech = BalanceDatabase.Techniques.GetTechniqueFromID(techID);
        if(tech != null)
        {
            return tech.Name;
        }
        return "GamePlanNone";
    }
    
    /// <summary>
    /// Re-enables the canvas that Hide turned off and syncs both fields from the button state.
    /// SetHiddenObjectsActive(true) restores the normal page in case the technique list had been
    /// left open.
    /// </summary>
    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);

        Canvas thisCanvas = GetComponent<Canvas>();
        if(thisCanvas != null)
        {
            thisCanvas.enabled = true;
        }

        RefreshSelectedButtons();
        RefreshFightLocationDescription();

        SetHiddenObjectsActive(true);
    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);

        Canvas thisCanvas = GetComponent<Canvas>();
        if (thisCanvas != null)
        {
            thisCanvas.enabled = false;
        }

        // Cleared so a later visit must call SetupFighters again before the round can start.
        m_PlayerFighter = null;
        m_Opponent = null;
        m_Agreement = null;

        // Leaving for FIGHT_IN_ROUND completes the game plan tutorial stage; leaving for any other
        // screen steps the tutorial back.
        if(TutorialManager.Stage == TutorialStage.GamePlan)
        {
			if(screenReplacingThis == EScreen.FIGHT_IN_ROUND)
			{
				TutorialManager.Advance();
			}
			else
			{
				TutorialManager.Retreat();
			}
            
        }
    }

    private void ShowListObjs(GameObject[] objs, bool show)
    {
        if (objs != null)
        {
            for (int i = 0; i < objs.Length; ++i)
            {
                if (objs[i] != null)
                {
                    objs[i].SetActive(show);
                }
            }
        }
    }

    /// <summary>
    /// True shows the normal page objects and hides the list-only ones; false does the reverse
    /// while the technique list is open.
    /// </summary>
    private void SetHiddenObjectsActive(bool active)
    {
        ShowListObjs(m_ObjectsToHideWhenShowingList, active);

        ShowListObjs(m_ObjectsToShowWhenShowingList, !active);
    }


    private void ProgressToNextScreen()
    {
        ScreenFlowManager.Instance.ShowRoundScreen(m_PlayerFighter, m_Opponent, m_Agreement, (EFightIntensity)m_IntensityLevel, m_FightLocationPreference, m_Techniques);
    }

    private void GoBackToTaleOfTheTape()
    {
        Singleton<ScreenFlowManager>.Instance.ShowTaleOfTheTape(m_Agreement, true);
    }

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetDoubleButtons("TaleOfTheTape", m_FightButtonTitle,GoBackToTaleOfTheTape,  ProgressToNextScreen, ColourPaletteType.NEGATIVE_BUTTON, m_FightButtonColour);

    }


    /// <summary>
    /// Copies the selected intensity button index into m_IntensityLevel and shows that intensity's
    /// translated name.
    /// </summary>
    public void RefreshSelectedButtons()
    {
        if (m_Buttons != null)
        {
            m_IntensityLevel = m_Buttons.m_CurrentSelected;

            //Refresh the details on intensity
            LocUtils.SetTranslatedStringOnUI(m_CurrentIntensity, m_IntensityStrings[m_IntensityLevel], false, false);
        }
        
    }

    public void RefreshFightLocationDescription()
    {
        if (m_FightLocationButtons != null)
        {
            // Button index cast to the enum, the reverse of the mapping in SetupFighters.
            m_FightLocationPreference = (EFightLocationPreference)m_FightLocationButtons.m_CurrentSelected;
        }

        LocUtils.SetTranslatedStringOnUI(m_CurrentStyle, Enum.GetName(typeof(EFightLocationPreference), m_FightLocationPreference), true, false);
    }

    /// <summary>
    /// An index outside 0..1 changes nothing, but the list is still closed.
    /// </summary>
    private void SetNewTechniqueOnIndex(int index, int tech)
    {
        if (index >= 0 && index < 2)
        {
            m_Techniques[index] = tech;
        }

        HideTechniques();
    }

    /// <summary>
    /// Shared by the list's Back button and by every entry click. The footer is set up again
    /// because ShowTechniquesList replaced it with a single Back button.
    /// </summary>
    private void HideTechniques()
    {
        //Hide the techniques list and show all normal parts again
        SharedScrollListManager.Hide(true);
        SetHiddenObjectsActive(true);
        SetupFooterButtons();   //reset the footer buttons

        RefreshTechniques();
    }

    /// <summary>
    /// Returns the type of the first technique list that contains the slot's current ID. If no list
    /// contains it or the index is out of range, it falls back to Striking, so a cleared slot opens
    /// on the striking tab.
    /// </summary>
    private ETechniqueType GetTypeOfTechniqueSelected(int index)
    {
        if (index >= 0 && index < m_Techniques.Length)
        {
            foreach (KeyValuePair<ETechniqueType, List<Technique>> pair in BalanceDatabase.Techniques.Techniques)
            {
                List<Technique> listOfTechs = pair.Value;
                for (int i = 0; i < listOfTechs.Count; i++)
                {
                    if (m_Techniques[index] == listOfTechs[i].ID)
                    {
                        return pair.Key;
                    }
                }
            }
        }
        return ETechniqueType.Striking;
    }

    /// <summary>
    /// Opens the shared list on the tab matching the slot's current technique, then fills it with
    /// the techniques the player's fighter can use. The technique already held by the other slot is
    /// left out, so one technique can't fill both slots. m_PlayerFighter must already be set by
    /// SetupFighters.
    /// </summary>
    public void ShowTechniquesList(int index)
    {
        //Show the list of moves
        SharedScrollListManager.Show("GamePlanScreenListTitle", false, EScrollRectConfig.TechniquesList, false);
        SetHiddenObjectsActive(false);

       
        if (m_TechniqueTypesControl != null)
        {
            m_TechniqueTypesControl.m_CurrentSelected = (int)GetTypeOfTechniqueSelected(index);
            m_TechniqueTypesControl.RefreshSelectionColour();  
        }

        // The other slot: index 0 checks slot 1 and any other index checks slot 0.
        int otherIndex = index == 0 ? 1 : 0;
        //Populate the list of techniques
        Fighter playerFighter = m_PlayerFighter.Fighter;
        if (playerFighter != null)
        {
            foreach (KeyValuePair<ETechniqueType, List<Technique>> pair in BalanceDatabase.Techniques.Techniques)// go thru list by submissions, strikes etc. etc.
            {
                List<Technique> listOfTechs = pair.Value;
                for (int i = 0; i < listOfTechs.Count; i++)
                {
                    if (listOfTechs[i].FightCanUseTechnique(playerFighter, false, true) && (m_Techniques[otherIndex] != listOfTechs[i].ID))
                    {
                        AddTechniqueEntry(index, pair.Key, listOfTechs[i]);
                    }
                }
            }

            RefreshActiveTechniques();//shows only one list at a time, so only the active one will be shown

            playerFighter = null;
        }

        // Replaces the footer with a single Back button that closes the list without changing the
        // slot.
        FooterButtonsControl.SetLHSButtonFull("Back", HideTechniques, ColourPaletteType.NEGATIVE_BUTTON);

    }

    //Show just the active list not the others
    public void RefreshActiveTechniques()
    {
        // Activates only the children of the list content whose name equals the selected type's
        // enum name, so one technique type is visible at a time, then scrolls back to the top.
        if (SharedScrollListManager.ContentHolder != null && m_TechniqueTypesControl != null)
        {
            ETechniqueType techType = (ETechniqueType)m_TechniqueTypesControl.m_CurrentSelected;
            string name = Enum.GetName(typeof(ETechniqueType), techType);

            for (int i = 0; i < SharedScrollListManager.ContentHolder.transform.childCount; i++)
            {
                Transform child = SharedScrollListManager.ContentHolder.transform.GetChild(i);
                if (child != null)
                {
                    child.gameObject.SetActive(child.name == name);
                }
            }
            SharedScrollListManager.ScrollToTop();
        }
    }

    private void AddTechniqueEntry(int index, ETechniqueType techType, Technique tech)
    {
        // Ground strikes are never offered, even when the fighter can use them.
        if (techType == ETechniqueType.StrikingGround)
            return;//dont allow ground strikes

        if (m_TechniquePrefab != null && SharedScrollListManager.ContentHolder != null && tech != null && m_PlayerFighter != null)
        {
            GameObject listObj = SharedScrollListManager.AddNewEntryToList(ref m_TechniquePrefab, techType == 0 ? STRIKING_TECHNIQUE : SUBMISSION_TECHNIQUE, true);
            if (listObj != null)
            {
                GamePlanListEntry entryComp = listObj.GetComponent<GamePlanListEntry>();
                if (entryComp != null)
                {
                    entryComp.SetTechnique(tech, m_PlayerFighter.IsFemaleFighter());
                }

                Button listObjButton = listObj.GetComponent<Button>();
                if (listObjButton)
                {
                    // Any listener already on the button is removed, so a click runs only this
                    // entry's handler.
                    listObjButton.onClick.RemoveAllListeners();
                    int techID = tech.ID;//copy it locally so the delegate keeps this technique's id
                    listObjButton.onClick.AddListener(() => { SetNewTechniqueOnIndex(index, techID); });
                }

                //Change the colour of the button
                PalleteSwapComponent palleteSwap = listObj.GetComponent<PalleteSwapComponent>();
                if (palleteSwap != null)
                {
                    // The technique already in this slot is shown with the positive colour and
                    // every other entry with the standard colour.
                    if (tech.ID == m_Techniques[index])
                    {
                        palleteSwap.SetPaletteType(ColourPaletteType.POSITIVE_BUTTON, false);
                    }
                    else
                    {
                        palleteSwap.SetPaletteType(ColourPaletteType.STANDARD_BUTTON_OPAQUE, false);
                    }
                }

            }
        }

    }

    /// <summary>
    /// Static entry point that finds the screen registered for FIGHT_GAME_PLAN and restores its
    /// defaults; the cast assumes that screen is a GamePlanScreen.
    /// </summary>
    public static void ResetOptions()
    {
        GamePlanScreen gps = (GamePlanScreen)ScreenFlowManager.Instance.FindScreenBaseForScreen(EScreen.FIGHT_GAME_PLAN);
        if (gps != null)
        {
            gps.Reset();
        }
    }

    /// <summary>
    /// Restores the defaults: Standing location, intensity 1 (normal), and ID 0 in both technique
    /// slots. Both the current and initial button selections are set, so the restored choices show
    /// on the next visit.
    /// </summary>
    private void Reset()
    {
        m_FightLocationPreference = EFightLocationPreference.Standing;
        m_IntensityLevel = 1;

        if (m_Buttons != null)
        {
            m_Buttons.SetData(string.Empty, m_IntensityStrings, true);
            m_Buttons.m_CurrentSelected = 1;
            m_Buttons.m_InitialSelected = 1;
        }

        if (m_FightLocationButtons != null)
        {
            m_FightLocationButtons.m_CurrentSelected = 0;
            m_FightLocationButtons.m_InitialSelected = 0;
            m_FightLocationButtons.RefreshSelectionColour();
        }

        m_Techniques[0] = 0;
        m_Techniques[1] = 0;
    }
}
