/*
 * Previews and buys the next gym level. Show writes the next level's name and description, the
 * gains in fighters, coaches and equipment slots, and the monthly and upgrade costs. The Upgrade
 * footer button checks the tutorial gate and the bank balance, then opens either a confirmation
 * query or a shortfall message. Confirming runs ActuallyUpgrade, which pays, raises
 * PlayerData.GymLevel and returns to the gym screen. The price of moving up is read from the
 * current level's UpgradeCost, not from the next level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class GymUpgradeScreen : ScreenBaseComponent
{
    public TextMeshProUGUI m_UpgradeName;
    public TextMeshProUGUI m_UpgradeDesc;
    
    public TextMeshProUGUI m_NumFighters;
    public TextMeshProUGUI m_NumCoaches;
    public TextMeshProUGUI m_NumEquipmentSlots;

    public TextMeshProUGUI m_CurrentCost;
    public TextMeshProUGUI m_MonthlyCost;
    public TextMeshProUGUI m_UpgradeCost;

    public string   m_ImprovedAmountTextTag = "GymAmountImprovedFormat";
    public string   m_UpgradeButtonTag = "GymScreenUpgradeButton";
    public string   m_CantAffordMessage = "GymUpgradeCantAfford";
    public string   m_ConfirmationQuery = "GymUpgradeConfirmationQuery";
    
    /// <summary>
    /// Marks this as a sub-menu screen for the base screen handling.
    /// </summary>
    public override bool SubMenu { get { return true; } }

    #region GUI FLOW

    public override void Show(EScreen screenReplacing)
    {
		base.Show(screenReplacing);     
        SetFacilityTypeAndUpgradeButton();
        SetText();
	}
    void SetFacilityTypeAndUpgradeButton()
	{
		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_UpgradeName, BalanceDatabase.GymLevels.GetNameForLevel(PlayerData.GymLevel + 1), false, false);
		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_UpgradeDesc, BalanceDatabase.GymLevels.GetDescForLevel(PlayerData.GymLevel + 1), false, false);
	}

    void SetText()
    {
        GymLevel currentLevel = BalanceDatabase.GymLevels.GetGymLevel(PlayerData.GymLevel);
        GymLevel nextLevel = BalanceDatabase.GymLevels.GetGymLevel(PlayerData.GymLevel + 1);

        // At the top level there is no next entry, so none of the figures are written and the
        // fields keep their previous text.
        if(currentLevel != null && nextLevel != null)
        {
            // Fighters
            int currentFighters = currentLevel.NumberOfFighters;
            int nextFighters = nextLevel.NumberOfFighters;
            // Each row shows the difference between the levels. For example, 8 fighters now and 12
            // next fills the format with "4", displayed as "+ 4". The "+ " prefix is added even
            // when the difference is 0.
            string fighterNumber = I2.Loc.LocUtils.GetTermTranslationWithParameters(
				m_ImprovedAmountTextTag,
				new List<string> {(nextFighters - currentFighters).ToString()},
                false
			);
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_NumFighters, "+ " + fighterNumber, true, false);

            // Coaches
            int currentCoaches = currentLevel.NumberOfCoaches;
            int nextCoaches = nextLevel.NumberOfCoaches;
            
            string coachNumber = I2.Loc.LocUtils.GetTermTranslationWithParameters(
				m_ImprovedAmountTextTag,
				new List<string> {(nextCoaches - currentCoaches).ToString()},
                false
			);
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_NumCoaches, "+ " + coachNumber, true, false);

            // Equipment Slots
            int currentEqSlots = currentLevel.NumberOfGymEquipmentSlots;
            int nextEqSlots = nextLevel.NumberOfGymEquipmentSlots;
            string eqSlotNumber = I2.Loc.LocUtils.GetTermTranslationWithParameters(
				m_ImprovedAmountTextTag,
				new List<string> {(nextEqSlots - currentEqSlots).ToString()},
                false
			);
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_NumEquipmentSlots, "+ " + eqSlotNumber, true, false);

            // Costs
            int currentCost = currentLevel.MonthlyCost;
            int nextCost = nextLevel.MonthlyCost;
            // The current level holds the price of moving up from it.
            int upgradeCost = currentLevel.UpgradeCost;
            
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_CurrentCost, I2.Loc.LocUtils.GetCostString(currentCost), true, false);
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_MonthlyCost, I2.Loc.LocUtils.GetCostString(nextCost), true, false);
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_UpgradeCost, I2.Loc.LocUtils.GetCostString(upgradeCost), true, false);
        }
    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);
	}

    void Exit()
    {
        ScreenFlowManager.Instance.ShowScreen(EScreen.GYM);
    }

    public override void SetupFooterButtons()
    {
		FooterButtonsControl.SetDoubleButtons(
			"Back", 
            m_UpgradeButtonTag,
			new UnityAction(Exit), 
			new UnityAction(Upgrade), 
			ColourPaletteType.NEGATIVE_BUTTON,
			ColourPaletteType.POSITIVE_BUTTON);
    }

    void Upgrade()
    {
        // While the tutorial has not unlocked upgrades, only a message is shown and no balance
        // check takes place.
        if(!TutorialManager.GymUpgradesUnlocked)
        {
            ModalWindow.ShowMessage("Tutorial/CantUpgradeGymYetMsg", "Confirm", null, false);
            return;
        }

        GymLevel currentLevel = BalanceDatabase.GymLevels.GetGymLevel(PlayerData.GymLevel);
        GymLevel nextLevel = BalanceDatabase.GymLevels.GetGymLevel(PlayerData.GymLevel + 1);

        if(currentLevel != null && nextLevel != null)
        {
            // The balance may equal the cost exactly. The query lists the new level's name, the
            // increase in monthly cost and the one-off price.
            if(PlayerData.BankBalance >= currentLevel.UpgradeCost)
            {
                List<Pair<string, string>> parameters = new List<Pair<string, string>>();
                parameters.Add(new Pair<string, string>("upgradeName", BalanceDatabase.GymLevels.GetNameForLevel(PlayerData.GymLevel + 1)));
                string costDifference = I2.Loc.LocUtils.GetCostString(nextLevel.MonthlyCost - currentLevel.MonthlyCost);
                parameters.Add(new Pair<string, string>("monthCostDifference", costDifference));
                parameters.Add(new Pair<string, string>("upgradeCost", I2.Loc.LocUtils.GetCostString(currentLevel.UpgradeCost)));

                string message = I2.Loc.LocUtils.GetTermTranslationWithParameters(
                    m_ConfirmationQuery,
                    parameters,
                    false
                );

                ModalWindow.ShowQuery(message, 
                    "No", null, 
                    "Yes", new UnityAction(ActuallyUpgrade));
            }
            else
            {
                List<Pair<string, string>> parameters = new List<Pair<string, string>>();
                parameters.Add(new Pair<string, string>("upgradeName", BalanceDatabase.GymLevels.GetNameForLevel(PlayerData.GymLevel + 1)));
                // The shortfall is the cost minus the balance. For example, a price of 5000 with
                // 3200 in the bank shows 1800. The second button offers to open the investment
                // screen.
                string cost = I2.Loc.LocUtils.GetCostString(currentLevel.UpgradeCost - PlayerData.BankBalance);
                parameters.Add(new Pair<string, string>("shortBy", cost));

                string message = I2.Loc.LocUtils.GetTermTranslationWithParameters(
                    m_CantAffordMessage,
                    parameters,
                    false
                );

                ModalWindow.ShowQuery(message, 
                    "Confirm", null,
                    "OpenInvestmentScreen", new UnityAction(OpenInvestmentScreen));
            }
        }
    }

    void OpenInvestmentScreen()
    {
        ScreenFlowManager.Instance.ShowInvestmentScreen();
    }

    /// <summary>
    /// Reached only through the Yes button of the query that Upgrade opens after confirming that
    /// both levels exist and the balance covers the price. The balance is not checked again here.
    /// </summary>
    void ActuallyUpgrade()
    {
        GymLevel currentLevel = BalanceDatabase.GymLevels.GetGymLevel(PlayerData.GymLevel);
        if(currentLevel != null)
        {
            PlayerData.Spend(
                EOutgoingsReason.GymUpgradeCost,
                currentLevel.UpgradeCost);
			// The level is raised after paying, so the objectives call receives the new level.
			PlayerData.GymLevel++;

			PlayerData.ObjectivesUpgradedGym(PlayerData.GymLevel);

            // All player fighters get a happiness boost upon upgrade
            PlayerData.ModifyAllPlayerFightersHappiness(BalanceDatabase.GetMiscBalanceFloat(-1501326746, 0.5f));
        }

        // Returns to the gym screen even when the level lookup fails and nothing was bought.
        ScreenFlowManager.Instance.ShowScreen(EScreen.GYM);
    }
	#endregion // GUI FLOW
}
