/*
 * Shows a league's contract offer to a fighter and lets the player accept it or send a counter
 * offer. SetupData must run before Show, because Show and RefreshDisplay read the offer, the
 * negotiation and the counter copy it sets. The m_CounterMode flag decides which objects, perk
 * buttons and footer buttons RefreshDisplay shows. The sliders and the perk list only edit the
 * counter copy. SubmitCounter passes that copy to the negotiation: on acceptance the fighter signs
 * with the counter terms, otherwise the returned terms become the displayed offer and a response
 * tweet appears. ContractOffer bundles a league ID, tier, negotiation and its current offer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using I2.Loc;

public class LeagueContractOfferScreen : ScreenBaseComponent
{		
	public override bool SubMenu{ get { return true; } }

	public string m_TitleFormat = "LeagueContractOfferTitleFormat";

	/// <summary>
	/// Shown only in offer mode, while m_CounterObjects are shown only in counter mode;
	/// SetObjectsActive toggles both sets on every refresh.
	/// </summary>
	public GameObject[]			m_OfferObjects;
	public GameObject[]			m_CounterObjects;
	public Slider				m_MoneySlider;
	public Slider				m_FightsSlider;
	public ColourPaletteType	m_EnabledButtonColour = ColourPaletteType.STANDARD_BUTTON;
	public ColourPaletteType	m_DisabledButtonColour = ColourPaletteType.NEGATIVE_BUTTON;
	public TMPro.TextMeshProUGUI	m_Title;

	// The displays
	public TMPro.TextMeshProUGUI	m_OfferUndercard;
	public TMPro.TextMeshProUGUI	m_OfferMaincard;
	public TMPro.TextMeshProUGUI	m_OfferMainEvent;
	public TMPro.TextMeshProUGUI	m_OfferFights;
	
	// The counter displays
	public TMPro.TextMeshProUGUI	m_CounterUndercard;
	public TMPro.TextMeshProUGUI	m_CounterMaincard;
	public TMPro.TextMeshProUGUI	m_CounterMainEvent;
	public TMPro.TextMeshProUGUI	m_CounterFights;
	
	public GameObject				m_CounterButton;
	public GameObject				m_FinalOfferTitle;
	public GameObject				m_PerkListEntryPrefab;
	public GameObject				m_RemovePerkListEntryPrefab;
	public GameObject				m_TweetHolder;

	public TweetInfo	m_CounterOfferResponse;

	/// <summary>
	/// AdjustGrids writes an absolute anchoredPosition to each of these, so repeated refreshes
	/// never add up the offset.
	/// </summary>
	public RectTransform[]	m_AdjustableGridPositions;

	public Vector2			m_XGridAdjust = new Vector2( 100, 0 );
	public Vector2			m_XGridAdjustFourThree = new Vector2( 133, 0 );

	public GameObject		m_NoPerksTitle;

	/// <summary>
	/// One perk slot: a label, a button that opens the perk list, and a palette control that
	/// colours the button by its enabled state.
	/// </summary>
	[System.Serializable]
	public class PerkSetup
	{
		public TMPro.TextMeshProUGUI	m_Text;
		public Button	m_Button;
		public PalleteSwapComponent	m_PalleteControl;

		/// <summary>
		/// An empty name hides the button and leaves the label text as it was; a non-empty name
		/// sets the translated label and shows the button. In both cases the interactable state and
		/// colour are applied.
		/// </summary>
		public void SetName( string str, bool enableButton, ColourPaletteType enabled, ColourPaletteType disabled )
		{
			if( str != string.Empty )
				LocUtils.SetTranslatedStringOnUI( m_Text, str, true, false );

			if( m_Button != null)
				Utils.SetObjectActive( m_Button.gameObject, str != string.Empty );

			SetEnabled( enableButton , enabled, disabled);
		}

		void SetEnabled( bool enabled, ColourPaletteType enabledColour, ColourPaletteType disabled )
		{
			if( m_Button != null)
				m_Button.interactable = enabled;

			if( m_PalleteControl != null )
				m_PalleteControl.SetPaletteType( enabled ? enabledColour : disabled );
		}
	}

	/// <summary>
	/// SetupPerks walks this array by index, so slot i shows the i-th perk of the active list; any
	/// slot beyond the names gets an empty name.
	/// </summary>
	public PerkSetup[] m_PerkDisplay = new PerkSetup[3];


	/// <summary>
	/// False shows the league's offer and true shows the counter editor; Show always resets it to
	/// false.
	/// </summary>
	private bool m_CounterMode = false;

	private	PlayerFighterInfo		m_FighterInfo;
	private ContractOffer 			m_CurrentOffer;
	/// <summary>
	/// SetupData replaces this with its own copy, so clearing it after a signed counter does not
	/// empty the caller's dictionary. Its count decides whether a Back button is offered.
	/// </summary>
	private	Dictionary<int, ContractOffer>	m_ContractOffers = new Dictionary<int,ContractOffer>();

	private LeagueContractNegotiation	m_Negotiation;

	/// <summary>
	/// Taken from the viewed ContractOffer; it is what offer mode shows and what Accept signs. A
	/// rejected counter copies its terms into it.
	/// </summary>
	private LeagueContractOffer			m_CurrentNegotiationOffer;

	/// <summary>
	/// Built from the viewed offer in SetupData; the sliders and the perk picks write only into
	/// this copy.
	/// </summary>
	private LeagueContractOffer			m_CounterOffer;

	public DisableComponentInFirstUpdate m_FightGridDisabler;
	public DisableComponentInFirstUpdate m_AmountsGridDisabler;

	/// <summary>
	/// HideTweet clears any response left from an earlier visit and sets the footer, and
	/// RefreshDisplay then sets it again for the current mode. m_CurrentOffer must already be set
	/// by SetupData, or the title lookup fails.
	/// </summary>
	public override void Show(EScreen screenReplacing)
	{
		base.Show (screenReplacing);

		m_CounterMode = false;

		HideTweet();

		RefreshDisplay();

		LocUtils.SetTranslatedStringOnUI( m_Title, BalanceDatabase.GetLeagueName( m_CurrentOffer.m_LeagueID, false ), true, false );

		if( m_FightGridDisabler != null )
			m_FightGridDisabler.Restart();

		if( m_AmountsGridDisabler != null )
			m_AmountsGridDisabler.Restart();
	}

	/// <summary>
	/// Must be called before Show. The counter copy starts equal to the league's offer, and the
	/// sliders are placed from the negotiation and that offer.
	/// </summary>
	public void SetupData( PlayerFighterInfo fighter, ContractOffer offerViewing, Dictionary<int, ContractOffer> currentOffers)
	{
		m_FighterInfo = fighter;
		m_ContractOffers = new Dictionary<int, ContractOffer>(currentOffers);
		m_CurrentOffer = offerViewing;
		m_Negotiation = offerViewing.m_Negotiation;
		m_CurrentNegotiationOffer = offerViewing.m_Offer;

		m_CounterOffer = new LeagueContractOffer( m_CurrentNegotiationOffer );

		SetupSliders();
	}

	/// <summary>
	/// Redraws everything for the current mode: visible object sets, grid offset, counter and
	/// final-offer markers, amounts, perk slots and footer buttons.
	/// </summary>
	private void RefreshDisplay()
	{
		SetObjectsActive( m_OfferObjects, !m_CounterMode );
		SetObjectsActive( m_CounterObjects, m_CounterMode );

		AdjustGrids();

		if( m_CounterButton != null )
		{
			// If this is a counter offer, don't show the counter offer button.
			if( m_CurrentOffer.m_LeagueID == BalanceDatabase.GetLocalLeagueID() || m_CounterMode || m_CurrentNegotiationOffer.IsFinalOffer )
			{
				m_CounterButton.SetActive( false );
			}
			else
			{
				m_CounterButton.SetActive( true );
			}
		}

		// Set the final offer title.
		if( m_FinalOfferTitle != null )
		{
			// The final-offer title is shown only in offer mode, and only when the league's offer
			// is final.
			if( !m_CounterMode && m_CurrentNegotiationOffer.IsFinalOffer )
			{
				m_FinalOfferTitle.SetActive( true );
			}
			else
			{
				m_FinalOfferTitle.SetActive( false );
			}
		}

		SetupMoneyAndFights();

		SetupPerks();

		if( m_CounterMode )
		{
			// In counter mode, Back returns to the offer view and the right button submits the
			// counter.
			FooterButtonsControl.SetDoubleButtons( "Back", "LeagueContractOfferSubmitCounter", Back, SubmitCounter, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON );
		}
		else
		{
			SetupFooterButtons();
		}
	}

	/// <summary>
	/// In offer mode each grid is moved to the wide or 4:3 offset; for example, on a 4:3 screen
	/// every rect gets (133, 0). In counter mode every rect gets (0, 0).
	/// </summary>
	private void AdjustGrids()
	{
		if( m_AdjustableGridPositions != null && m_AdjustableGridPositions.Length > 0 )
		{
			Vector2 gridAdjust = Vector2.zero;
			// Don't add in any adjustment for counter mode because the response box only needs x adjustment in the normal offer screen.
			if( !m_CounterMode )
			{
				gridAdjust = Utils.IsFourThreeAspect() ? m_XGridAdjustFourThree : m_XGridAdjust;
			}
			for( int i=0; i < m_AdjustableGridPositions.Length; ++i )
			{
				RectTransform rt = m_AdjustableGridPositions[i];
				if( rt != null )
				{
					rt.anchoredPosition = gridAdjust;
				}
			}
		}
	}

	/// <summary>
	/// Null arrays and null entries are skipped. An object with a TextMeshPro component only has
	/// that component toggled and stays active itself.
	/// </summary>
	private void SetObjectsActive( GameObject[] objs, bool active )
	{
		if( objs != null && objs.Length > 0 )
		{
			for( int i=0; i < objs.Length; ++i )
			{
				if( objs[ i ] != null )
				{	
					// text mesh pro fakes the enabled functionality with an object.
					TMPro.TextMeshProUGUI tmpro = objs[i].GetComponent<TMPro.TextMeshProUGUI>();
					if( tmpro != null )
						tmpro.enabled = active;
					else					
						objs[ i ].SetActive( active );
				}
			}
		}
	}

	/// <summary>
	/// Fills both the offer and the counter labels on each call, whatever the mode, so the slider
	/// handlers can call it to update the counter figures at once.
	/// </summary>
	private void SetupMoneyAndFights()
	{
		// Setup the offer display
		int offerUnder = m_CurrentNegotiationOffer.UnderCardPay;
		int offerMain = m_CurrentNegotiationOffer.MainCardPay;
		int offerMainEvent = m_CurrentNegotiationOffer.MainEventPay;

		// Setup the counter offer
		int counterUnder = m_CounterOffer.UnderCardPay;
		int counterMain = m_CounterOffer.MainCardPay;
		int counterMainEvent = m_CounterOffer.MainEventPay;


		// Setup the offer display
		int offerFights = m_CurrentNegotiationOffer.NumFights;
		int counterFights = m_CounterOffer.NumFights;

		LocUtils.SetTranslatedStringOnUI( m_OfferUndercard, LocUtils.GetCostString( offerUnder ), true, false );
		LocUtils.SetTranslatedStringOnUI( m_OfferMaincard, LocUtils.GetCostString( offerMain ), true, false );
		LocUtils.SetTranslatedStringOnUI( m_OfferMainEvent, LocUtils.GetCostString( offerMainEvent ), true, false );

		LocUtils.SetTranslatedStringOnUI( m_CounterUndercard, LocUtils.GetCostString( counterUnder ), true, false );
		LocUtils.SetTranslatedStringOnUI( m_CounterMaincard, LocUtils.GetCostString( counterMain ), true, false );
		LocUtils.SetTranslatedStringOnUI( m_CounterMainEvent, LocUtils.GetCostString( counterMainEvent ), true, false );
		LocUtils.SetTranslatedStringOnUI( m_OfferFights, offerFights.ToString(), true, false );
		LocUtils.SetTranslatedStringOnUI( m_CounterFights, counterFights.ToString(), true, false );
	}

	/// <summary>
	/// Perk IDs missing from the perk table are skipped, so the slot index follows the found names
	/// and not the raw ID list. With an empty table or no perks, every slot is empty and the
	/// no-perks title is shown.
	/// </summary>
	private void SetupPerks()
	{
		List<string> perkNames = new List<string>();

		Dictionary<int, Perk> perks = BalanceDatabase.Perks.GetPerks();
		if( perks.Count > 0 )
		{
			List<int> perkIDs = m_CounterMode ? m_CounterOffer.Perks : m_CurrentNegotiationOffer.Perks;
			for( int i=0; i < perkIDs.Count; ++i )
			{
				Perk perkAdding;
				if( perks.TryGetValue( perkIDs[ i ], out perkAdding ) )
				{
					perkNames.Add( perkAdding.Name );
				}
			}
		}

		Utils.SetObjectActive( m_NoPerksTitle, perkNames.Count == 0 );

		// Now set up the button states.
		for( int i=0; i < m_PerkDisplay.Length; ++i )
		{
			PerkSetup perkDisplayer = m_PerkDisplay[i];

			if( perkDisplayer != null )
			{
				bool enableButton = false;
				// Only slots the league's offer already fills can be edited; for example, if the
				// league offered two perks, slots 0 and 1 are interactable in counter mode and
				// slot 2 is not.
				if( m_CounterMode && i < m_CurrentNegotiationOffer.Perks.Count )
					enableButton = true;

				// If we've already setup this one...
				if( i < perkNames.Count )
				{
					perkDisplayer.SetName( perkNames[i], enableButton, m_EnabledButtonColour, m_DisabledButtonColour);
				}
				else
				{
					perkDisplayer.SetName( string.Empty, enableButton, m_EnabledButtonColour, m_DisabledButtonColour );
				}
			}
		}
	}

	/// <summary>
	/// Fight max: when the balance value (default 20) exceeds the negotiation's MaxNumFights it is
	/// used; otherwise MaxNumFights plus a random 1 to 4 is used, since the int Range excludes 5.
	/// For example, MaxNumFights 25 gives a max of 26 to 29. The money slider is a 0 to 1 fraction
	/// that starts at the negotiation's last pay percentage.
	/// </summary>
	private void SetupSliders()
	{
		if( m_FightsSlider != null )
		{
			m_FightsSlider.minValue = 1.0f;

			int lim = m_Negotiation.MaxNumFights;

			int maxFightsFromBalance = BalanceDatabase.GetMiscBalanceInt(1219512953, 20);

			m_FightsSlider.maxValue = maxFightsFromBalance > lim ? maxFightsFromBalance : (lim + UnityEngine.Random.Range(1, 5));

			m_FightsSlider.value = m_CurrentNegotiationOffer.NumFights;
		}

		if( m_MoneySlider != null )
		{
			m_MoneySlider.minValue = 0.0f;
			m_MoneySlider.maxValue = 1.0f;

			// Setup from the last offer.
			m_MoneySlider.value = m_Negotiation.PayOfferPercentage;
		}
	}

	/// <summary>
	/// During the second-fighter tutorial stage, leaving for the league contract screen steps the
	/// tutorial back. Any other exit during either offer stage moves it forward.
	/// </summary>
	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide (screenReplacingThis);

		if( TutorialManager.Stage == TutorialStage.RecruitSecondFighter_LeagueOffer && screenReplacingThis == EScreen.LEAGUE_CONTRACT )
		{
			TutorialManager.Retreat();
		}
		else if( TutorialManager.Stage == TutorialStage.LeagueOffer || TutorialManager.Stage == TutorialStage.RecruitSecondFighter_LeagueOffer )
		{
			TutorialManager.Advance();
		}
	}

	/// <summary>
	/// A Back button appears only when there is more than one offer to return to; otherwise Accept
	/// fills the footer.
	/// </summary>
	public override void SetupFooterButtons()
	{
		if( m_ContractOffers.Count > 1 )
		{
			FooterButtonsControl.SetDoubleButtons( "Back", "Accept", Back, Accept, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON );
		}
		else
		{
			FooterButtonsControl.SetRHSButtonFull( "Accept", Accept, ColourPaletteType.POSITIVE_BUTTON );
		}
	}

	/// <summary>
	/// Perks are only picked from counter mode, so closing the list always returns to counter mode
	/// and redraws the slots and footer.
	/// </summary>
	void ExitPerksMode()
	{
		SharedScrollListManager.Hide();
		SetCanvasEnabled( true );

		m_CounterMode = true;
		RefreshDisplay();


	}

	/// <summary>
	/// index is the perk slot being edited. The canvas is disabled before the list opens, and the
	/// footer Back calls ExitPerksMode, which enables it again even when no list was built.
	/// </summary>
	public void OpenPerksButton( int index )
	{
		SetCanvasEnabled( false );

		if( m_PerkListEntryPrefab != null )
		{
			SharedScrollListManager.Show( "LeagueContractOfferAvailablePerks", false, EScrollRectConfig.WithStandardHeader );

			if( m_RemovePerkListEntryPrefab != null )
			{
				// The clear entry is added first and removes the perk at this slot.
				GameObject removeObj = SharedScrollListManager.AddNewEntryToList( ref  m_RemovePerkListEntryPrefab, "clearPerks", true );
				if (removeObj != null)
				{
					Button clearButton = removeObj.GetComponent<Button>();
					if (clearButton != null)
					{
						clearButton.onClick.RemoveAllListeners();
						clearButton.onClick.AddListener(() =>
							{
								ClearPerk(index);
							});
					}
				}
			}

			Dictionary<int, Perk> allPerks = BalanceDatabase.Perks.GetPerks();
			foreach( KeyValuePair<int, Perk> kvp in allPerks )
			{
				if( kvp.Value != null )
				{
					GameObject newPerkDisplayer = SharedScrollListManager.AddNewEntryToList( ref m_PerkListEntryPrefab, "perk", true );
					if( newPerkDisplayer != null )
					{
						PerkDescriptionEntry descEntry = newPerkDisplayer.GetComponent<PerkDescriptionEntry>();
						if( descEntry != null )
						{
							descEntry.SetPerk( m_CurrentOffer.m_LeagueID, kvp.Value );
						}

						Button b = newPerkDisplayer.GetComponent<Button>();
						if( b != null )
						{
							b.onClick.RemoveAllListeners();

							// Each listener keeps its own copy of the perk ID.
							int forcedCopy = kvp.Key;
							b.onClick.AddListener( () => { SelectPerk( index, forcedCopy ); });
						}
					}
				}
			}
		}
			
		FooterButtonsControl.SetLHSButtonFull( "Back", ExitPerksMode, ColourPaletteType.NEGATIVE_BUTTON );
	}

	/// <summary>
	/// An out-of-range index changes nothing. Removing shifts later perks down: for example, [4, 7,
	/// 9] cleared at 0 becomes [7, 9], and slot 0 then shows 7.
	/// </summary>
	private void ClearPerk( int index )
	{
		if( m_CounterOffer.Perks.Count > index && index >= 0 )
		{
			m_CounterOffer.Perks.RemoveAt( index );
		}

		ExitPerksMode();
	}

	/// <summary>
	/// An in-range index replaces that perk; otherwise the perk is appended. For example, with one
	/// perk, a pick from slot 2 lands at index 1 and is shown in slot 1.
	/// </summary>
	private void SelectPerk( int index, int perkID )
	{
		if( m_CounterOffer.Perks.Count > index && index >= 0 )
		{
			m_CounterOffer.Perks[ index ] = perkID;
		}
		else
		{
			m_CounterOffer.Perks.Add( perkID );
		}

		ExitPerksMode();
	}

	public void FightSliderMoved()
	{
		if( m_FightsSlider != null )
		{
			// The float slider value is truncated to a whole number of fights.
			m_CounterOffer.NumFights = (int)m_FightsSlider.value;
			SetupMoneyAndFights();
		}
	}

	/// <summary>
	/// The contract data turns the slider fraction into the three card pays. If the league has no
	/// contract data, the counter is left unchanged.
	/// </summary>
	public void MoneySliderMoved()
	{
		if( m_MoneySlider != null )
		{
			FightLeagueContract contract = BalanceDatabase.FightLeagues.GetContractData( m_CurrentOffer.m_LeagueID );
			if(  contract != null )
			{
				int underP = 0;
				int mainP = 0;
				int mainEv = 0;

				contract.GetPay( m_MoneySlider.value, ref underP, ref mainP, ref mainEv);

				m_CounterOffer.UnderCardPay = underP;
				m_CounterOffer.MainCardPay = mainP;
				m_CounterOffer.MainEventPay = mainEv;

				SetupMoneyAndFights();
			}
		}
	}

	/// <summary>
	/// Signs the league's offer as shown and saves. The fighter then goes to fight offers if able
	/// to fight and not drug banned, and otherwise to the main screen.
	/// </summary>
	private void Accept()
	{
		if( m_FighterInfo != null )
		{
			m_FighterInfo.SetLeague( m_CurrentOffer.m_LeagueID, m_CurrentNegotiationOffer );

			PlayerData.Save();

			if( m_FighterInfo.CanTakeFights && !m_FighterInfo.DrugBanned )
			{
				Singleton<ScreenFlowManager>.Instance.ShowFightOffers( m_FighterInfo );
			}
			else
			{
				Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.MAIN );
			}
		}
	}

	/// <summary>
	/// In counter mode this only returns to the offer view and keeps the counter edits. Otherwise
	/// it returns to the offer list with the stored offers, stepping the second-fighter tutorial
	/// back first.
	/// </summary>
	private void Back()
	{
		if( m_CounterMode )
		{
			m_CounterMode = false;

			RefreshDisplay();
		}
		else
		{	
			if( TutorialManager.Stage == TutorialStage.RecruitSecondFighter_LeagueOffer )
			{
				TutorialManager.Retreat();
			}

			Singleton<ScreenFlowManager>.Instance.ShowLeagueOffersForFighter( m_FighterInfo, m_ContractOffers );
		}
	}

	public void ShowCounterOfferOptions()
	{
		m_CounterMode = true;
		RefreshDisplay();
	}

	/// <summary>
	/// The tweet stays on screen until Confirm, which completes the signing.
	/// </summary>
	private void CounterOfferAccepted()
	{
		if( m_FighterInfo != null )
		{
			ShowTweet();

			FooterButtonsControl.SetRHSButtonFull( "Confirm", ExitAfterCounterOfferAcceptance, ColourPaletteType.POSITIVE_BUTTON );
		}
	}

	/// <summary>
	/// Signs with the counter terms, saves, and clears the stored offers before moving on the same
	/// way as Accept.
	/// </summary>
	private void ExitAfterCounterOfferAcceptance()
	{
		HideTweet();

		m_FighterInfo.SetLeague( m_CurrentOffer.m_LeagueID, m_CounterOffer );

		PlayerData.Save();
		
		m_ContractOffers.Clear();

		if( m_FighterInfo.CanTakeFights && !m_FighterInfo.DrugBanned )
		{
			Singleton<ScreenFlowManager>.Instance.ShowFightOffers( m_FighterInfo );
		}
		else
		{
			Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.MAIN );
		}
	}

	/// <summary>
	/// The negotiation receives the counter by ref and may change it. On rejection, its terms
	/// become the displayed offer and the sliders are reset to them. Back leaves counter mode, and
	/// only then are the tweet and the Confirm footer set, so that Back's refresh does not
	/// overwrite them.
	/// </summary>
	private void SubmitCounter()
	{
		bool offerAccepted = m_Negotiation.MakeCounterOffer( ref m_CounterOffer );
		if( offerAccepted )
		{
			CounterOfferAccepted();
		}
		else
		{
			// Set the counter offer and display
			m_CurrentNegotiationOffer.CopyFromOffer( ref m_CounterOffer );
			SetupSliders();

			// go back to the main screen and show the tweet.
			Back();
			ShowTweet();

			FooterButtonsControl.SetRHSButtonFull( "Confirm", HideTweet, ColourPaletteType.POSITIVE_BUTTON );
		}
	}

	/// <summary>
	/// Restores the header, help button and tutorial pointer that ShowTweet hid, and puts back the
	/// offer-mode footer buttons.
	/// </summary>
	void HideTweet()
	{
		Utils.SetObjectActive(m_TweetHolder, false);
		ScreenHeaderControl.SetActive(true);
		HelpButtonControl.RefreshVisibility();
		TutorialManager.Instance.ShowPointer();

		// Setup the footer buttons.
		SetupFooterButtons();
	}

	void ShowTweet()
	{
		// Setup the tweet.
		if (m_TweetHolder != null && m_CounterOfferResponse != null && TweetWindow.Instance )
		{
			HelpButtonControl.Hide();

			ScreenHeaderControl.SetActive( false );

			TutorialPointerControl.Instance.Hide();

			Utils.SetObjectActive(m_TweetHolder, true);

			string additionalText = m_Negotiation.GetTweetAboutCounterOffer();

			// The league name is used as the tweeter, and the negotiation supplies the text about
			// the counter.
			TweetWindow.PendingTweet tweet = new TweetWindow.PendingTweet( BalanceDatabase.GetLeagueName( m_CurrentOffer.m_LeagueID, false ), additionalText, string.Empty, false, null, null, true  );

			m_CounterOfferResponse.Setup( tweet, TweetWindow.Instance.m_PositiveEffectColour, TweetWindow.Instance.m_NegativeEffectColour );

			// Find the sprite for this tweeter.
			TweetWindow.MediaSprite ms = TweetWindow.Instance.GetMediaSprite( tweet.m_Tweeter );
			if( ms != null )
			{
				ms.ApplyTo( m_CounterOfferResponse.m_MailIcon, 1.0f );
			}
		}
	}

	/// <summary>
	/// Base tutorial requirements apply only during the two league-offer stages.
	/// </summary>
	public override void ApplyTutorialRequirements()
	{
		if( TutorialManager.Stage == TutorialStage.LeagueOffer || TutorialManager.Stage == TutorialStage.RecruitSecondFighter_LeagueOffer )
		{
			base.ApplyTutorialRequirements();
		}
	}
}

[System.Serializable]
public class ContractOffer
{
	public LeagueContractNegotiation	m_Negotiation;
	public LeagueContractOffer			m_Offer;

	public int			m_LeagueID;
	public int			m_Tier;

	public ContractOffer()
	{
	}

	/// <summary>
	/// The current offer starts as the negotiation's initial offer; with a null negotiation,
	/// m_Offer stays null.
	/// </summary>
	public ContractOffer( int leagueID, int tier, LeagueContractNegotiation negotiation )
	{
		m_LeagueID = leagueID;
		m_Negotiation = negotiation;
		m_Tier = tier;
		if(m_Negotiation != null)
		{
			m_Offer = m_Negotiation.GetInitialOffer();
		}
	}
}
