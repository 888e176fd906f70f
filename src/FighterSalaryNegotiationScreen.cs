/*
 * Lets the player pick a contract percentage for a fighter with a slider, either to renegotiate an
 * employee's contract or to recruit a new fighter. SetFighter must be called first. It fills the
 * header, sets the slider range from tier-one balance data, sets the slider's starting value and
 * refreshes the percentage text. Slider changes then update the selected percentage. MakeOffer
 * accepts only a percentage at or below the fighter's maximum: it stores the percentage for an
 * employee, or recruits the fighter and moves to league offers. Exit returns to the fighter
 * details screen and clears the fighter.
 */
using UnityEngine;
using TMPro;
using DarkTonic.MasterAudio;
using UnityEngine.UI;

public class FighterSalaryNegotiationScreen : ScreenBaseComponent 
{
	public FighterHeader		m_Header;
	/// <summary>Text that shows the selected percentage.</summary>
	public TextMeshProUGUI		m_Cost;
	public GameObject []		m_EmployeeOnlyObjects;
	public Slider				m_Slider;
	public string 				m_OfferButtonTag = "ContractScreenOfferButton";

	private PlayerFighterInfo	m_Fighter;
	private bool				m_IsEmployee;
	/// <summary>
	/// Whole-number percentage taken from the slider. Both the text refresh and the offer check in
	/// MakeOffer read it.
	/// </summary>
	private int					m_SelectedPercentage;

	public override bool SubMenu
	{
		get
		{
			return true;
		}
	}

	public void SetFighter(PlayerFighterInfo fighter, bool isEmployee)
	{
		m_Fighter = fighter;
		m_IsEmployee = isEmployee;

		if ( (m_Fighter != null) && (m_Header != null) )
		{
			m_Header.SetFighter ( m_Fighter, m_IsEmployee );
		}

		if ( m_Slider != null )
		{
			m_Slider.value = 1;

			int maxPercentage = 40;
			TierBalanceData tierBalance = BalanceDatabase.TierBalance.GetTierBalanceData ( Tier.TIER1 );
			if ( tierBalance != null )
			{
				// For example, a MaxFighterPayPercentage of 0.25 gives CeilToInt(25) = 25, which
				// is then clamped to 1..50. If no tier data exists, 40 stays.
				maxPercentage = Mathf.Clamp ( Mathf.CeilToInt ( tierBalance.MaxFighterPayPercentage * 100.0f ), 1, 50 );
			}

			m_Slider.maxValue = maxPercentage;
			if ( m_Slider.maxValue > 100)
			{
				m_Slider.maxValue = 100;
			}

			m_Slider.minValue = 1;
			// A new recruit starts midway: with a maximum of 25 the start is 1 + 24 / 2 = 13, and
			// with the default 40 it is 20.5. An employee starts at the current contract
			// percentage.
			if ( m_IsEmployee == false )
			{
				// Start at 50% between the max/min values.
				m_Slider.value =  1.0f + ((m_Slider.maxValue - 1.0f) / 2.0f);
			}
			else
			{
				m_Slider.value = m_Fighter.ContractPercentage;
			}
		}

		RefreshTextFromSlider ();
	}

	public void UpdateFromSliderChange ( float sliderChange )
	{
		// Floors the raw slider value, so 20.5 selects 20.
		m_SelectedPercentage = Mathf.FloorToInt ( sliderChange );
		RefreshTextFromSlider ();
	}

	private void RefreshTextFromSlider ()
	{
		if ( m_SelectedPercentage >= 0 )
		{
			I2.Loc.LocUtils.SetTranslatedStringOnUI ( m_Cost, I2.Loc.LocUtils.GetPercentageString ( m_SelectedPercentage ), true, false );
		}
	}

	public override void Show ( EScreen screenReplacing )
	{
		base.Show ( screenReplacing );


	}

	public override void Hide ( EScreen screenReplacingThis )
	{
		base.Hide ( screenReplacingThis );
	}

