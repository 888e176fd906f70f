/*
 * Shows every fighter the player has in the shared scroll list, followed by open slots up to the
 * current gym level's fighter count. Locked slots then fill up to the maximum gym level's count.
 * Show opens the shared list with a standard header before populating it, and Hide closes it. Open
 * slots and the footer button clear the list and go to the prospect list, while locked slots show
 * a gym upgrade message.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using DarkTonic.MasterAudio;

public class FightersScreen : ScreenBaseComponent
{
	public GameObject			m_FighterPrefab;
	public GameObject			m_EmptySlotPrefab;
	public GameObject			m_EmptyUnavailableSlotPrefab;
	public string				m_ProspectsLabel = "Prospects";
	public string				m_FightersTitleLabel = "FightersTitle";

	public override void Show ( EScreen screenReplacing )
	{
		base.Show ( screenReplacing );

		SharedScrollListManager.Show ( m_FightersTitleLabel, false, EScrollRectConfig.WithStandardHeader );

		// Runs after the shared list is shown. Each add checks ContentHolder and skips the entry
		// if it is null.
		PopulateFighters ();
	}

	public override void Hide ( EScreen screenReplacingThis )
	{
		base.Hide ( screenReplacingThis );

		SharedScrollListManager.Hide ();
	}

	public void BackToMain ()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen ( EScreen.MAIN );
	}

	public override void SetupFooterButtons()
	{
		FooterButtonsControl.SetDoubleButtons ( "Back", m_ProspectsLabel, BackToMain, ShowProspects, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON );
	}

	public void PopulateFighters ()
	{
		// All fighters are added here, including those that cannot take fights, and no tutorial
		// slot limit applies.
		List<PlayerFighterInfo> playerFighters = PlayerData.Fighters;
		for (int i = 0; i < playerFighters.Count; i++)
		{
			AddFighterToSharedScrollList ( playerFighters[i] );
		}

		// Add empty slots for the number of fighters available.
		// Note we don't add & display slots for the fighters the player currently has.
		int fighterSlotsAvailable = 0;
		GymLevel gymLevel = BalanceDatabase.GymLevels.GetGymLevel ( PlayerData.GymLevel );
		if ( gymLevel != null )
		{
			fighterSlotsAvailable = gymLevel.NumberOfFighters;
		}

		if ( fighterSlotsAvailable > 0 )
		{
			// Work out how many free slots we have, if any.
			int numFilledSlots = PlayerData.Fighters.Count;
			// Passes the filled and available counts to the shared list before any slot is added.
			SharedScrollListManager.SetNumEntriesCount ( numFilledSlots, fighterSlotsAvailable );
			if ( numFilledSlots < fighterSlotsAvailable )
			{
				// Add as many empty slots as we have, until we run out of space.
				for (;numFilledSlots < fighterSlotsAvailable; ++numFilledSlots )
				{
					AddEmptyFighterSlotItem ();
				}
			}

			GymLevel maxGym = BalanceDatabase.GymLevels.GetGymLevel(BalanceDatabase.GymLevels.MaxLevel);

			// Add empty unavailable slots until we reach the max.
			if ( numFilledSlots < maxGym.NumberOfFighters )
			{
				// numFilledSlots carries on from the open-slot loop, so locked slots only fill the
				// gap up to the maximum.
				for ( ; numFilledSlots < maxGym.NumberOfFighters; ++numFilledSlots )
				{
					AddEmptyInaccessibleSlotItem();
				}
			}
		}
	}

	private void AddFighterToSharedScrollList ( PlayerFighterInfo fighter )
	{
		if ( fighter != null && SharedScrollListManager.ContentHolder != null && m_FighterPrefab != null )
		{
			GameObject newFighterListEntry = SharedScrollListManager.AddNewEntryToList ( ref m_FighterPrefab, "fighter", true );
			if ( newFighterListEntry != null )
			{
				FighterInfoListEntry fighterInfo = newFighterListEntry.GetComponent<FighterInfoListEntry> ();
				if ( fighterInfo != null )
				{
					fighterInfo.SetUpFighterInfo ( fighter );
				}
			}
		}
	}

	private void AddEmptyFighterSlotItem ()
	{
		if ( SharedScrollListManager.ContentHolder != null && m_EmptySlotPrefab != null )
		{
			GameObject newEmptySlot = SharedScrollListManager.AddNewEntryToList ( ref m_EmptySlotPrefab, "emptySlot", true );
			if ( newEmptySlot != null )
			{
				UnityEngine.UI.Button newEmptySlotButton = newEmptySlot.GetComponent<UnityEngine.UI.Button> ();
				if ( newEmptySlotButton != null )
				{
					// Clearing listeners first leaves ShowProspects as the only click handler.
					newEmptySlotButton.onClick.RemoveAllListeners ();
					newEmptySlotButton.onClick.AddListener (ShowProspects);
				}
			}
		}
	}

	private void AddEmptyInaccessibleSlotItem ()
	{
		if ( SharedScrollListManager.ContentHolder != null && m_EmptyUnavailableSlotPrefab != null )
		{
			GameObject newEmptySlot = SharedScrollListManager.AddNewEntryToList ( ref m_EmptyUnavailableSlotPrefab, "unavailableSlot", true );
			if ( newEmptySlot != null )
			{
				UnityEngine.UI.Button newEmptySlotButton = newEmptySlot.GetComponent<UnityEngine.UI.Button> ();
				if ( newEmptySlotButton != null )
				{
					newEmptySlotButton.onClick.RemoveAllListeners ();
					newEmptySlotButton.onClick.AddListener (ShowUpgradeGymDialogue);
				}
			}
		}
	}


	private void ShowUpgradeGymDialogue ()
	{
		ModalWindow.ShowMessage( "FighterSlotUnavailableMsg", "Confirm", null, false );
	}

	public void ShowProspects ()
	{
		// Empties the shared list before switching screens.
		SharedScrollListManager.Clear ();

		Singleton<ScreenFlowManager>.Instance.ShowScreen ( EScreen.PROSPECT_LIST );
	}
}
