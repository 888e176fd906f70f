/*
 * Lets the player choose a loan amount and a repayment period, previews the end date and payments,
 * and takes out the loan. Show reads three amounts, three periods in months and three interest
 * rates from balance data, fills both option containers and draws the preview. The interest rate
 * follows the period choice, not the amount choice. CalculateTotalPayment is shared by the preview
 * and TakeLoan, so both use the same rounded total; m_GameOverVersion, set through
 * SetGameOverVersion, decides where the screen exits to.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class LoanScreen : ScreenBaseComponent
{
    public TripleButtonOptionsContainer m_LoanAmountButtons;
    public TripleButtonOptionsContainer m_PaymentPeriodButtons;

    public TMPro.TextMeshProUGUI m_PaymentsEndDate;
    public TMPro.TextMeshProUGUI m_MonthlyPayment;
    public TMPro.TextMeshProUGUI m_TotalPayment;

    public string m_LoanAmountPrefix = "LoanAmount";
    public string m_LoanPeriodPrefix = "LoanPeriod";
    public string m_LoanInterestPrefix = "LoanInterest";
    public string m_LoanPeriodFormat = "LoanScreenPeriodFormat";

    public string m_LoanAmountsTitle = "LoanScreenAmountsTitle";
    public string m_LoanPeriodsTitle = "LoanScreenPeriodsTitle";
    public string m_TakeLoanTitle = "LoanScreenTakeLoanTitle";

    private int[] m_LoanAmounts = new int[3];
    private int[] m_LoanPeriods = new int[3];
    /// <summary>
    /// Rate for each period option as a fraction, added to 1 to scale the amount; 0.1 adds a tenth.
    /// </summary>
    private float[] m_InterestRates = new float[3];

    /// <summary>
    /// Screen to return to on a normal exit, captured in Show.
    /// </summary>
    private EScreen m_ScreenReplaced = EScreen.MAIN;

    private bool m_GameOverVersion;
    public void SetGameOverVersion(bool gameOver)
    {
        m_GameOverVersion = gameOver;
    }

    public override void Show(EScreen screenReplacing)
    { 
        base.Show(screenReplacing);

        //Get balances from database
        m_LoanAmounts[0] = BalanceDatabase.GetMiscBalanceInt(523552681, 100);
        m_LoanAmounts[1] = BalanceDatabase.GetMiscBalanceInt(523552682, 100);
        m_LoanAmounts[2] = BalanceDatabase.GetMiscBalanceInt(523552683, 100);

        m_LoanPeriods[0] = BalanceDatabase.GetMiscBalanceInt(724586336, 12);
        m_LoanPeriods[1] = BalanceDatabase.GetMiscBalanceInt(724586337, 12);
        m_LoanPeriods[2] = BalanceDatabase.GetMiscBalanceInt(724586338, 12);

        m_InterestRates[0] = BalanceDatabase.GetMiscBalanceFloat(478828311, 0.1f);
        m_InterestRates[1] = BalanceDatabase.GetMiscBalanceFloat(478828312, 0.1f);
        m_InterestRates[2] = BalanceDatabase.GetMiscBalanceFloat(478828313, 0.1f);

        m_ScreenReplaced = screenReplacing;

        SetupLoanAmounts();
        SetupLoanPeriods();
        RefreshCurrentTotalsAndEndPoint();
    }
    
    private void SetupLoanAmounts()
    {
        if (m_LoanAmountButtons != null)
        {
            List<string> optionsValue = new List<string>();
            for(int i = 0; i<3; i++)
            {
                optionsValue.Add(LocUtils.GetCostString(m_LoanAmounts[i]));
            }
            m_LoanAmountButtons.SetData(m_LoanAmountsTitle,optionsValue, true);
        }
    }

    private void SetupLoanPeriods()
    {
        if(m_PaymentPeriodButtons != null)
        {
            //Setup string there
            List<string> options = new List<string>();

            //Will be populated per option
            List<string> tags = new List<string>() { string.Empty, string.Empty };

            for (int i = 0; i < 3; i++)
            {
                tags[0] = LocUtils.ConvertMonthsToMonthsAndYears(m_LoanPeriods[i]);
                tags[1] = LocUtils.GetPercentageStringFromZeroToOne(m_InterestRates[i]);
                options.Add(LocUtils.GetTermTranslationWithParameters(m_LoanPeriodFormat, tags));
            }

            m_PaymentPeriodButtons.SetData(m_LoanPeriodsTitle,options, true);
        }
    }

    /// <summary>
    /// Depends on Show having filled m_LoanPeriods, since the selected period indexes it directly.
    /// </summary>
    public void RefreshCurrentTotalsAndEndPoint()
    {
        if(m_PaymentPeriodButtons != null)
        {
            //Ensure the table is loaded before updating our end date
            int selectedPeriod = m_PaymentPeriodButtons.m_CurrentSelected;
            int numMonths = m_LoanPeriods[selectedPeriod];

            // Example: with current month 11 and an 18-month period, numYears is 1 and the
            // remainder 6, giving month 17, which wraps to month 5 two years on. The check against
            // 13 treats months as running from 1 to 12.
            int numYears = numMonths / 12;
            int numMonthRemainder = numMonths - numYears * 12;

            //Set it to the year + the additional years
            int inYears = PlayerData.Year + numYears;
            int inMonths = PlayerData.Month + numMonthRemainder;
            if(inMonths >= 13)
            {
                ++inYears;
                inMonths -= 12;
            }
            LocUtils.SetTranslatedStringOnUI(m_PaymentsEndDate, PlayerData.DateString(inMonths, inYears, false));

            //Set Total and Monthly Payments
            int totalPayment = CalculateTotalPayment();
            // A zero-month period shows a monthly payment of 0 instead of dividing by zero.
            int monthlyPayment = numMonths != 0 ? totalPayment / numMonths : 0;

            LocUtils.SetTranslatedStringOnUI(m_TotalPayment, LocUtils.GetCostString(totalPayment));
            LocUtils.SetTranslatedStringOnUI(m_MonthlyPayment, LocUtils.GetCostString(monthlyPayment));
        }
    }

    /// <summary>
    /// Missing option containers fall back to option 0. Example: amount 100 at 0.1 gives 110; over
    /// 12 months integer division gives 9, so the total becomes 108 and each payment 9. Any
    /// remainder smaller than the month count is dropped.
    /// </summary>
    private int CalculateTotalPayment()
    {
        int amountOption = 0;
        int periodOption = 0;

        if(m_LoanAmountButtons != null)
        {
            amountOption = m_LoanAmountButtons.m_CurrentSelected;
        }

        if(m_PaymentPeriodButtons != null)
        {
            periodOption = m_PaymentPeriodButtons.m_CurrentSelected;
        }

        float interest = m_InterestRates[periodOption];
        float totalPayment = m_LoanAmounts[amountOption] * (1 + interest);
        int numMonths = m_LoanPeriods[periodOption];

        //Round down so the total splits evenly into the monthly payments
        return (Mathf.FloorToInt(totalPayment) / numMonths) * numMonths;
    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);
    }

    private void BackToInvestment()
    {
        Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.INVESTMENT_SCREEN);
    }

    /// <summary>
    /// Charges the rounded total from CalculateTotalPayment together with its exact monthly share,
    /// then leaves the screen.
    /// </summary>
    private void TakeLoan()
    {
        int periodOption = 0;

        if(m_PaymentPeriodButtons != null)
        {
            periodOption = m_PaymentPeriodButtons.m_CurrentSelected;
        }

        //Calculate total payment
        int totalPayment = CalculateTotalPayment();

        //How many months until we pay this back
        int numMonths = m_LoanPeriods[periodOption];

        //So each monthly payment will be
        int monthlyPayment = numMonths != 0 ? totalPayment / numMonths : totalPayment;

        //Take out the loan
        PlayerData.TakeOutLoan(totalPayment, monthlyPayment);

        Exit();
    }

    /// <summary>
    /// The game-over version goes to the main screen; otherwise the screen that Show replaced is
    /// shown again.
    /// </summary>
    private void Exit()
    {
        if(m_GameOverVersion)
        {
            Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MAIN);
        }
        else
        {
            Singleton<ScreenFlowManager>.Instance.ShowScreen(m_ScreenReplaced);
        }
    }

    /// <summary>
    /// In the game-over version Back leads to the investment screen rather than through Exit, while
    /// taking the loan still exits to the main screen.
    /// </summary>
    public override void SetupFooterButtons()
    {
        if(m_GameOverVersion)
        {
            FooterButtonsControl.SetDoubleButtons("Back",m_TakeLoanTitle,BackToInvestment,TakeLoan,ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
        }
        else
        {
            FooterButtonsControl.SetDoubleButtons("Back", m_TakeLoanTitle, Exit, TakeLoan, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
        }
    }
}
