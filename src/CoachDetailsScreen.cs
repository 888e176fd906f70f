/*
 * Shows one coach's details (header, monthly pay, months left on contract and stat bars) with a
 * tab bar, and lets the player release, recruit or renegotiate that coach. SetupData must run
 * before Show, because it supplies the coach, the screen to go back to and whether the coach is
 * already employed. Show, Hide and the movement overrides branch on m_Mode, so only a Main-mode
 * visit runs the full base show/hide with animation. The other modes just re-enable the canvas,
 * which keeps this screen underneath while the skills list is open. Leaving through
 * TidyVisibilityIfHaveTo forces Main so the hide really happens.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using I2.Loc;

public class CoachDetailsScreen : ScreenBaseComponent 
{
	public CoachHeader 	m_Header				= null;
	public TextMeshProUGUI	m_MonthlyPay					= null;
	public TextMeshProUGUI	m_MonthsInContractRemaining	= null;
	/// <summary>
	/// Striking, wrestling and grappling each show an offensive value on the left and a defensive
	/// value on the right.
	/// </summary>
	public StatSliderDouble	m_StrikingBars					= null;
	public StatSliderDouble	m_WrestlingBars				= null;
	public StatSliderDouble	m_GrapplingBars				= null;
	public StatSliderSingle	m_Fitness						= null;
	public StatSliderSingle	m_Coaching						= null;
	
	private Coach		m_Coach						= null;
	
	/// <summary>
	/// True when the coach already works for the player: this gives three tabs and a Back-only
	/// footer, and is passed on to contract negotiation.
	/// </summary>
	private bool 		m_IsEmployee				= false;
	
	/// <summary>
	/// Main means a normal visit, Skills means the skills list is open on top, and
	/// ChangingBackToMain marks a one-off return that skips the show animation.
	/// </summary>
	public CoachScreenMode		m_Mode 					= CoachScreenMode.Main;
	public TripleButtonOptionsContainer		m_Tabs		= null;
	public GameObject	m_StatsHolder				= null;
	public GameObject	m_ContractHolder			= null;


	public string m_ReleaseCoachLabel = "ReleaseFighterButtonTitle";
	public string m_RecruitCoachLabel = "RecruitFighterButtonTitle";
	
	
	public override bool ShowDefaultScreenHeader { get { return false; } }
	public override bool SubMenu { get { return true; } }
	
	private EScreen		m_ReturnScreen				= EScreen.MAIN;
	
	public void SetupData( Coach coach, EScreen returnScreen, bool isEmployee )
	{
		m_Coach 		= coach;
		m_ReturnScreen	= returnScreen;
		
		m_IsEmployee	= isEmployee;
		
		m_Mode			= CoachScreenMode.Main;
		
		// Resets the animation gate so a fresh visit through SetupData always plays the show
		// movement.
		m_PlayShowMovement = true;
	}
	
	/// <summary>
	/// Cached in Show so the release query and the no-skills message can use the name without
	/// touching m_Coach.
	/// </summary>
	private string m_CoachNameString			= string.Empty;
	private bool m_PlayShowMovement = true;

	public override void Show(EScreen screenReplacing )
	{
		// Only a Main visit runs the base show and resets the view to the stats tab; any other
		// mode just makes the canvas visible again and rebuilds the header and footer.
		if( m_Mode == CoachScreenMode.Main )
		{
			base.Show( screenReplacing );
			
			Utils.SetObjectActive( m_StatsHolder, true );
			Utils.SetObjectActive( m_ContractHolder, false );
		}
		else
		{
			SetCanvasEnabled( true );
			
			SetupHeader();
			SetupFooterButtons();
		}
		
		if( m_Tabs != null )
		{
			// Employees get a third tab for the contract view; candidates only get two.
			m_Tabs.SetNumButtonsEnabled( m_IsEmployee ? 3 : 2 );
			m_Tabs.m_CurrentSelected = 0;
			m_Tabs.RefreshSelectionColour();
		}

		if( m_Coach != null )
		{
			m_CoachNameString = m_Coach.Name;
			
			if( m_Header != null )
			{
				m_Header.SetCoach( m_Coach );
			}
			
			// The cost is passed as a plain integer string into the localized format term.
			string monthlyPay = LocUtils.GetTermTranslationWithParameters( "CoachMonthlyPayFormat", new List<string>() { m_Coach.MonthlyCost.ToString() } );
			LocUtils.SetTranslatedStringOnUI( m_MonthlyPay, monthlyPay );
			
			string monthsRemaining = LocUtils.GetTermTranslationWithParameters( "ContractRemainingLengthFormat", new List<string>() { m_Coach.MonthsRemainingOnContract.ToString() } );
			LocUtils.SetTranslatedStringOnUI( m_MonthsInContractRemaining, monthsRemaining );
			
			// Without a stats object all bars keep whatever they showed before.
			if( m_Coach.Stats != null )
			{
				SetupDoubleStatBar( m_StrikingBars, "Striking", m_Coach.GetStatForUI( EFighterStats.StrikingOffensive ), m_Coach.GetStatForUI( EFighterStats.StrikingDefensive ));
				SetupDoubleStatBar( m_WrestlingBars, "Wrestling", m_Coach.GetStatForUI( EFighterStats.WrestlingOffensive ), m_Coach.GetStatForUI( EFighterStats.WrestlingDefensive ));
				SetupDoubleStatBar( m_GrapplingBars, "Grappling", m_Coach.GetStatForUI( EFighterStats.GrapplingOffensive ), m_Coach.GetStatForUI( EFighterStats.GrapplingDefensive ));
				
				SetupSingleStarBar( m_Fitness, "Fitness", m_Coach.GetStatForUI( EFighterStats.Fitness ));
				SetupSingleStarBar( m_Coaching, "CoachingAbility", m_Coach.CoachingForUI );
			}
		} 

		
		// Worked out before the mode is reset to Main below, so a ChangingBackToMain return skips
		// the animation exactly once.
		m_PlayShowMovement = m_Mode == CoachScreenMode.Main;
		
		if( m_Mode == CoachScreenMode.Skills )
		{
			// Re-entering while in Skills mode reopens the skills list on top.
			ShowSkills();
		}
		else
		{
			m_Mode = CoachScreenMode.Main;
		}
	}

	public override void PlayShowMovement (EScreen screenReplacing)
	{
		// Suppressed for returns from a sub-screen, so the screen appears without sliding in
		// again.
		if( m_PlayShowMovement )
		{
			base.PlayShowMovement (screenReplacing);
		}
	}
	
	private void SetupDoubleStatBar( StatSliderDouble bar, string titleLabel, int statLeft, int statRight )
	{
		if( bar != null )
		{
			bar.Setup(titleLabel, statLeft, statRight, ColourPaletteType.SLIDER_FOREGROUND_POSITIVE, ColourPaletteType.SLIDER_FOREGROUND_POSITIVE );
		}
	}
	
	private void SetupSingleStarBar( StatSliderSingle bar, string titleLabel, int statValue )
	{
		if( bar != null )
		{
			bar.Setup(titleLabel, statValue , ColourPaletteType.SLIDER_FOREGROUND_POSITIVE );
		}
	}
	
	public override void Hide(EScreen screenReplacingThis )
	{
		// In non-Main modes the hide is ignored and the screen stays in place under the skills
		// list.
		if( m_Mode == CoachScreenMode.Main )
		{
			base.Hide( screenReplacingThis );
			
			// Puts the tab selection back on the first tab for the next visit.
			m_Tabs.m_CurrentSelected = 0 ;
		}
	}

	public override void PlayHideMovement(EScreen screenReplacingThis )
	{
		if( m_Mode == CoachScreenMode.Main )
		{
			base.PlayHideMovement( screenReplacingThis );
		}
	}

	// Are we changing to another scene? Sometimes our visibility has been added to the queue and we dont want that.
	private void TidyVisibilityIfHaveTo()
	{
		if( Singleton<ScreenFlowManager>.Instance.m_CurrentScreen != EScreen.COACH_DETAILS )
		{
			// Main must be forced first, because Hide and PlayHideMovement do nothing in other
			// modes.
			m_Mode = CoachScreenMode.Main;
			Hide( m_ReturnScreen );
			PlayHideMovement( m_ReturnScreen );
		}
	}
	
	private void BackToPreviousScreen()
	{
		TidyVisibilityIfHaveTo();
		
		Singleton<ScreenFlowManager>.Instance.ShowScreen( m_ReturnScreen );
	}
	
	private void BackToAvailableCoachesScreen()
	{
		// Backing out during the coach-details tutorial step moves the tutorial back one stage.
		if( TutorialManager.Stage == TutorialStage.CoachDetails )
		{
			TutorialManager.Retreat();
		}
		
		TidyVisibilityIfHaveTo();
		
		Singleton<ScreenFlowManager>.Instance.ShowAvailableCoachesWithoutRepopulation();
	}

	private void ReleaseCoach()
	{		
		// Reputation is stored as a whole percentage: a delta of 5 becomes 0.05 and is removed,
		// and a delta of -5 adds 0.05 back.
		int gymRepDelta = m_Coach.GymRepDelta;
		float delta = 0;
		
		if( gymRepDelta != 0 )
		{
			float gymRepDeltaValue = gymRepDelta/100.0f;
			PlayerData.ModifyGymReputation( -gymRepDeltaValue );
			
			// Releasing a coach who lowered reputation gives fighters a happiness gain (default
			// 0.5); releasing one who raised it gives a loss (default -0.5).
			if( gymRepDelta < 0 )
			{
				delta = BalanceDatabase.GetMiscBalanceFloat( 1458924307, 0.5f );
			}
			else
			{
				delta = BalanceDatabase.GetMiscBalanceFloat( -1463951035, -0.5f );
			}
			
			PlayerData.ModifyAllPlayerFightersHappiness( delta );
		}
		
		// Delta stays exactly 0 when the coach had no reputation effect, and then the tweet
		// carries no effect text.
		string otherFighterEffectString = MathExtensions.AlmostEquals( delta, 0.0f, float.Epsilon ) ? string.Empty : TweetHelpers.GetFormattedTweetEffect( TweetHelpers.EffectType.TweetEffectAllFighterHappiness, delta );
		TweetHelpers.CoachTweet( 1790456878, m_Coach, otherFighterEffectString, delta >= 0.0f );
		
		// The tweet is built before the coach is removed from the player's data.
		PlayerData.ReleaseCoach( m_Coach );
		TidyVisibilityIfHaveTo();
		
		Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.MAIN );
	}

	public void ReleaseCoachQuery()
	{
		if( m_Coach != null )
		{
			string confirmString = LocUtils.GetTermTranslationWithParameters( "ReleaseCoachQuery", new List<string>() { m_CoachNameString } );
		
			// The release only runs if the player picks Yes; No just closes the query.
			ModalWindow.ShowQuery( confirmString, "No", null, "Yes", ReleaseCoach );
		}
	}

	public void RecruitCoach()
	{
		if( m_Coach != null )
		{
			// When the gym's coach slots are full, a message is shown and no negotiation starts.
			if( PlayerData.CanRecruitNewCoach())
			{
				if( TutorialManager.Stage == TutorialStage.CoachDetails )
				{
					TutorialManager.Advance();
				}
				
				// Only the canvas is turned off, so this screen's state survives while negotiation
				// runs.
				SetCanvasEnabled( false );
				
				Singleton<ScreenFlowManager>.Instance.ShowCoachNegotiationScreen( m_Coach, false, false );
			}
			else
			{
				ModalWindow.ShowMessage( "FullCoachesMessage", "Confirm", null );
			}
		}
	}

	public override void SetupFooterButtons()
	{
		if( m_IsEmployee )
		{
			FooterButtonsControl.SetLHSButtonFull( "Back", BackToPreviousScreen, ColourPaletteType.NEGATIVE_BUTTON );
		}
		else 
		{
			FooterButtonsControl.SetDoubleButtons( "Back", m_RecruitCoachLabel, BackToAvailableCoachesScreen, RecruitCoach, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON );
		}
	}

	public override void SetupHeader()
	{
		ScreenHeaderControl.SetActive( false ); // We dont need it on here
	}
	
	#region "Contract"
	
	public void NegotiateContract()
	{
		// gThick is the last month the coach will work, counted in months; for example, a max year
		// of 10 gives 120.
		int gThick = 12 * m_Coach.MaxYearWillWorkTo;
		
		// gThin is the current month counted the same way plus six. Year 9, month 7 gives 108 + 6
		// + 7 = 121, which is past 120, so the coach refuses.
		int gThin = PlayerData.Year * 12 + 6 + PlayerData.Month;
		
		if( gThin > gThick )
		{
			string retiredMsg = LocUtils.GetTermTranslationWithParameters( "ContractScreenDoesntWantContractMsg", new List<string>() { m_Coach.Name, PlayerData.GymName } );
			ModalWindow.ShowMessage( retiredMsg, "Confirm", null );
		}
		else if( m_Coach.CantRehire )
		{
			string canNeverRehireMsg = LocUtils.GetTermTranslationWithParameters( "ContractScreenSeeingOutContractMsg", new List<string>() { m_Coach.Name, PlayerData.GymName } );
			ModalWindow.ShowMessage( canNeverRehireMsg, "Confirm", null );
		}
		else
		{
			Singleton<ScreenFlowManager>.Instance.ShowCoachNegotiationScreen( m_Coach, m_IsEmployee, false );
		}
	}
	#endregion
	
	#region "Skills"
	
	private string GetNoSkillsLearnedString()
	{
		return LocUtils.GetTermTranslationWithParameters( "NoBadgesMessage", new List<string>() { m_CoachNameString } );
	}
	
	// In-case we ever want to show the skill screen from other places
	public void ShowSkills()
	{
		Utils.SetObjectActive( m_ContractHolder, false );	
		Utils.SetObjectActive( m_StatsHolder, false );
	
		// if no badges, then show a dialogue instead
		if( m_Coach.Badges.Count == 0 )
		{
			ModalWindow.ShowMessage( GetNoSkillsLearnedString() , "Confirm", null);
		}
		else 	// else, show the screen with the appropriate details
		{ 
			// Setting Skills here keeps this screen from hiding while the skills list is shown
			// over it.
			m_Mode = CoachScreenMode.Skills;
			Singleton<ScreenFlowManager>.Instance.ShowSkillsList( m_Coach );
		}
	}
	#endregion
	
	#region "3 state visibility tabs"
	public void ShowStatsTab()
	{
		Utils.SetObjectActive( m_StatsHolder, true );
		Utils.SetObjectActive( m_ContractHolder, false );
		
		ResetView();
	}
	
	private void ResetView()
	{
		// Only acts while the skills list is open. It reshows this screen in ChangingBackToMain so
		// Show takes the canvas-only path without animation and then drops back to Main.
		if( m_Mode == CoachScreenMode.Skills )
		{
			m_Mode = CoachScreenMode.ChangingBackToMain;
			Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.COACH_DETAILS );
		}
	}
	
	public void ShowContractsTab()
	{
		Utils.SetObjectActive( m_ContractHolder, true );
		Utils.SetObjectActive( m_StatsHolder, false );
		
		ResetView();
	}		
	#endregion
}
