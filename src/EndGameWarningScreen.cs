/*
 * Fills an end-of-season warning panel with the months left, a losing amount and the current bank
 * balance, then projects a closing bank balance. The projection takes the current balance, removes
 * the player's monthly costs for the remaining months and adds the estimated bout profits up to
 * year end. Confirming the screen returns to the month-end main screen.
 */
using UnityEngine;
using TMPro;

public class EndGameWarningScreen : ScreenBaseComponent 
{
    public TextMeshProUGUI m_MonthsTilEnd;
    public TextMeshProUGUI m_LosingAmount;
    public TextMeshProUGUI m_CurBankBalance;
    public TextMeshProUGUI m_ProjectedBoutIncome;
    public PalleteSwapComponent m_BoutIncomeColour;
    public TextMeshProUGUI m_ProjectedBankBalance;

    /// <summary>
    /// losingAmount is only displayed; it does not feed into the projected balance.
    /// </summary>
    public void SetData(int monthsTilEnd,int losingAmount,int curBankBalance)
    {
        I2.Loc.LocUtils.SetTranslatedStringOnUI(m_MonthsTilEnd, monthsTilEnd.ToString(), true, false);
        I2.Loc.LocUtils.SetTranslatedStringOnUI(m_LosingAmount, I2.Loc.LocUtils.GetCostString(losingAmount), true, false);

        I2.Loc.LocUtils.SetTranslatedStringOnUI(m_CurBankBalance, I2.Loc.LocUtils.GetCostString(curBankBalance), true, false);

        // Either branch lowers the projection by the size of the outgoings. For example, 3 months
        // at 500 gives 1500, so balance 10000 becomes 8500; a product of -1500 also gives 8500.
        int projectedBankBalance = curBankBalance;
        int monthlyOutgoings = monthsTilEnd * PlayerData.MonthlyCosts;

        if (monthlyOutgoings < 0)
        {
            projectedBankBalance += monthlyOutgoings;
        }
        else
        {
            projectedBankBalance -= monthlyOutgoings;
        }

        int boutIncome = PlayerData.EstimatedBoutProfitsUntilYearEnd;

        I2.Loc.LocUtils.SetTranslatedStringOnUI(m_ProjectedBoutIncome, I2.Loc.LocUtils.GetCostString(boutIncome), true, false);

        if (m_BoutIncomeColour != null)
        {
            m_BoutIncomeColour.SetPaletteType(boutIncome > 0 ? ColourPaletteType.NEGATIVE_TEXT : ColourPaletteType.POSITIVE_TEXT);
        }

        // The displayed projection is the cost-adjusted balance plus bout income, e.g. 8500 + 2000
        // = 10500. The adjusted balance itself is not stored.
        I2.Loc.LocUtils.SetTranslatedStringOnUI(m_ProjectedBankBalance, I2.Loc.LocUtils.GetCostString(projectedBankBalance + boutIncome), true, false);
    }

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetRHSButtonFull("Confirm", Exit, ColourPaletteType.POSITIVE_BUTTON);
    }

    void Exit()
    {
        ScreenFlowManager.Instance.ShowScreen(EScreen.MONTH_END_MAIN_SCREEN);
    }
}
