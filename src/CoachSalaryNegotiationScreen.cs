/*
 * Lets the player pick one of three monthly salaries and one of three contract lengths for a
 * coach, then submit the offer. SetCoach must run first: it builds a CoachSalaryNegotiation for
 * the coach, fills both option containers and writes the coach's name, reputation effect, best
 * stat, coaching ability, type, portrait and skills. MakeOffer turns the two selected indices into
 * negotiation options. If the offer is accepted, an employee's contract is updated in place or a
 * candidate is recruited. If it is refused and no offers remain, an employee is marked as not
 * rehirable, or a candidate is removed from the available list. Every exit path ends with Cleanup,
 * and the coach-salary tutorial step is advanced or rolled back depending on the path.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using I2.Loc;

public class CoachSalaryNegotiationScreen : ScreenBaseComponent
{
	/// <summary>
	/// The values double as indices into m_Options: 0 is the wage container and 1 is the length
	/// container.
	/// </summary>
	private enum UICoachOptions
	{
		MonthlyWage,
		ContractLength,
	}
	
	public 	TextMeshProUGUI		m_CoachName;
	public 	TextMeshProUGUI 	m_GymRepDelta;
	
	public 	TextMeshProUGUI 	m_SkillsList;
	
	public 	TextMeshProUGUI		m_CoachingType;

	public 	TextMeshProUGUI		m_BestStat;
	public 	TextMeshProUGUI		m_CoachingStat;
	
	public 	Portrait 			m_CoachPortrait;
	
	public 	string[]			m_RejectedTweets;

	private CoachSalaryNegotiation	m_OfferOptions	= null;
	private Coach				m_Coach 			= null;
	private bool 				m_IsEmployee 		= false;
	private bool				m_IsFromDilemma		= false;
	private string				m_CoachNameString;
	
	public TripleButtonOptionsContainer[]	m_Options 		= new TripleButtonOptionsContainer[ 2 ];

	public string m_OfferButtonTag = "ContractScreenOfferButton";
	public string m_ContractLengthTag = "ContractScreenLengthTitle";
	public string m_SalaryTag = "ContractScreenSalaryTitle";
	
	public override bool SubMenu { get { return true; } }

	public void SetCoach( Coach coach, bool isEmployee, bool isFromDilemma )
	{
		m_Coach 		= coach;
		m_IsEmployee 	= isEmployee;
		m_IsFromDilemma = isFromDilemma;
		
		// Needs at least two containers because both enum indices are used; otherwise nothing is
		// set up and m_OfferOptions stays null.
		if( m_Coach != null && m_Options != null && m_Options.Length >= 2 )
		{
			m_OfferOptions = new CoachSalaryNegotiation( coach );
			
			List<int> contractLengths = new List<int>()
			{
				m_OfferOptions.GetContractLength( ENegotiationOptions.Option1 ),
				m_OfferOptions.GetContractLength( ENegotiationOptions.Option2 ),
				m_OfferOptions.GetContractLength( ENegotiationOptions.Option3 )
			};
			
			// Lengths are shown as months and years; salaries, further down, are shown as cost
			// strings.
			SetupTripleOptions( m_ContractLengthTag, m_Options[ (int)UICoachOptions.ContractLength ], contractLengths , false );
			
			List<int> salaryOptions = new List<int>()
			{
				m_OfferOptions.GetSalary( ENegotiationOptions.Option1 ),
				m_OfferOptions.GetSalary( ENegotiationOptions.Option2 ),
				m_OfferOptions.GetSalary( ENegotiationOptions.Option3 )
			};
			
			SetupTripleOptions( m_SalaryTag, m_Options[ (int)UICoachOptions.MonthlyWage ], salaryOptions, true );
			
			m_CoachNameString = m_Coach.Name;
			LocUtils.SetTranslatedStringOnUI( m_CoachName, m_CoachNameString );
			
			// The reputation delta is stored as a whole percentage and shown as a percentage
			// string.
			LocUtils.SetTranslatedStringOnUI( m_GymRepDelta, LocUtils.GetPercentageString(m_Coach.GymRepDelta));
			
			string bestStatName = string.Empty;
			// GetBestStat returns the value and gives the stat's display name through the out
			// parameter.
			int bestStatValue = m_Coach.GetBestStat( out bestStatName );
			
			LocUtils.SetTranslatedStringOnUI( m_BestStat, LocUtils.GetTermTranslationWithParameters( "FightStatWithValue", new List<string>() { bestStatName, bestStatValue.ToString() }) );
			LocUtils.SetTranslatedStringOnUI( m_CoachingStat, LocUtils.GetTermTranslationWithParameters( "FightStatWithValue", new List<string>() { LocUtils.GetTranslationWithDefault( "CoachingAbility" ), coach.CoachingForUI.ToString() }) );
			LocUtils.SetTranslatedStringOnUI( m_CoachingType, LocUtils.GetTermTranslationWithParameters( "BulletPoint", new List<string>() { LocUtils.GetTranslationWithDefault( m_Coach.GetCoachType() ) }) );
			
			if( m_CoachPortrait != null )
			{
				m_CoachPortrait.SetPortrait( m_Coach.GetPortraitData(), false );
			}
			
			FillSkillsList();
		}
	}
	
	public override void Show(EScreen screenReplacing)
	{
		base.Show (screenReplacing);
	}
	
	public override void Hide(EScreen screenReplacingThis )
	{
		base.Hide( screenReplacingThis );
	}
	
	private void Cleanup()
	{
		m_Coach = null;
		m_OfferOptions = null;
	}
	
	public override void SetupFooterButtons()
	{
		FooterButtonsControl.SetDoubleButtons( "Back", m_OfferButtonTag, Exit, MakeOffer, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON );
	}
	
	private void Exit()
	{
		// A negotiation opened from a dilemma goes back to the main screen instead of to coach
		// details.
		if( m_IsFromDilemma )
		{
			Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.MAIN );
		}
		else
		{
			// Clean up
			if( TutorialManager.Stage == TutorialStage.CoachSalary )
			{
				TutorialManager.Retreat();
			}
			
			Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.COACH_DETAILS );
		}
		
		Cleanup();
	}
	
	private void ExitToCoachListAndRemoveCoach()
	{
		// Clean up
		if( TutorialManager.Stage == TutorialStage.CoachSalary )
		{
			// Two steps back, so the tutorial returns to the hire-coach step and not to the
			// details step.
			TutorialManager.Retreat(); // To hire coach (i.e. not to details)
			TutorialManager.Retreat(); // ''
		}
		
		// Runs before Cleanup because Cleanup clears m_Coach.
		Singleton<ScreenFlowManager>.Instance.ShowAvailableCoachesWithoutRepopulationAndRemoveCoach( m_Coach );
		Cleanup();
	}
	
	private void ExitToDetailsAndSave()
	{
		// The details screen is reopened for the coach as an employee; Cleanup follows because it
		// clears m_Coach.
		Singleton<ScreenFlowManager>.Instance.ShowCoachDetailsScreen( m_Coach, true, true );
		Cleanup();
		
		PlayerData.Save();
	}
	
	private void ReturnToMainAndTweet()
	{
		// Clean up
		if( TutorialManager.Stage == TutorialStage.CoachSalary )
		{
			TutorialManager.Advance();
		}
		
		TweetHelpers.CoachTweet( 1792303920, m_Coach, string.Empty ); 
		
		Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.MAIN );
		Cleanup();
	}
	
	private void MakeOffer()
	{
		// The selected index is added to Option1, so index 2 becomes Option3; this relies on
		// Option1 to Option3 being consecutive.
		ENegotiationOptions salaryOption = (ENegotiationOptions)((int)ENegotiationOptions.Option1 + m_Options[ (int)UICoachOptions.MonthlyWage ].m_CurrentSelected );
		ENegotiationOptions lengthOption = (ENegotiationOptions)((int)ENegotiationOptions.Option1 + m_Options[ (int)UICoachOptions.ContractLength ].m_CurrentSelected );
		
		// A refused offer that still leaves offers open does nothing here, so the player can
		// change the selection and try again.
		if( m_OfferOptions.OfferContract( m_Coach, salaryOption, lengthOption ))
		{
			if( m_IsEmployee )
			{
				// If this is a dilemma for this person, tidy up the dilemma & cancel the MoV.
				
				if( PlayerData.EventManager.ActiveDilemma != null && PlayerData.EventManager.ActiveDilemma.CoachDilemma )
				{
					// Clears any coach dilemma tied to this person once the renegotiation
					// succeeds.
					PlayerData.EventManager.ClearDilemmaForThisPerson( m_Coach.ID );
				}
				
				// An employee's new terms are written straight onto the coach; candidates instead
				// go through RecruitCoach.
				m_Coach.MonthsRemainingOnContract	= m_OfferOptions.GetContractLength( lengthOption );
				m_Coach.MonthlyCost					= m_OfferOptions.GetSalary( salaryOption );
				
				// ExitToDetailsAndSave only runs once the player confirms the message.
				ModalWindow.ShowMessage( "OfferAccepted", "Confirm", ExitToDetailsAndSave );
			}
			else 
			{
				PlayerData.RecruitCoach( m_Coach, m_OfferOptions.GetContractLength( lengthOption ), m_OfferOptions.GetSalary( salaryOption ) );
				ReturnToMainAndTweet();	
			}
		}
		else if( m_OfferOptions.CanMakeAnotherOffer() == false )
		{
			string rejectedMsg = LocUtils.GetTermTranslationWithParameters("ContractScreenFinalOfferRejectedMsg", new List<string>() { m_Coach.Name });
				
			if( m_IsEmployee )
			{
				// Blocks NegotiateContract on the details screen for this coach from now on.
				m_Coach.CantRehire = true;
				ModalWindow.ShowMessage( rejectedMsg, "Confirm", Exit );
			}
			else
			{
				ModalWindow.ShowMessage( rejectedMsg, "Confirm", ExitToCoachListAndRemoveCoach );
			}
		}
	}
	
	private string PickRandomRejectOfferTweet()
	{
		if( m_RejectedTweets != null && m_RejectedTweets.Length > 0 )
		{
			// The upper bound of Random.Range for integers is exclusive, so any index from 0 to
			// Length - 1 can be picked; with no tweets the result is an empty string.
			return m_RejectedTweets[ Random.Range( 0, m_RejectedTweets.Length ) ];
		}
		
		return string.Empty;
	}

	private void FillSkillsList()
	{
		if( m_SkillsList != null && m_Coach != null )
		{
			string skillsString = string.Empty;
			
			// Names are joined with ", " and the last one ends with "."; two badges A and B give
			// "A, B.". Badge ids with no entry in the database are skipped.
			for( int i = 0; i < m_Coach.Badges.Count; ++i )
			{	
				Badge skill = BalanceDatabase.Badges.GetBadge( m_Coach.Badges[ i ] ); 
				if( skill != null)
				{
					skillsString += LocUtils.GetTranslationWithDefault( skill.Name );
					
					if( i < m_Coach.Badges.Count - 1 )
					{
						skillsString += ", ";
					}
					else
					{
						skillsString += ".";
					}
				}
			}
			
			// An empty result, such as a coach with no badges, is replaced by the no-badges
			// message.
			if( skillsString == string.Empty)
			{
				skillsString = LocUtils.GetTermTranslationWithParameters( "NoBadgesMessage", new List<string>() { m_CoachNameString } );
			}
			
			LocUtils.SetTranslatedStringOnUI( m_SkillsList, skillsString );
		}
	}
	
	private void SetupTripleOptions( string title, TripleButtonOptionsContainer container, List<int> options, bool isMoney )
	{
		if( container != null )
		{
			List<string> optionStrings = new List<string>();
			
			for( int i = 0; i < options.Count; ++i )
			{
				if( isMoney == false )
				{
					optionStrings.Add( LocUtils.ConvertMonthsToMonthsAndYears( options[i] ));
				}
				else
				{
					optionStrings.Add( LocUtils.GetCostString( options[i] ));
				}
			}
			
			container.SetData( title, optionStrings );
		}
	}
}
