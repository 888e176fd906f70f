using UnityEngine;
using UnityEngine.UI;

using I2.Loc;
using TMPro;

[System.Serializable]
public class IAPButton
{
	public int m_PackIndex;
	public TextMeshProUGUI m_Price;
	public TextMeshProUGUI m_Amount;
    public Button          m_Button;
}

[System.Serializable]
public class SocialButton
{
    public TextMeshProUGUI m_Amount;
    public Button          m_Button;
    public string          m_AlreadyDone = "InvestmentScreenSocialDone";

	public void SetEnabled( bool enabled, int cashAmount )
    {
        if (m_Button != null)
            m_Button.interactable = enabled;

        LocUtils.SetTranslatedStringOnUI(m_Amount, enabled ? ("+" + LocUtils.GetCostString(cashAmount)) : m_AlreadyDone, true, false);
    }
}
