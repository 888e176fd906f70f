/*
 * Shows the gym overview (facility level, monthly income and cost, sponsor panel and four
 * equipment slots) and runs the equipment picker for one slot. Show fills every panel from
 * PlayerData and BalanceDatabase. Picking a slot hides this screen's canvas and fills the shared
 * scroll list with choices. m_ShowingEquipmentOptions records which of the two views is open, so
 * BackAStep and ShowTeamHistory know whether to close the list first. Choosing an option moves the
 * slot's old item into the spares, charges for a new item if it is not owned, and updates the gym
 * equipment stats.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class GymScreen : ScreenBaseComponent
{
    public TextMeshProUGUI m_CurrentFacilityTypeName;

    public TextMeshProUGUI m_SponsorText;

    public TextMeshProUGUI m_MonthlyCost;
    public TextMeshProUGUI m_MonthlyIncome;

    public Button           m_UpgradeButton;

    public Image            m_Logo;
    public TextMeshProUGUI  m_SponsorName;
    public TextMeshProUGUI  m_SponsorIncome;
    public TextMeshProUGUI  m_SponsorshipMonthsLeft;

    public GameObject       m_SponsorButtonLine;
    public GameObject       m_SponsorButtonPaddingLine;
    public GameObject       m_SponsorIncomeLine;

    /// <summary>
    /// Four rows, matching the fixed loop in FillSlots; the array needs at least four elements, but
    /// null entries are skipped.
    /// </summary>
    public GymSlotUI[]      m_Slots = new GymSlotUI[4];

    public GameObject       m_LinesObj;

    public GameObject       m_EquipmentOptionPrefab;

    public string           m_NoEquipmentTag = "EquipmentNone";
    public string           m_SponsorsTextTag = "SponsorButtonTitle";
    public string			m_AmountTextTag = "GymAmountFormat";
    public string 			m_MonthsLeftFormat = "GymScreenMonthsLeftFormat";
    public string 			m_SponsorIncomeFormat = "GymScreenSponsorIncomeFormat"; 

    [System.Serializable]
    public class GymSlotUI
    {
        public TextMeshProUGUI  m_SlotContents;
        public Button           m_Button;
    };

    /// <summary>
    /// True while the equipment list replaces the slot view. Only SetLinesShowing writes it,
    /// setting it to the opposite of its show argument.
    /// </summary>
    private bool            m_ShowingEquipmentOptions = false;

    #region GUI FLOW

    public override void Show(EScreen screenReplacing)
    {
		// The base call runs first; the remaining steps only fill text and button states from the
		// player's data.
		base.Show(screenReplacing);    

        SetFacilityTypeAndUpgradeButton();
        SetSponsorText();

        I2.Loc.LocUtils.SetTranslatedStringOnUI(m_MonthlyIncome, I2.Loc.LocUtils.GetCostString(PlayerData.MonthlyGymTrainingIncome), true, false);
        I2.Loc.LocUtils.SetTranslatedStringOnUI(m_MonthlyCost, I2.Loc.LocUtils.GetCostString(PlayerData.MonthlyGymCost), true, false);

        FillSlots();
	}
    /// <summary>
    /// Nothing changes when GymLevel is negative or has no entry in the balance data, so the slots
    /// keep their old contents.
    /// </summary>
    void FillSlots()
    {
        int currentLevel = PlayerData.GymLevel;
        if(currentLevel >= 0)
        {
            GymLevel level = BalanceDatabase.GymLevels.GetGymLevel(currentLevel);
            if(level != null)
            {
                var equipmentIDs = PlayerData.GymEquipment;
                // Always four rows; slots beyond the level's NumberOfGymEquipmentSlots are locked.
                // For example, with 2 slots, rows 0 and 1 are clickable and show their item, and
                // rows 2 and 3 are disabled and show the unavailable term.
                for(int i=0;i<4;i++)
                {
                    var ui = m_Slots[i];
                    if(ui != null)
                    {
                        if(ui.m_Button != null)
                        {
                            ui.m_Button.interactable = (level.NumberOfGymEquipmentSlots > i);
                        }

                        // GymEquipment may be shorter than four, so rows past its end are treated
                        // as empty and show m_NoEquipmentTag.
                        GymEquipmentItem item = (i<equipmentIDs.Count) ? BalanceDatabase.GymEquipment.GetGymEquipment(equipmentIDs[i]) : null;
                        string astring = (item != null) ? item.Name : m_NoEquipmentTag;
                        // The locked label overrides any item name, even when an ID is stored for
                        // that row.
                        if (i >= level.NumberOfGymEquipmentSlots)
                        {
                            astring = "UnavailableCoachingSlot";
                        }

                        I2.Loc.LocUtils.SetTranslatedStringOnUI(ui.m_SlotContents, astring, false, false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// The upgrade button is enabled only when the balance data has an entry for GymLevel+1, so the
    /// top level cannot be upgraded.
    /// </summary>
    void SetFacilityTypeAndUpgradeButton()
	{
		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_CurrentFacilityTypeName, BalanceDatabase.GymLevels.GetNameForLevel(PlayerData.GymLevel), false, false);

        GymLevel nextLevel = BalanceDatabase.GymLevels.GetGymLevel(PlayerData.GymLevel+1);
		if(m_UpgradeButton != null)
            m_UpgradeButton.interactable = (nextLevel != null);
	}
    /// <summary>
    /// Toggles between two layouts. With a sponsor, the button lines are hidden and the income line
    /// shows the name, income, months left and logo. With no sponsor, the button lines show and
    /// m_SponsorText gets the format term filled with the "SponsorNone" term. m_SponsorText is only
    /// written in the no-sponsor case.
    /// </summary>
    void SetSponsorText()
    {
        string currentText = "SponsorNone";
        CorporateSponsor currentSponsor = PlayerData.CurrentCorporateSponsor;

        if(currentSponsor != null)
        {
            currentText = currentSponsor.Name;
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_SponsorName, currentText, true, false);
            Utils.SetObjectActive(m_SponsorButtonLine, false);
            Utils.SetObjectActive(m_SponsorButtonPaddingLine, false);
            Utils.SetObjectActive(m_SponsorIncomeLine, true);

            string incomeText = I2.Loc.LocUtils.GetTermTranslationWithParameters(
				m_SponsorIncomeFormat,
                new List<string> {I2.Loc.LocUtils.GetCostString(currentSponsor.Income)},
                false
			);
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_SponsorIncome, incomeText, true, false);

            string monthsLeft = I2.Loc.LocUtils.GetTermTranslationWithParameters(
				m_MonthsLeftFormat,
				new List<string> {PlayerData.SponsorshipMonthsLeft.ToString()},
                false
			);
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_SponsorshipMonthsLeft, monthsLeft, true, false);

            if(m_Logo != null)
                m_Logo.sprite = currentSponsor.GetSponsorLogo();
        }
        else
        {
            string formattedText = I2.Loc.LocUtils.GetTermTranslationWithParameters(
				m_SponsorsTextTag,
				new List<string> {currentText},
                false
			);

            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_SponsorText, formattedText, true, false);

            Utils.SetObjectActive(m_SponsorButtonLine, true);
            Utils.SetObjectActive(m_SponsorButtonPaddingLine, true);
            Utils.SetObjectActive(m_SponsorIncomeLine, false);
        }
    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);
	}

    /// <summary>
    /// Back either closes the equipment list and returns to the slot view, or, when the slot view
    /// is already showing, leaves for the main screen.
    /// </summary>
    void BackAStep()
    {
        if(m_ShowingEquipmentOptions)
        {
            SetLinesShowing(true);
            SharedScrollListManager.Hide(true);
        }
        else
        {
            ScreenFlowManager.Instance.ShowScreen(EScreen.MAIN);
        }
    }
    /// <summary>
    /// The equipment list is closed first so the slot view is restored before the screen change.
    /// </summary>
    void ShowTeamHistory()
    {
        if(m_ShowingEquipmentOptions)
        {
            SetLinesShowing(true);
            SharedScrollListManager.Hide(true);
        }

        ScreenFlowManager.Instance.ShowScreen(EScreen.TEAM_HISTORY);
    }

    public override void SetupFooterButtons()
    {
		FooterButtonsControl.SetDoubleButtons(
            "Back", 
            "TeamHistoryTitle",
			new UnityAction(BackAStep), 
			new UnityAction(ShowTeamHistory), 
			ColourPaletteType.NEGATIVE_BUTTON,
			ColourPaletteType.POSITIVE_BUTTON);
    }

    public void ShowUpgradeScreen()
    {
        ScreenFlowManager.Instance.ShowScreen(EScreen.GYM_UPGRADE);
    }
    public void ShowEquipment()
    {
        // The Equipment button always opens the picker for the first slot.
        SelectEquipmentSlot(0);
    }
    public void ShowSponsorOptions()
    {
        ScreenFlowManager.Instance.ShowGymSponsorsScreen();
    }

    /// <summary>
    /// Switches between the slot view (show true) and the equipment list (show false). The canvas
    /// is disabled while the list is open. The slot rows and the default footer are rebuilt when
    /// showing, or when no slot index is given.
    /// </summary>
    void SetLinesShowing(bool show, int slot_index = -1)
    {
        m_ShowingEquipmentOptions = !show;
        SetCanvasEnabled(show);

        // The default -1 means no specific slot, so the normal footer is restored even when
        // hiding.
        if(show || slot_index == -1)
        {
            FillSlots();
            SetupFooterButtons();
        }
        else
        {
            // A slot index past the end of GymEquipment is read as ID 0.
            int currentEquipment = (PlayerData.GymEquipment.Count > slot_index && slot_index >= 0) ? PlayerData.GymEquipment[slot_index] : 0;
            GymEquipmentItem currentItem = BalanceDatabase.GymEquipment.GetGymEquipment(currentEquipment);
            // The "clear slot" footer is set only when the slot holds a known item; otherwise the
            // footer is left as it was. Clearing moves the item to the spares and then returns to
            // the slot view.
            if(currentItem != null)
            {
                FooterButtonsControl.SetDoubleButtons(
                    "Back",
                    "GymEquipmentClearSlot",
                    new UnityAction(BackAStep),
                    delegate{
                        StoreItemInSlot(slot_index);
                        BackAStep();
                    },
                    ColourPaletteType.NEGATIVE_BUTTON,
                    ColourPaletteType.POSITIVE_BUTTON);
            }
        }
    }

    /// <summary>
    /// Builds a map from group to highest owned level. Example: IDs for group 3 level 1 and group 3
    /// level 2 give {3: 2}. Unknown IDs are ignored, and existing entries are only raised, never
    /// lowered.
    /// </summary>
    void DetermineHighestLevelOfGroupItem(ref Dictionary<int, int> currentGroupLevels, List<int> listToCheck)
    {
        for(int i=0;i<listToCheck.Count;i++)
        {
            GymEquipmentItem item = BalanceDatabase.GymEquipment.GetGymEquipment(listToCheck[i]);
            if(item != null)
            {
                if(!currentGroupLevels.ContainsKey(item.Group) || currentGroupLevels[item.Group] < item.Level)
                {
                    currentGroupLevels[item.Group] = item.Level;
                }
            }
        }
    }

    /// <summary>
    /// Fills the list in a fixed order, with addedItems preventing any ID from appearing twice.
    /// First come the slot's current item and the next level of its group. Then come spare items at
    /// their group's top owned level. Last come items from groups the player owns nothing of. Every
    /// entry except the current item must have MinGymLevel no higher than the gym level.
    /// </summary>
    public void SelectEquipmentSlot(int index)
    {
        int currentLevel = PlayerData.GymLevel;
        if(currentLevel >= 0)
        {
            SetLinesShowing(false, index);

            SharedScrollListManager.Show("EquipmentScreenTitle", true, EScrollRectConfig.WithStandardHeader, true);

            // Read the highest level of equipment for each group
            if(m_EquipmentOptionPrefab != null)
            {
                Dictionary<int, int> maxItemGroupLevels = new Dictionary<int, int>();
                // Both equipped and spare items count, so a group owned only as a spare still
                // counts as owned in the last pass.
                DetermineHighestLevelOfGroupItem(ref maxItemGroupLevels, PlayerData.GymEquipment);
                DetermineHighestLevelOfGroupItem(ref maxItemGroupLevels, PlayerData.SpareGymEquipment);

                HashSet<int> addedItems = new HashSet<int>();

                int currentItemID = (PlayerData.GymEquipment.Count > index && index >= 0) ? PlayerData.GymEquipment[index] : 0;
                GymEquipmentItem currentItem = BalanceDatabase.GymEquipment.GetGymEquipment(currentItemID);
                // The current item and its upgrade are listed only when the slot holds a known
                // item.
                if(currentItem != null)
                {
                    AddOptionForItem(index, currentItemID, true);
                    addedItems.Add(currentItemID);

                    // Do next item up
                    foreach(var item in BalanceDatabase.GymEquipment.Equipment)
                    {
                        if(item.Value != null)
                        {
                            if(!addedItems.Contains(item.Key))
                            {
                                if(item.Value.Group == currentItem.Group)
                                {
                                    // Only the immediate next level is offered. With a level-2
                                    // item equipped, only the level-3 item of that group appears
                                    // here, whether or not it is owned.
                                    if(item.Value.Level == currentItem.Level + 1)
                                    {
                                        if(item.Value.MinGymLevel <= currentLevel)
                                        {
                                            AddOptionForItem(index, item.Key, false);
                                            addedItems.Add(item.Key);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                        
                // Spare equipment that is the highest level of its group
                var spareEquipment = PlayerData.SpareGymEquipment;
                for(int i=0;i<spareEquipment.Count;++i)
                {
                    int spareID = spareEquipment[i];
                    GymEquipmentItem spareItem = BalanceDatabase.GymEquipment.GetGymEquipment(spareID);
                    // The dictionary lookup finds the group because every spare ID was fed into
                    // maxItemGroupLevels above. A lower-level spare is left out when a higher
                    // level of its group is owned.
                    if(!addedItems.Contains(spareID) && (maxItemGroupLevels[spareItem.Group] == spareItem.Level) && (spareItem.MinGymLevel <= currentLevel))
                    {
                        AddOptionForItem(index, spareID, false);
                        addedItems.Add(spareID);
                    }
                }

                // Create the options for items of groups not yet owned
                foreach(var item in BalanceDatabase.GymEquipment.Equipment)
                {
                    // Every item of an unowned group passes this check, not only its first level,
                    // as long as the gym level allows it.
                    if(!addedItems.Contains(item.Key))
                    {
                        if(!maxItemGroupLevels.ContainsKey(item.Value.Group))
                        {
                            if(item.Value.MinGymLevel <= currentLevel)
                            {
                                AddOptionForItem(index, item.Key, false);
                                addedItems.Add(item.Key);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// An item counts as owned when it is the slot's current item or appears in the spares; owned
    /// items are shown as such and are not charged for when picked.
    /// </summary>
    void AddOptionForItem(int index, int itemID, bool currentSelection)
    {
        if(m_EquipmentOptionPrefab != null && SharedScrollListManager.ContentHolder != null)
        {
            var option = SharedScrollListManager.AddNewEntryToList(ref m_EquipmentOptionPrefab, "Entry", true);
            if(option != null)
            {
                var owned = currentSelection || PlayerData.SpareGymEquipment.Contains(itemID);
                
                EquipmentListEntry screen = option.GetComponent<EquipmentListEntry>();
                if(screen != null)
                {
                    screen.SetEquipment(itemID, currentSelection, owned);
                }

                Button button = option.GetComponent<Button>();
                if(button != null)
                {
                    // Clears any listeners already on the entry's button so that only this handler
                    // runs on click.
                    button.onClick.RemoveAllListeners();
                    // Order matters: the slot's old item is moved to the spares before the new one
                    // is placed, and PurchaseItemForSlot then removes the picked ID from the
                    // spares. Picking a spare therefore swaps the two items. The list closes
                    // afterwards.
                    button.onClick.AddListener(delegate{
                        if(!currentSelection)
                            StoreItemInSlot(index);
                        PurchaseItemForSlot(index, itemID, owned);
                        BackAStep();
                    });
                }
            }
        }
    }

    /// <summary>
    /// Only a known item is moved. Its ID joins the spares, the slot is set to 0, and its stats are
    /// taken off the gym totals. An empty or out-of-range slot is left untouched.
    /// </summary>
    void StoreItemInSlot(int index)
    {
        int currentItemID = (PlayerData.GymEquipment.Count > index && index >= 0) ? PlayerData.GymEquipment[index] : 0;
        GymEquipmentItem currentItem = BalanceDatabase.GymEquipment.GetGymEquipment(currentItemID);
        if(currentItem != null)
        {
            PlayerData.SpareGymEquipment.Add(currentItemID);
            PlayerData.GymEquipment[index] = 0;
            PlayerData.GymEquipmentStats.ReduceStats(currentItem.Stats);
        }
    }
    /// <summary>
    /// Adds the item's stats and charges its Price only when it is not owned. The steps below run
    /// even when the ID is unknown.
    /// </summary>
    void PurchaseItemForSlot(int index, int itemID, bool playerOwned)
    {
        GymEquipmentItem item = BalanceDatabase.GymEquipment.GetGymEquipment(itemID);
        if(item != null)
        {
            PlayerData.GymEquipmentStats.AdjustStats(item.Stats);

            if(!playerOwned)
            {
                PlayerData.Spend(
                    EOutgoingsReason.EquipmentPurchaseCost,
                    item.Price);
            }
        }

        // Take the selected equipment out of the spares and place it in the slot
        PlayerData.SpareGymEquipment.RemoveAll(entry => {
            return entry == itemID;
        });

        // When the list is too short the ID is appended at the end. For example, with Count 1 and
        // index 2 it lands at position 1.
        if(PlayerData.GymEquipment.Count > index)
        {
            PlayerData.GymEquipment[index] = itemID;
        }
        else
        {
            PlayerData.GymEquipment.Add(itemID);
        }
    }

	#endregion // GUI FLOW
}
