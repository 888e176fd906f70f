using UnityEngine;
using System.Collections.Generic;
using TMPro;
using DarkTonic.MasterAudio;

public class GameOverScreen : ScreenBaseComponent
{
	public TextMeshProUGUI		m_MessageText;
	public GameObject			m_LoanScreenButton;
	/// <summary>Format - first is start amount, second is bankruptcy amount.</summary>
	public string				m_MessageFormat = "GameOverMessageFormat";
	public string				m_FirstTimeMessageFormat = "GameOverFirstMessageFormat";
	public string				m_FirstTimeMessageHaveLoanFormat = "GameOverFirstMessageHaveLoanFormat";
	public string				m_NewGameTitle = "GameOverNewGameButtonTitle";

	public override void Show ( EScreen screenReplacing )
	{
		// When the game is lost it's because the player's account balance has fell below the bankruptcy limit. This is the default case.
		List<Pair<string, string>> replacementTerms = new List<Pair<string, string>>();
		replacementTerms.Add(new Pair<string, string> ( "endBalance", I2.Loc.LocUtils.GetCostString ( PlayerData.BankBalance ) ));
		int bankruptLimit = BalanceDatabase.GetMiscBalanceInt ( -14777480, -10000 );
		replacementTerms.Add(new Pair<string, string> ( "losingBalance", I2.Loc.LocUtils.GetCostString ( bankruptLimit ) ));

		string text = I2.Loc.LocUtils.GetTermTranslationWithParameters ( m_FirstTimeMessageFormat, replacementTerms);
		I2.Loc.LocUtils.SetTranslatedStringOnUI ( m_MessageText, text );

		base.Show ( screenReplacing );
	}

	public override void Hide ( EScreen screenReplacingThis )
	{
		base.Hide ( screenReplacingThis );
	}

	public override void SetupFooterButtons ()
	{
		FooterButtonsControl.SetRHSButtonFull (m_NewGameTitle, NewGame, ColourPaletteType.POSITIVE_BUTTON);
	}

	private void NewGame()
	{
		Singleton<ScreenFlowManager>.Instance.ShowPlayerStartScreen ( 0 );
	}

	/// <summary>
	/// Call from elsewhere (i.e. the default loan Take Loan only button)
	/// </summary>
	public void ShowLoanScreen()
	{
		Singleton<ScreenFlowManager>.Instance.ShowInvestmentScreen ();
	}
}
