/*
 * Runs a Unity menu screen that sells in-app cash packs, pays one-time cash rewards for a social
 * log-in or a video, and opens the loan screen. Show records which screen to return to, subscribes
 * RefreshPacks to the IAP refresh event and fills every label; Hide removes that subscription, so
 * each Show needs a matching Hide. Each pack button calls BuyPack with its pack index. The social
 * buttons go through SocialService.Request to SocialDone, which stores a PlayerPrefs flag, pays
 * the cash and greys the button out.
 */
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
    /// <summary>
    /// Text shown in place of the cash amount once the reward has been taken.
    /// </summary>
    public string          m_AlreadyDone = "InvestmentScreenSocialDone";

	public void SetEnabled( bool enabled, int cashAmount )
    {
        if (m_Button != null)
            m_Button.interactable = enabled;

        // When enabled, the label reads "+" followed by the formatted cash amount; otherwise it
        // shows m_AlreadyDone.
        LocUtils.SetTranslatedStringOnUI(m_Amount, enabled ? ("+" + LocUtils.GetCostString(cashAmount)) : m_AlreadyDone, enabled, false);
    }
}

public class InvestmentScreen : ScreenBaseComponent
{
	/// <summary>
	/// Each m_PackIndex is cast back to Constants.EIAP in RefreshPacks and BuyPack.
	/// </summary>
	public IAPButton[] m_IAPButtons = new IAPButton[]
	{
		new IAPButton() { m_PackIndex = (int)Constants.EIAP.Investment1 },
		new IAPButton() { m_PackIndex = (int)Constants.EIAP.Investment2 },
		new IAPButton() { m_PackIndex = (int)Constants.EIAP.Investment3 },
		new IAPButton() { m_PackIndex = (int)Constants.EIAP.Investment4 },
	};
	public SocialButton m_SocialFollow = new SocialButton();
	public SocialButton m_VideoWatch = new SocialButton();
	public Button m_LoanButton;

	const string SOCIAL_FOLLOW_DONE = "SocialFollowDone";
	const string VID_WATCH_DONE = "VidWatchDone";

	/// <summary>
	/// Stays MAIN until Show is called from a screen other than LOAN, so Exit falls back to the
	/// main screen.
	/// </summary>
	private EScreen m_ScreenReplaced = EScreen.MAIN;
	private bool m_GameOverVersion;

	public override bool SubMenu
	{
		get { return true; }
	}

	public override void Show(EScreen screenReplacing)
	{
		base.Show(screenReplacing);

		// Coming back from the loan screen keeps where we came from
		if (screenReplacing != EScreen.LOAN)
		{
			m_ScreenReplaced = screenReplacing;
			m_GameOverVersion = (screenReplacing == EScreen.GAME_OVER);
		}

		// Hide removes this handler; a Show without a matching Hide would add it twice.
		SoomlaStartup.OnRefreshIAPs += RefreshPacks;
		RefreshPacks();
		RefreshSocialButtons();

		// The gym holds one loan: no other while it is being paid off
		SetButtonInteractable(m_LoanButton, PlayerData.Loan == null);
	}

	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide(screenReplacingThis);
		SoomlaStartup.OnRefreshIAPs -= RefreshPacks;
	}

	public override void SetupFooterButtons()
	{
		FooterButtonsControl.SetLHSButtonFull("Back", Exit, ColourPaletteType.NEGATIVE_BUTTON);
	}

	void RefreshPacks()
	{
		for (int i = 0; i < m_IAPButtons.Length; ++i)
		{
			IAPButton pack = m_IAPButtons[i];
			if (pack != null)
			{
				Constants.EIAP iap = (Constants.EIAP)pack.m_PackIndex;
				LocUtils.SetTranslatedStringOnUI(pack.m_Amount, LocUtils.GetCostString(AssetsIAP.GetPackAmount(iap)), true, false);
				LocUtils.SetTranslatedStringOnUI(pack.m_Price, AssetsIAP.GetPackPrice(iap), true, false);

				if (pack.m_Button != null)
				{
					// Copied into a local so the click delegate captures this value rather than
					// the pack object.
					int packIndex = pack.m_PackIndex;
					pack.m_Button.interactable = SoomlaStartup.BillingSupported;
					// RefreshPacks runs on every Show and every IAP refresh, so old listeners are
					// cleared; otherwise one click would call BuyPack several times.
					pack.m_Button.onClick.RemoveAllListeners();
					pack.m_Button.onClick.AddListener(delegate { BuyPack(packIndex); });
				}
			}
		}
	}

	public void BuyPack(int packIndex)
	{
		AssetsIAP.BuyPack((Constants.EIAP)packIndex);
	}

	void RefreshSocialButtons()
	{
		// A missing or zero flag means the reward has not been taken yet, so the button is
		// enabled.
		m_SocialFollow.SetEnabled(PlayerPrefs.GetInt(SOCIAL_FOLLOW_DONE, 0) == 0, BalanceDatabase.GetMiscBalanceInt(MiscBalanceKeyStrings.SOCIAL_FOLLOW_CASH, 0));
		m_VideoWatch.SetEnabled(PlayerPrefs.GetInt(VID_WATCH_DONE, 0) == 0, BalanceDatabase.GetMiscBalanceInt(MiscBalanceKeyStrings.VID_WATCH_CASH, 0));
	}

	// The social buttons: the cash is paid once, when the social log-in or the video is done
	public void FollowForCash()
	{
		SocialService.Request(delegate { SocialDone(SOCIAL_FOLLOW_DONE, MiscBalanceKeyStrings.SOCIAL_FOLLOW_CASH); });
	}

	public void WatchVideoForCash()
	{
		SocialService.Request(delegate { SocialDone(VID_WATCH_DONE, MiscBalanceKeyStrings.VID_WATCH_CASH); });
	}

	void SocialDone(string doneKey, int cashKey)
	{
		// The done flag is saved here so that RefreshSocialButtons at the end disables the button,
		// and the reward stays taken across sessions.
		PlayerPrefs.SetInt(doneKey, 1);
		PlayerPrefs.Save();
		PlayerData.Earn(EIncomeReason.SocialReward, BalanceDatabase.GetMiscBalanceInt(cashKey, 0));
		PlayerData.Save();
		ScreenHeaderControl.RefreshText();
		RefreshSocialButtons();
	}

	public void ShowLoanScreen()
	{
		LoanScreen loan = Singleton<ScreenFlowManager>.Instance.FindScreenBaseForScreen(EScreen.LOAN) as LoanScreen;
		if (loan != null)
		{
			// The game-over flag is passed on before the loan screen opens. Show skips LOAN as a
			// return target, so Exit still goes back to the original screen.
			loan.SetGameOverVersion(m_GameOverVersion);
		}
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.LOAN);
	}

	void Exit()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(m_ScreenReplaced);
	}
}
