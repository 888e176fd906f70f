/*
 * Shows a monthly finance summary: four fixed costs, optional outgoing rows, income rows,
 * sponsorship, gym training income and a coloured net total. Optional rows in the inspector are
 * matched by reason against PlayerData's monthly lists and are shown only when an entry exists.
 * OnEnable refreshes without projected loan payments. Callers can use Refresh(true) to preview a
 * loan payment that is not yet listed.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// Inspector row for one outgoing reason. Its object is shown only when PlayerData.MonthlyOutgoings
/// holds that reason, and its text then shows the cost.
/// </summary>
[System.Serializable]
public class OptionalOutgoings
{
    public EOutgoingsReason m_Reason = EOutgoingsReason.None;
    public GameObject m_Object = null;
    public TextMeshProUGUI m_CostText = null;
}

/// <summary>
/// Inspector row for one income reason. Its visibility and text follow PlayerData.MonthlyIncome in
/// the same way.
/// </summary>
[System.Serializable]
public class IncomeSources
{
    public EIncomeReason m_IncomeType = EIncomeReason.None;
    public GameObject m_Object = null;
    public TextMeshProUGUI m_CostText = null;
}

public class FinanceLayoutDisplay : MonoBehaviour
{
    public TextMeshProUGUI m_Gym = null;
    public TextMeshProUGUI m_Dorms = null;
    public TextMeshProUGUI m_Coaching = null;
    public TextMeshProUGUI m_CrossTraining = null;

    public List<OptionalOutgoings> m_OptionalOutgoings = new List<OptionalOutgoings>();

    public TextMeshProUGUI m_OutgoingsTotal = null;

    public TextMeshProUGUI m_GymIncome = null;
    public TextMeshProUGUI m_GymCorporateIncome = null;

    public List<IncomeSources> m_IncomeSources = new List<IncomeSources>();

    public TextMeshProUGUI m_IncomeTotal = null;
    public TextMeshProUGUI m_Total = null;

    public Color m_PositiveColour = Color.green;
    public Color m_NegativeColour = Color.red;

    /// <summary>
    /// Palette entries used for the net total when a PalleteSwapComponent is present. The plain
    /// Color fields above are the fallback.
    /// </summary>
    public ColourPaletteType m_Positive = ColourPaletteType.SLIDER_FOREGROUND_POSITIVE;
    public ColourPaletteType m_Negative = ColourPaletteType.SLIDER_FOREGROUND_NEGATIVE;


    private void OnEnable()
    {
        Refresh(false);
    }

    public void Refresh(bool addFutureLoanPaymentsToOutgoings)
    {

        m_Gym.SetTranslatedStringOnUI(PlayerData.MonthlyGymCost.GetCostString());
        m_Dorms.SetTranslatedStringOnUI(PlayerData.MonthlyDormCost.GetCostString());
        m_Coaching.SetTranslatedStringOnUI(PlayerData.MonthlyCoachingCost.GetCostString());
        m_CrossTraining.SetTranslatedStringOnUI(PlayerData.MonthlyCrossTraining.GetCostString());

        // The fixed costs start the total. Matched optional rows and any projected loan payment
        // are added after this.
        int totalMonthlyOutgoings = PlayerData.MonthlyGymCost + PlayerData.MonthlyDormCost + PlayerData.MonthlyCoachingCost + PlayerData.MonthlyCrossTraining;

        List<OutgoingsInfo> monthlyOutgoings = PlayerData.MonthlyOutgoings;

        for (int i = 0; i < m_OptionalOutgoings.Count; ++i)
        {
            if (m_OptionalOutgoings[i] != null)
            {
                // Find returns only the first entry with this reason. Each configured row adds its
                // match, so two rows with one reason would count that cost twice.
                OutgoingsInfo item = monthlyOutgoings.Find(outgoing => outgoing.m_Reason == m_OptionalOutgoings[i].m_Reason);

                bool bFoundItem = (item != null);
                if (m_OptionalOutgoings[i].m_Object != null)
                {
                    Utils.SetObjectActive(m_OptionalOutgoings[i].m_Object, bFoundItem);
                }

                if (bFoundItem)
                {
                    totalMonthlyOutgoings += item.m_Cost;
                    m_OptionalOutgoings[i].m_CostText.SetTranslatedStringOnUI(item.m_Cost.GetCostString());
                }
            }
        }


        // The loan payment is added only when requested, a loan exists, and no LoanPayment entry
        // is already listed, so it is never counted twice. For example, outgoings of 500 plus a
        // monthly payment of 100 show 600.
        if (addFutureLoanPaymentsToOutgoings && PlayerData.Loan != null)
        {
            OutgoingsInfo item = monthlyOutgoings.Find(outgoing => outgoing.m_Reason == EOutgoingsReason.LoanPayment);

            if (item == null)
            {
                OptionalOutgoings info = m_OptionalOutgoings.Find(option => option.m_Reason == EOutgoingsReason.LoanPayment);
                if (info != null)
                {
                    Utils.SetObjectActive(info.m_Object, true);
                    totalMonthlyOutgoings += PlayerData.Loan.MonthlyPayment;
                    info.m_CostText.SetTranslatedStringOnUI(PlayerData.Loan.MonthlyPayment.GetCostString());
                }
            }
        }

        m_OutgoingsTotal.SetTranslatedStringOnUI(totalMonthlyOutgoings.GetCostString());

        ////////////////// IN

        int totalMonthlyIncome = 0;

        List<IncomeInfo> monthlyIncome = PlayerData.MonthlyIncome;

        for (int i = 0; i < m_IncomeSources.Count; ++i)
        {
            if (m_IncomeSources[i] != null)
            {
                IncomeInfo item = monthlyIncome.Find(income => income.m_Reason == m_IncomeSources[i].m_IncomeType);

                bool bFoundItem = (item != null);

                if (m_IncomeSources[i].m_Object != null)
                {
                    m_IncomeSources[i].m_Object.SetActive(bFoundItem);
                }

                if (bFoundItem)
                {
                    totalMonthlyIncome += item.m_Cost;
                    m_IncomeSources[i].m_CostText.SetTranslatedStringOnUI(item.m_Cost.GetCostString());
                }
            }
        }

        // Sponsorship and gym training income have fixed rows and are always added, even when they
        // are zero.
        int corporateSponsorshipAmount = PlayerData.CorporateSponsorshipAmountAtMonthEnd;
        m_GymCorporateIncome.SetTranslatedStringOnUI(corporateSponsorshipAmount.GetCostString());
        totalMonthlyIncome += corporateSponsorshipAmount;

        int gymMonthlyAmount = PlayerData.MonthlyGymTrainingIncome;
        m_GymIncome.SetTranslatedStringOnUI(gymMonthlyAmount.GetCostString());
        totalMonthlyIncome += gymMonthlyAmount;

        m_IncomeTotal.SetTranslatedStringOnUI(totalMonthlyIncome.GetCostString());

        // Income of 800 against outgoings of 600 gives 200, coloured positive. A result of exactly
        // 0 also counts as positive.
        int totalMonthly = totalMonthlyIncome - totalMonthlyOutgoings;

        m_Total.SetTranslatedStringOnUI(totalMonthly.GetCostString());

        SetPositiveColourOnText(m_Total, totalMonthly >= 0);
    }

    /// <summary>
    /// A palette component on this object overrides the inspector colours, so the total follows the
    /// active colour scheme.
    /// </summary>
    private void SetPositiveColourOnText(TextMeshProUGUI text, bool positive)
    {
        if (text != null)
        {
            PalleteSwapComponent pallete = GetComponent<PalleteSwapComponent>();
            if (pallete != null)
            {
                text.color = pallete.GetColour(positive ? m_Positive : m_Negative);
            }
            else
            {
                text.color = positive ? m_PositiveColour : m_NegativeColour;
            }
        }
    }
}
