/*
 * Shows the player's current dorm level beside the next one and lets them upgrade or downgrade it.
 * Refresh looks up PlayerData.DormLevel and the level above it in BalanceDatabase and fills the
 * two DormInfo panels. Upgrade and CancelCurrent only open a confirmation query; ActuallyUpgrade
 * and ActuallyCancelCurrent check the level again before spending and changing it. Leaving through
 * Back regenerates prospects when the level rose during the visit, then opens the prospect list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using UnityEngine.Analytics;

/// <summary>
/// UI references for one dorm panel; m_Holder turns the whole panel on or off.
/// </summary>
[System.Serializable]
public class DormInfo
{
    public TextMeshProUGUI m_Name;
    public TextMeshProUGUI m_Desc;
    public TextMeshProUGUI m_NumProspects;
    public TextMeshProUGUI m_MonthlyCost;
    public TextMeshProUGUI m_UpgradeCost;

    public GameObject m_Holder;
}

public class GymDormsScreen : ScreenBaseComponent
{
    //This string tag will be used if to display no dorm if m_CurrentDorm is null
    public string m_NoNameTag = "DormNameNone";
    public string m_NoDescTag = "DormNameNoneDesc";
    public string m_NoUpgradeNameTag = "DormNameNoUpgrade";
    public string m_CantAffordFormat = "DormUpgradeCantAfford";
    public string m_UpgradeQueryFormat = "DormUpgradeQuery";
    public string m_DowngradeQueryFormat = "DormDowngradeQuery";

    //The dorm that we currently have
    public DormInfo m_CurrentDorm = new DormInfo();

    //Upgrade dorm
    public DormInfo m_UpgradeDorm = new DormInfo();


    public Button m_CancelButton;
    public Button m_UpgradeButton;


    //A bool to be set to true when the dorm level is increased so we know whether to call GenerateProspects()
    private bool m_DormLevelIncreased = false;

    public override bool SubMenu
    {
        get { return true; }
    }


    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);

        // Refresh runs before the flag is cleared, so every visit starts with no upgrade recorded.
        Refresh();
        m_DormLevelIncreased = false;
    }

    public void Refresh()
    {
        // GetDormLevel is expected to return null for a level that doesn't exist. The current
        // panel is always shown, with the no-dorm tags when there's no dorm, and the upgrade panel
        // and button only appear when a next level exists.
        Dorm curDorm = BalanceDatabase.DormLevels.GetDormLevel(PlayerData.DormLevel);
        Dorm upgradeToDorm = BalanceDatabase.DormLevels.GetDormLevel(PlayerData.DormLevel + 1);
        SetupDorm(m_CurrentDorm, curDorm, m_NoNameTag, m_NoDescTag, true);
        SetupDorm(m_UpgradeDorm, upgradeToDorm, m_NoUpgradeNameTag, string.Empty, upgradeToDorm != null);

        SetButtonActive(m_CancelButton, curDorm != null);
        SetButtonActive(m_UpgradeButton, upgradeToDorm != null);
    }

    private void SetButtonActive(Button but, bool enabledState)
    {
        if (but != null)
        {
            but.gameObject.SetActive(enabledState);
        }
    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);
    }

    private void Exit()
    {
        //Generate the Prospects here if the dorm level is added
        if (m_DormLevelIncreased)
        {
            PlayerData.Instance.GenerateProspects(false);
        }

        ScreenFlowManager.Instance.ShowScreen(EScreen.PROSPECT_LIST);
    }

    /// <summary>
    /// A missing dorm falls back to the given tags, zero costs and "0" prospects; the cost and
    /// count strings are passed with the true flag.
    /// </summary>
    private void SetupDorm(DormInfo info, Dorm dorm, string noNameTag, string noNameDescTag, bool activeHolder)
    {
        if (info != null)
        {
            Utils.SetObjectActive(info.m_Holder, activeHolder);

            string name = dorm != null ? dorm.Name : noNameTag;
            string desc = dorm != null ? dorm.Desc : noNameDescTag;
            string monthlyCost = dorm != null ? LocUtils.GetCostString(dorm.MonthlyCost) : LocUtils.GetCostString(0);
            string upgradeCost = dorm != null ? LocUtils.GetCostString(dorm.UpgradeCost) : LocUtils.GetCostString(0);
            string numProspectsString = dorm != null ? dorm.NumberOfFighters.ToString() : "0";

            LocUtils.SetTranslatedStringOnUI(info.m_Name, name, false, false);
            LocUtils.SetTranslatedStringOnUI(info.m_Desc, desc, false, false);
            LocUtils.SetTranslatedStringOnUI(info.m_MonthlyCost, monthlyCost, true, false);
            LocUtils.SetTranslatedStringOnUI(info.m_UpgradeCost, upgradeCost, true, false);
            LocUtils.SetTranslatedStringOnUI(info.m_NumProspects, numProspectsString, true, false);
        }
    }

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetLHSButtonFull("Back", Exit, ColourPaletteType.NEGATIVE_BUTTON);
    }
    
    /// <summary>
    /// The affordability test is strict: with cost 500 and balance 500 the can't-afford message
    /// shows, with a shortfall of 0; with balance 300 the shortfall is 200.
    /// </summary>
    public void Upgrade()
    {
        Dorm upgradeToDorm = BalanceDatabase.DormLevels.GetDormLevel(PlayerData.DormLevel + 1);

        if (upgradeToDorm != null)
        {
            int upgradeCost = upgradeToDorm.UpgradeCost;

            if (upgradeCost < PlayerData.BankBalance)
            {
                List<Pair<string, string>> parameters = new List<Pair<string, string>>();
                parameters.Add(new Pair<string, string>("upgradeName", upgradeToDorm.Name));
                parameters.Add(new Pair<string, string>("cost", LocUtils.GetCostString(upgradeCost)));
                string queryString = LocUtils.GetTermTranslationWithParameters(m_UpgradeQueryFormat, parameters, false);
                ModalWindow.ShowQuery(queryString, "No", null, "Confirm", ActuallyUpgrade);
            }
            else
            {

                List<Pair<string, string>> parameters = new List<Pair<string, string>>();
                parameters.Add(new Pair<string, string>("upgradeName", upgradeToDorm.Name));

                string shortfall = LocUtils.GetCostString(upgradeCost - PlayerData.BankBalance);
                parameters.Add(new Pair<string, string>("shortBy", shortfall));

                string queryString = LocUtils.GetTermTranslationWithParameters(m_CantAffordFormat, parameters, false);
                ModalWindow.ShowQuery(queryString, "Confirm", null, "OpenInvestmentScreen", OpenInvestmentScreen);


            }
        }
    }

    /// <summary>
    /// The complete on the confirmation ATTEMPT to upgrade the dorms
    /// </summary>
    private void ActuallyUpgrade()
    {
        // Looks up the next level and checks the balance again when the player confirms, instead
        // of relying on the earlier query.
        Dorm upgradeToDorm = BalanceDatabase.DormLevels.GetDormLevel(PlayerData.DormLevel + 1);

        if (upgradeToDorm != null)
        {
            int upgradeCost = upgradeToDorm.UpgradeCost;
            if (upgradeCost < PlayerData.BankBalance)
            {
                // Recorded so Exit regenerates prospects for the higher level.
                m_DormLevelIncreased = true;
                PlayerData.Spend(EOutgoingsReason.DormUpgradeCost, upgradeCost);
                PlayerData.DormLevel++;

                Analytics.CustomEvent("Dorm", PlayerData.DormLevel);

                Refresh();

                ScreenHeaderControl.RefreshText();
            }
        }
    }

    private void OpenInvestmentScreen()
    {
        ScreenFlowManager.Instance.ShowInvestmentScreen();
    }

    /// <summary>
    /// Downgrading costs half the current level's UpgradeCost with integer division, e.g. 1001
    /// gives 500.
    /// </summary>
    public void CancelCurrent()
    {
        Dorm currentToCancel = BalanceDatabase.DormLevels.GetDormLevel(PlayerData.DormLevel);

        if (currentToCancel != null)
        {
            int cost = currentToCancel.UpgradeCost / 2;

            List<Pair<string, string>> parameters = new List<Pair<string, string>>();
            parameters.Add(new Pair<string, string>("cost", LocUtils.GetCostString(cost)));
            string queryString = LocUtils.GetTermTranslationWithParameters(m_DowngradeQueryFormat, parameters, false);
            ModalWindow.ShowQuery(queryString, "No", null, "Confirm", ActuallyCancelCurrent);
        }
    }

    private void ActuallyCancelCurrent()
    {
        Dorm currentToCancel = BalanceDatabase.DormLevels.GetDormLevel(PlayerData.DormLevel);

        if (currentToCancel == null)
            return;

        // Worked out the same way as in CancelCurrent, so the amount charged matches the amount
        // shown in the query.
        int cost = currentToCancel.UpgradeCost / 2;

        PlayerData.Spend(EOutgoingsReason.DormUpgradeCost, cost);
        PlayerData.DormLevel--;
        Analytics.CustomEvent("Dorm", PlayerData.DormLevel);
        Refresh();

        ScreenHeaderControl.RefreshText();

        //Remove the extra prospects which need to go
        PlayerData.RemoveExtraDormProspects();
    }

}
