/*
 * Shows a fighter's injury from a bout agreement and lets the player pick a treatment level, which
 * shortens time out and softens the happiness hit. SetupScreen must run before Show. It stores the
 * agreement, fighter and injury band, fills the header and injury text, and switches on either the
 * three-button or the two-button treatment container. The live preview and the confirmed result
 * both read the current button through GetCurrentTreatmentEffects, so they always match. On Show,
 * a long injury may end the career; otherwise a medical perk can preselect the top treatment at no
 * cost. Confirming applies the effects and routes to league offers, fight offers or the main
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using I2.Loc;
using TMPro;

/// <summary>
/// Simple screen that just pulls data from the current agreement
/// </summary>
public class InjuryScreen : ScreenBaseComponent
{

	/// <summary>
	/// Localisation term for the message shown when the medical perk covers treatment;
	/// CheckForMedicalInsurancePerk fills its six parameters.
	/// </summary>
	public string m_PerkLeagueMedicalCost = "PerkLeagueMedicalCost";
	public FighterHeader	m_Header;
	public TextMeshProUGUI 	m_InjuryType;
	public TextMeshProUGUI 	m_TimeOut;
	public TextMeshProUGUI 	m_ReducedTimeOut;

	public TextMeshProUGUI 	m_TreatmentEffects;
	
	/// <summary>
	/// Three-button container; the TreatmentOptions property uses it for every band except Short.
	/// </summary>
	public TripleButtonOptionsContainer m_TreatmentOptions;
	/// <summary>
	/// Two-button container, used only when the band is EInjuryBand.Short.
	/// </summary>
	public TripleButtonOptionsContainer m_TreatmentOptionsTwoOnly;
	public string m_TreatmentOptionTitle = "InjuryScreenTreatmentsTitle";
	/// <summary>
	/// Button terms in index order. Index 1 is given CostToReduce and index 2 double that; with
	/// fewer than three entries the buttons get no data.
	/// </summary>
	public List<string> m_TreatmentOptionFormats = new List<string>{"InjuryScreenNoTreatmentFormat", "InjuryScreenNormalTreatmentFormat", "InjuryScreenSpecialistTreatmentFormat"};

	/// <summary>
	/// Set in SetupInjuryData and decides which container TreatmentOptions returns.
	/// </summary>
	bool m_UseTwoOptions = false;

	string m_FighterNameString = string.Empty;

	BoutAgreement m_Agreement;
	PlayerFighterInfo m_Fighter;
	EInjuryBand m_Injury;
	string m_InjuryTerm;
	int m_NumMonthsOff;
	/// <summary>
	/// Time off after treatment; equals m_NumMonthsOff when the band cannot be reduced, and keeps
	/// its earlier value if the reduce-to band is missing.
	/// </summary>
	int m_ReducedMonthsOff;

	/// <summary>
	/// Reset by every perk check; when true, ProgressToNextScreen skips the spend.
	/// </summary>
	bool m_FreeMedical;

	public override bool SubMenu { get { return true; } }

	// ---------------- Display -------------------

	TripleButtonOptionsContainer TreatmentOptions	{ get { return m_UseTwoOptions ? m_TreatmentOptionsTwoOnly : m_TreatmentOptions; } }


	/// <summary>
	/// Must run before Show, because the career-ending and perk checks read m_Fighter, m_Injury and
	/// m_InjuryTerm.
	/// </summary>
	public void SetupScreen( BoutAgreement agreement, EInjuryBand injury )
	{
		m_Agreement = agreement;
		// The fighter may be null, in which case SetupFighterData does nothing.
		m_Fighter = PlayerData.GetFighter(m_Agreement.PlayersFighterID);

		m_Injury = injury;

		SetupFighterData();
		SetupInjuryData();
	}

	void SetupFighterData()
	{
		if (m_Fighter != null)
		{
			m_FighterNameString = m_Fighter.NameFull;

			if (m_Header != null)
			{
				m_Header.SetFighter(m_Fighter, false);
			}

			SetupFighterAgeHeightReach(m_Fighter, null, null, null);
		}
	}

	// Set the injury band against this fighter (needs info from the balance database)
	void SetupInjuryData()
	{
		// If no band is found, no injury text or treatment buttons are set up.
		InjuryBand injuryBand = BalanceDatabase.Injuries.GetInjuryBand(m_Injury);
		if (injuryBand != null)
		{
			// The name is picked once per setup and reused in the career-ending and perk messages.
			m_InjuryTerm = injuryBand.GetRandomInjuryName();
			m_NumMonthsOff = injuryBand.GetTimeOff();

			if (injuryBand.CanReduce)
			{
				InjuryBand reduceBand = BalanceDatabase.Injuries.GetInjuryBand(injuryBand.ReduceTo);
				if (reduceBand != null)
				{
					m_ReducedMonthsOff = reduceBand.GetTimeOff();
				}
			}
			else
			{
				m_ReducedMonthsOff = m_NumMonthsOff;
			}

			LocUtils.SetTranslatedStringOnUI(m_InjuryType, m_InjuryTerm, false, false);
			LocUtils.SetTranslatedStringOnUI(m_TimeOut, LocUtils.ConvertMonthsToMonthsAndYears(m_NumMonthsOff), true, false);

			m_UseTwoOptions = (m_Injury == EInjuryBand.Short);

			if (m_TreatmentOptions != null)
			{
				Utils.SetObjectActive(m_TreatmentOptions.gameObject, !m_UseTwoOptions);
			}

			if (m_TreatmentOptionsTwoOnly != null)
			{
				Utils.SetObjectActive(m_TreatmentOptionsTwoOnly.gameObject, m_UseTwoOptions);
			}

			if (TreatmentOptions != null)
			{
				// Hide treatments if this injury cannot be reduced
				TreatmentOptions.gameObject.SetActive(m_Injury != EInjuryBand.Minimum);
				// Minimum hides the buttons, but UpdateReducedTime below still runs so the reduced
				// time and effect text are filled.
				if (m_Injury != EInjuryBand.Minimum)
				{
					if (m_TreatmentOptionFormats.Count >= 3)
					{
						List<string> dataStrings = new List<string>
						{
							m_TreatmentOptionFormats[0]
						};

						int costToReduce = injuryBand.CostToReduce;
						// For example, a CostToReduce of 1000 shows 1000 on the normal option and
						// 2000 on the specialist option.
						dataStrings.Add(LocUtils.GetTermTranslationWithParameters(m_TreatmentOptionFormats[1], new List<string> { costToReduce.ToString() }, false));
						dataStrings.Add(LocUtils.GetTermTranslationWithParameters(m_TreatmentOptionFormats[2], new List<string> { (costToReduce * 2).ToString() }, false));

						TreatmentOptions.SetData(m_TreatmentOptionTitle, dataStrings, true);
					}
				}

				UpdateReducedTime();
			}
		}
	}

	public void UpdateReducedTime()
	{
		int monthsOff;
		int costOfReduction;

		// monthsOff and the returned happiness change follow whichever button is currently
		// selected.
		float currentTreatment = GetCurrentTreatmentEffects(out monthsOff, out costOfReduction);

		LocUtils.SetTranslatedStringOnUI(m_ReducedTimeOut, LocUtils.ConvertMonthsToMonthsAndYears(monthsOff), true, false);
		// The value is treated as a fraction from zero to one and shown as a percentage with one
		// decimal place.
		LocUtils.SetTranslatedStringOnUI(m_TreatmentEffects, LocUtils.GetPercentageStringToOneDPFromZeroToOne(currentTreatment), true, false);
	}

	/// <summary>
	/// Index 0 gives the full band's HappinessHit, full months and no cost. Indexes 1 and 2 use the
	/// reduce-to band's HappinessHit divided by the index, so option 2 halves it. They also use the
	/// reduced months and charge CostToReduce times the index, for example 500 then 1000. Any other
	/// index, or a missing band, returns 0 with full months and no cost.
	/// </summary>
	float GetCurrentTreatmentEffects(out int monthsOff, out int cost)
	{
		float happinessReduction = 0f;
		monthsOff = m_NumMonthsOff;
		cost = 0;

		InjuryBand injuryBand = BalanceDatabase.Injuries.GetInjuryBand(m_Injury);
		if (injuryBand != null && TreatmentOptions != null)
		{
			int selected = TreatmentOptions.m_CurrentSelected;

			switch (selected)
			{
				case 0:
				{
					happinessReduction = injuryBand.HappinessHit;					
				}
				break;

				case 1:
				case 2:
				{
					InjuryBand reduceBand = BalanceDatabase.Injuries.GetInjuryBand(injuryBand.ReduceTo);
					if (reduceBand != null)
					{
						// Happiness reduction reduced depending on how much was spent
						happinessReduction = reduceBand.HappinessHit / selected;
						monthsOff = m_ReducedMonthsOff;
						cost = injuryBand.CostToReduce * selected;
					}
				}
				break;
			}
		}

		return happinessReduction;
	}
	
	// ---------------- Show/Hide -------------------
	
	public override void Show( EScreen screenReplacing )
	{		
		base.Show( screenReplacing );

		// If the career-ending modal is shown, the perk check is skipped, because that path
		// releases the fighter.
		if (!IsCareerEndingInjury())
		{
			CheckForMedicalInsurancePerk();
		}
	}
	
	public override void Hide( EScreen screenReplacingThis )
	{
		base.Hide( screenReplacingThis );		
	}

	// ---------------- Navigation -------------------
	
	void Cleanup()
	{
		m_Agreement = null;
		m_Fighter = null;
	}

	/// <summary>
	/// Applies the selected treatment to the fighter. A Long injury also lowers RetiralAge by one.
	/// The cost is spent unless the perk made treatment free.
	/// </summary>
	void ProgressToNextScreen()
	{
		int monthsOff;
		int cost;
		
		float happinessReduction = GetCurrentTreatmentEffects(out monthsOff, out cost);
		m_Fighter.ModifyHappiness(happinessReduction);
		m_Fighter.MonthsOfInjuryRemaining = monthsOff;

		if (m_Injury == EInjuryBand.Long)
		{
			--m_Fighter.RetiralAge;
		}

		if (!m_FreeMedical)
		{
			PlayerData.Spend(EOutgoingsReason.FighterMedicalSpending, cost);
		}

		// When the fighter cannot fight, the next screen waits until the player confirms the
		// message.
		if (m_Fighter.CanTakeFights == false)
		{
			string message = LocUtils.GetTermTranslationWithParameters("InjuryScreenFighterUnavailableMessage", new List<string>() { m_Fighter.NameFull }, m_Fighter.IsFemaleFighter());
			ModalWindow.ShowMessage(message, "Confirm", ActuallyProgressToNextScreen, false);
		}
		else
		{
			ActuallyProgressToNextScreen();
		}
	}


	void ActuallyProgressToNextScreen()
	{
		// The booked fight is popped before the remaining-fights count decides where to go next.
		PlayerData.PopBookedFight();

		if (m_Fighter.NumLeagueFightsRemaining <= 0)
		{
			ScreenFlowManager.Instance.ShowLeagueOffersForFighter(m_Fighter, null);
		}
		else
		{
			if (m_Fighter.CanTakeFights && m_Fighter.DrugBanned == false)
			{
				ScreenFlowManager.Instance.ShowFightOffers(m_Fighter, null);
			}
			else
			{
				ScreenFlowManager.Instance.ShowScreen(EScreen.MAIN);

				if (MusicManager.Instance != null)
				{
					MusicManager.Instance.PlayTrack(MusicManager.TrackName.MAIN_MENU, false);
				}
			}
		}

		// Clears the fighter and agreement, so SetupScreen must be called again before the screen
		// is reused.
		Cleanup();
	}
	
	public override void SetupFooterButtons()
	{
		// Confirm is the footer's only action and runs the full treatment application.
		FooterButtonsControl.SetRHSButtonFull("Confirm", ProgressToNextScreen, ColourPaletteType.POSITIVE_BUTTON);
	}
	
	/// <summary>
	/// Runs when the player answers yes to the release query. If injury months remain, gym
	/// reputation and every player fighter's happiness change by balance values that default to
	/// -0.5. A media tweet reports the reputation change.
	/// </summary>
	void ReleaseFighter()
	{
		string logString = string.Empty;
		
		if (m_Fighter.MonthsOfInjuryRemaining > 0)
		{
			float gymRepChange = BalanceDatabase.GetMiscBalanceFloat(-204751332, -0.5f);
			PlayerData.ModifyGymReputation(gymRepChange);

			TweetHelpers.MediaTweetFromRandomOutlet(-366045552, m_Fighter, null, null, TweetHelpers.GetFormattedTweetEffect(TweetHelpers.EffectType.TweetEffectGymRep, gymRepChange), gymRepChange >= 0f);

			float happinessChange = BalanceDatabase.GetMiscBalanceFloat(337611959, -0.5f);
			PlayerData.ModifyAllPlayerFightersHappiness(happinessChange);

			logString = TweetHelpers.GetFormattedTweetEffect(TweetHelpers.EffectType.TweetEffectAllFighterHappiness, happinessChange);
		}

		// logString stays empty when the fighter has no injury months left.
		TweetHelpers.FighterTweet(-592983350, m_Fighter, logString, false, (Fighter)null, (BoutAgreement)null);

		PlayerData.ReleaseFighter(m_Fighter, true, true);

		ScreenFlowManager.Instance.ShowScreen(EScreen.MAIN);

		Cleanup();
	}


	/// <summary>
	/// Asks for confirmation; answering no does nothing.
	/// </summary>
	public void ReleaseFighterQuery()
	{
		if (m_Fighter != null)
		{
			string message = LocUtils.GetTermTranslationWithParameters("ReleaseFighterQuery", new List<string>() { m_FighterNameString }, m_Fighter.IsFemaleFighter());
			ModalWindow.ShowQuery(message, "No", null, "Yes", ReleaseFighter);
		}
	}

	/// <summary>
	/// Callback for the career-ending message. It releases the fighter without the reputation and
	/// happiness changes made in ReleaseFighter.
	/// </summary>
	private void ReleaseAndProgressToNextScreen()
	{
		if (m_Fighter.MonthsOfInjuryRemaining > 0)
		{
			TweetHelpers.MediaTweetFromRandomOutlet(-80607638, m_Fighter, null, null, string.Empty, false);
		}
		TweetHelpers.FighterTweet(1564145895, m_Fighter, string.Empty, false, (Fighter)null, (BoutAgreement)null);

		PlayerData.ReleaseFighter(m_Fighter, true, true);

		ScreenFlowManager.Instance.ShowScreen(EScreen.MAIN);

		Cleanup();
	}

	/// <summary>
	/// Applies only to a Long injury with a fighter set. It compares Random.value with a balance
	/// chance (default 0.5), and returns true after showing the modal.
	/// </summary>
	private bool IsCareerEndingInjury()
	{
		if (m_Fighter != null && m_Injury == EInjuryBand.Long)
		{
			float random1To100 = Random.value;
			if (random1To100 <= BalanceDatabase.GetMiscBalanceFloat(-330126905, 0.5f))
			{
				List<string> dataStrings = new List<string>();
				dataStrings.Add(m_Fighter.NameFull);
				dataStrings.Add(LocUtils.GetTranslationWithDefault(m_InjuryTerm, false));
				dataStrings.Add(BalanceDatabase.GetLeagueNameTranslated(m_Agreement.LeagueID));

				string message = LocUtils.GetTermTranslationWithUntranslatedParameters("CareerEndingInjuryMessage", dataStrings, m_Fighter.IsFemaleFighter());
				ModalWindow.ShowMessage(message, "Confirm", ReleaseAndProgressToNextScreen, false);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Selects the top button, index 1 on the two-button container and 2 on the three-button one,
	/// then refreshes the preview. Confirming the message calls ProgressToNextScreen directly.
	/// </summary>
	public void CheckForMedicalInsurancePerk()
	{
		m_FreeMedical = false;

		if (m_Fighter != null && m_Fighter.HasPerk(EPerk.Medical) && TreatmentOptions != null)
		{
			m_FreeMedical = true;
			TreatmentOptions.SelectButton(m_UseTwoOptions ? 1 : 2);
			UpdateReducedTime();
			int monthsOff;
			int cost;

			GetCurrentTreatmentEffects(out monthsOff, out cost);

			List<string> dataStrings = new List<string>();
			dataStrings.Add(m_Fighter.NameFull);
			dataStrings.Add(LocUtils.GetTranslationWithDefault(m_InjuryTerm, false));
			dataStrings.Add(BalanceDatabase.GetLeagueNameTranslated(m_Agreement.LeagueID));
			// The cost shown is what the selected treatment would charge. It is not spent, because
			// m_FreeMedical is now true.
			dataStrings.Add(LocUtils.GetCostString(cost));
			dataStrings.Add(m_Fighter.Fighter.Surname);
			dataStrings.Add(LocUtils.ConvertMonthsToMonthsAndYears(monthsOff));

			string message = LocUtils.GetTermTranslationWithUntranslatedParameters(m_PerkLeagueMedicalCost, dataStrings, m_Fighter.IsFemaleFighter());
			ModalWindow.ShowMessage(message, "Confirm", ProgressToNextScreen, false);
		}
	}


}