	private void Cleanup ()
	{
		m_Fighter = null;
	}

	public override void SetupFooterButtons()
	{
		FooterButtonsControl.SetDoubleButtons ("Back", m_OfferButtonTag, ExitViaBack, MakeOffer, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
	}

	private void Exit()
	{
		FighterDetailsScreen detailsScreen = (FighterDetailsScreen)Singleton<ScreenFlowManager>.Instance.FindScreenBaseForScreen(EScreen.FIGHTER_DETAILS);
		if ( detailsScreen != null )
		{
			bool doShowCanHaveSecondaryFighters = m_Fighter.Fighter.IsPlayerFighter == false;
			// The details screen keeps its own return screen. The flag is true only for fighters
			// that do not belong to the player.
			detailsScreen.SetupData (m_Fighter, detailsScreen.ReturnScreen, doShowCanHaveSecondaryFighters);
		}
		Singleton<ScreenFlowManager>.Instance.ShowScreen (EScreen.FIGHTER_DETAILS);
		Cleanup ();
	}


	private void RecruitAndShowOffers()
	{
		if ( m_Fighter != null )
		{
			if ( m_IsEmployee == false )
			{
				if ( TutorialManager.Stage == TutorialStage.Salary ||
					 TutorialManager.Stage == TutorialStage.RecruitSecondFighter_Salary )
				{
					// The tutorial advances before the recruit happens, and only at one of the two
					// salary stages.
					TutorialManager.Advance ();
				}

				PlayerData.RecruitFighter ( m_Fighter, m_SelectedPercentage );
				// Kept in a local because Cleanup below nulls m_Fighter, while the happiness
				// change and the tweet still need the fighter.
				PlayerFighterInfo fighter = m_Fighter;

				Singleton<ScreenFlowManager>.Instance.ShowLeagueOffersForFighter ( m_Fighter, null );
				Cleanup ();

				ScoutingResultsScreen.g_ScoutedProspects.Clear ();

				// Tweet
				float happinessDelta = BalanceDatabase.GetMiscBalanceFloat ( 458511107, 0.5f );
				fighter.ModifyHappiness ( happinessDelta );
				TweetHelpers.FighterTweet ( -600888831, fighter, TweetHelpers.GetFormattedTweetEffect ( TweetHelpers.EffectType.TweetEffectFighterHappiness, happinessDelta ), happinessDelta >= 0.0f );
			}
		}
	}

	private void MakeOffer()
	{
		// An offer above MaxContractPercentage, or one with no fighter set, falls to the else
		// branch. That branch only sends a fighter tweet, chosen by employee status.
		if ( (m_Fighter != null) && (m_SelectedPercentage <= m_Fighter.MaxContractPercentage) )
		{
			if ( m_IsEmployee == true )
			{
				m_Fighter.ContractPercentage = m_SelectedPercentage;
				// Exit runs when the message is confirmed, returning to the details screen.
				ModalWindow.ShowMessage("OfferAccepted", "Confirm", Exit, false);
			}
			else
			{
				RecruitAndShowOffers ();
			}
		}
		else
		{
			TweetHelpers.FighterTweet ( m_IsEmployee ? -994734977 : 1138592695, m_Fighter );
		}
	}

	public override void ApplyTutorialRequirements()
	{
		if ( TutorialManager.Stage == TutorialStage.RecruitSecondFighter_Salary ||
			TutorialManager.Stage == TutorialStage.Salary )
		{
			base.ApplyTutorialRequirements ();
			DisableOnScreenButtons ();
		}
	}

	private void ExitViaBack()
	{
		if ( TutorialManager.Stage == TutorialStage.RecruitSecondFighter_Salary ||
			TutorialManager.Stage == TutorialStage.Salary )
		{
			// During a salary tutorial stage, backing out steps the tutorial back one stage before
			// leaving.
			TutorialManager.Retreat ();
		}
		
		Exit ();
	}
}
