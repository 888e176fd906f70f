/*
 * Keeps the shared header showing the gym name, location, bank balance and monthly costs, with the
 * two money values coloured by sign. It is a singleton: the static SetActive and RefreshText reach
 * it through Instance. The text is refreshed on Start and whenever the header is switched on.
 */
using I2.Loc;
using UnityEngine;

using TMPro;

public class ScreenHeaderControl : Singleton<ScreenHeaderControl>
{
    public TextMeshProUGUI m_BankBalance;
    public TextMeshProUGUI m_SpendingPerMonth;
    public TextMeshProUGUI m_GymName;
    public TextMeshProUGUI m_GymLocation;

    public UnityEngine.UI.Image m_GymLogo;

    public ColourPaletteType m_PositiveIncome = ColourPaletteType.SLIDER_FOREGROUND_POSITIVE;
    public ColourPaletteType m_NegativeIncome = ColourPaletteType.SLIDER_FOREGROUND_NEGATIVE;

    public GameObject m_HeaderGameObject;
    protected ScreenHeaderControl() { }

    public static void SetActive(bool active)
    {
        ScreenHeaderControl instance = ScreenHeaderControl.Instance;
        if (instance != null && instance.m_HeaderGameObject != null)
        {
            // The header is only toggled when its state differs, and the text is only refreshed
            // when showing, since hidden text is not seen.
            if (instance.m_HeaderGameObject.activeSelf != active)
            {
                instance.m_HeaderGameObject.SetActive(active);
            }
            if (active)
            {
                instance.RefreshTextInternal();
            }
        }
    }

    void Start()
    {
        RefreshTextInternal();
    }

    public static void RefreshText()
    {
        // Unlike SetActive, this does not check Instance for null, so it expects the header to
        // exist.
        ScreenHeaderControl.Instance.RefreshTextInternal();
    }

    public void RefreshTextInternal()
    {
        LocUtils.SetTranslatedStringOnUI(m_GymName, PlayerData.GymName);
        LocUtils.SetTranslatedStringOnUI(m_GymLocation, LocUtils.GetLocationString(PlayerData.GymLocation));
        LocUtils.SetTranslatedStringOnUI(m_BankBalance, LocUtils.GetCostString(PlayerData.BankBalance));
        if (m_BankBalance != null)
        {
            PalleteSwapComponent psc = m_BankBalance.GetComponent<PalleteSwapComponent>();
            if (psc != null)
            {
                // A balance of zero counts as negative: 0 gets m_NegativeIncome and 1 gets
                // m_PositiveIncome.
                psc.SetPaletteType((PlayerData.BankBalance <= 0) ? m_NegativeIncome : m_PositiveIncome, false);
            }
        }
        int monthlyIncome = PlayerData.MonthlyCosts;
        LocUtils.SetTranslatedStringOnUI(m_SpendingPerMonth, LocUtils.GetCostString(monthlyIncome));
        if (m_SpendingPerMonth != null)
        {
            PalleteSwapComponent psc = m_SpendingPerMonth.GetComponent<PalleteSwapComponent>();
            if (psc != null)
            {
                // Monthly costs use a strict check, so 0 gets the positive colour and only values
                // below zero get the negative one.
                psc.SetPaletteType((monthlyIncome < 0) ? m_NegativeIncome : m_PositiveIncome, false);
            }
        }
    }
}
