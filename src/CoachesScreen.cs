/*
 * Fills the shared scroll list with the player's coaches, then recruitable empty slots up to the
 * current gym level's limit, then locked slots up to the highest level's limit. Show opens the
 * shared list with the coaches title before populating it, and Hide hides it again. Empty slots
 * open the hiring screen; locked slots show a message about upgrading the gym. The footer offers
 * Back to main and a route to cross-training.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using I2.Loc;

public class CoachesScreen : ScreenBaseComponent 
{
	public GameObject m_CoachPrefab					= null;
	public GameObject m_EmptySlotPrefab				= null;
	public GameObject m_EmptyUnavailableSlotPrefab	= null;
	
	public string m_CrossTrainingLabel = "CrossTrainingTitle";
    public string m_CoachesTitleLabel = "CoachesTitle";

    public override void Show(EScreen screenReplacing)
	{
		base.Show (screenReplacing);

		SharedScrollListManager.Show( m_CoachesTitleLabel, false, EScrollRectConfig.WithStandardHeader );
		
		PopulateCoaches();
	}
	
	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide (screenReplacingThis);
		
		SharedScrollListManager.Hide( true );
	}
	
	public void BackToMain()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.MAIN );
	}

	public override void SetupFooterButtons()
	{
		FooterButtonsControl.SetDoubleButtons( "Back", m_CrossTrainingLabel, BackToMain, ShowCrossTrainingOptions, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON ); 
	}

	public void PopulateCoaches()
	{
		int maxCoaches = 0;
		GymLevel level = BalanceDatabase.GymLevels.GetGymLevel( PlayerData.GymLevel );
		
		if( level != null )
		{
			maxCoaches = level.NumberOfCoaches;
		}
		
		// If the gym level can't be found, the limit is 0 and the list is left empty.
		if( maxCoaches > 0 )
		{
			List<Coach> playerCoaches = PlayerData.Coaches;
		
			for( int i = 0; i < playerCoaches.Count; ++i )
			{
				AddCoachToSharedScrollList( playerCoaches[i] );
			}

			// The count carries on into both slot loops, so locked slots start right after the
			// last recruitable slot.
			int numCoaches = playerCoaches.Count;
			
			SharedScrollListManager.SetNumEntriesCount( numCoaches, maxCoaches );
			
			if( numCoaches < maxCoaches )
			{
				// Add buttons to allow recruiting
				for( ; numCoaches < maxCoaches; ++numCoaches )
				{
					AddEmptyCoachSlotItem();
				}
			}
			
			// Disabled empty slots - to show where gym can expand to
			GymLevel maxLevel = BalanceDatabase.GymLevels.GetGymLevel( BalanceDatabase.GymLevels.MaxLevel );
			
			if( numCoaches < maxLevel.NumberOfCoaches )
			{
				for( ; numCoaches < maxLevel.NumberOfCoaches; ++numCoaches )
				{
					AddEmptyInaccessibleSlotItem();
				}
			}
		}
	}
	
	private void AddCoachToSharedScrollList( Coach coach )
	{
		if( coach != null && SharedScrollListManager.ContentHolder != null && m_CoachPrefab != null )
		{
			// Each entry is created from the prefab through the shared list and tagged "coach".
			GameObject smallCoach = SharedScrollListManager.AddNewEntryToList( ref m_CoachPrefab, "coach" );
			if( smallCoach != null )
			{
				CoachInfoListEntry smallCoachComponent = smallCoach.GetComponent<CoachInfoListEntry>();
				
				if( smallCoachComponent != null )
				{
					smallCoachComponent.SetupCoachInfo( coach );
				}
			}
		}
	}
	
	private void AddEmptyCoachSlotItem()
	{
		if( SharedScrollListManager.ContentHolder != null && m_EmptySlotPrefab != null  )
		{
			GameObject emptySlotItem = SharedScrollListManager.AddNewEntryToList( ref m_EmptySlotPrefab, "emptySlot" );
			if( emptySlotItem != null )
			{
				Button emptySlotButton = emptySlotItem.GetComponent<Button>();
				
				if( emptySlotButton != null )
				{
					// Removing listeners first keeps a reused entry from opening the hiring screen
					// twice.
					emptySlotButton.onClick.RemoveAllListeners();
					emptySlotButton.onClick.AddListener( ShowHiringScreen );
				}
			}
		}
	}
	
	private void AddEmptyInaccessibleSlotItem()
	{
		if( SharedScrollListManager.ContentHolder != null && m_EmptyUnavailableSlotPrefab != null )
		{
			GameObject emptySlotItem = SharedScrollListManager.AddNewEntryToList( ref m_EmptyUnavailableSlotPrefab, "unavailableSlot" );
			if( emptySlotItem != null )
			{
				Button emptySlotButton = emptySlotItem.GetComponent<Button>();
				
				if( emptySlotButton != null )
				{
					emptySlotButton.onClick.RemoveAllListeners();
					emptySlotButton.onClick.AddListener( ShowUpgradeGymDialogue );	
				}
			}
		}
	}
	
	private void ShowUpgradeGymDialogue()
	{
		ModalWindow.ShowMessage(  "CoachSlotUnavailableMsg", "Confirm", null ); 
	}
	
	public void ShowHiringScreen()
	{
		// The shared list is emptied before switching to the hiring screen.
		SharedScrollListManager.Clear();
		Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.AVAILABLE_COACHES_LIST );
	}
	
	private void ShowCrossTrainingOptions()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.CROSS_TRAINING_SLOTS );
	}
}
