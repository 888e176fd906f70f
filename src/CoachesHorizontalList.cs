/*
 * Builds a horizontal strip showing the player's coaches, reusing the fighters list base. The
 * strip can hold a cross-training button, one entry per coach, recruitable empty slots up to the
 * current gym level's coach limit, and locked slots up to the limit of the highest gym level.
 * Populate clears the old items, rebuilds the strip and then enables the component. The next
 * Update resets scrolling and disables the component again. Hide also recycles the cross-training
 * button instances.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine.UI;

public class CoachesHorizontalList : FightersHorizontalList 
{
	public GameObject		m_CrossTrainingPrefab			= null;

	public override void Populate()
	{
		Hide();
		
		// Stays 0 if the gym level can't be found, and then nothing but the enabled flag is set.
		int maxCoaches = 0;
		GymLevel level = BalanceDatabase.GymLevels.GetGymLevel( PlayerData.GymLevel );
		
		if( level != null )
		{
			maxCoaches = level.NumberOfCoaches;
		}
		
		if( maxCoaches > 0 )
		{
			// The button appears from the coach-specials tutorial step onwards.
			if( TutorialManager.Stage >= TutorialStage.CoachSpecials_Details ) // Allow player to see cross training, but not complete it
			{
				AddCrossTrainingButton();
			}
		
			List<Coach> coaches = PlayerData.Coaches;
			
			for( int i = 0; i < coaches.Count; ++i )
			{
				AddCoach( coaches[i] );
			}
			
			// numCoaches keeps counting through both slot loops. For example, 2 coaches with a
			// limit of 4 and a max-level limit of 6 gives 2 recruit slots and 2 locked slots.
			int numCoaches = coaches.Count;
			
			SharedScrollListManager.SetNumEntriesCount( numCoaches, maxCoaches );
	
			if( numCoaches < maxCoaches )
			{
				// During the hire-coach tutorial the flag stays true, so the pointer is retargeted
				// for each empty slot and ends up on the last one added.
				bool addedPointerToEmptySlot = TutorialManager.Stage == TutorialStage.HireCoach_Main;
			
				// Add buttons to allow recruiting
				for( ; numCoaches < maxCoaches; ++numCoaches )
				{
					RectTransform emptySlot = AddEmptySlotItem();
					if( emptySlot != null && addedPointerToEmptySlot )
					{
						addedPointerToEmptySlot = true;
						Singleton<TutorialPointerControl>.Instance.SetTargetForPointer( TutorialPointer.Down, emptySlot );
					}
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
		
		// Enabling lets Update run once after this rebuild.
		base.enabled = true;
	}

	private void AddCoach( Coach coach )
	{
		if( coach != null && m_ContentHolder != null && m_FighterPrefab != null )
		{
			AddPadding();
			
			GameObject smallCoach = m_FighterPrefab.Spawn( m_ContentHolder.transform );
			if( smallCoach != null )
			{
				SmallCoachListEntry smallCoachComponent = smallCoach.GetComponent<SmallCoachListEntry>();
				
				if( smallCoachComponent != null )
				{
					smallCoachComponent.SetupCoachInfo( coach );
				}
			}
		}
	}
	
	protected void AddCrossTrainingButton()
	{
		if( m_ContentHolder != null && m_CrossTrainingPrefab != null )
		{
			AddPadding();
			
			GameObject smallCoach = m_CrossTrainingPrefab.Spawn( m_ContentHolder.transform );
			
			if( smallCoach != null )
			{
				Button crossTrainButton = smallCoach.GetComponent<Button>();
				
				if( crossTrainButton != null )
				{
					// Clearing first keeps a reused spawned instance from keeping an earlier click
					// listener.
					crossTrainButton.onClick.RemoveAllListeners();
					crossTrainButton.onClick.AddListener( ShowCrossTraining );
				}
			
				LineOfTextEntry textComponent = smallCoach.GetComponent<LineOfTextEntry>();
				
				if( textComponent != null )
				{
					int maxCrossTrainingSlots = 0;
					GymLevel level = BalanceDatabase.GymLevels.GetGymLevel( PlayerData.GymLevel );
					if( level != null )
					{
						// Shows how many cross-training options are in use against the slots this
						// gym level allows.
						maxCrossTrainingSlots = level.NumberOfCrossTrainingSlots;
					}

					int currentCrossTrainingNum = PlayerData.CurrentCrossTrainingOptions.Count;
					
					string text = LocUtils.GetTermTranslationWithParameters( "GymAmountFormat", new List<string>() { currentCrossTrainingNum.ToString(), maxCrossTrainingSlots.ToString() } );
					textComponent.SetText( text );
				}
			}
		}
	}

	public override void ShowRecruitment()
	{
		// Opening recruitment during the hire-coach tutorial step advances the tutorial.
		if( TutorialManager.Stage == TutorialStage.HireCoach_Main )
		{
			TutorialManager.Advance();
		}
		
		Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.AVAILABLE_COACHES_LIST );
	}
	
	protected override void ShowUpgradeGymDialogue()
	{
		ModalWindow.ShowMessage( "CoachSlotUnavailableMsg", "Confirm", null );
	}
	
	public void ShowCrossTraining()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.CROSS_TRAINING_SLOTS );
	}
	
	// Similar issue - initial populate in Show, SmallFighterList controls subsequent updates after population, so we can disable afterwards.
	private void Update()
	{
		ResetScrolling();
		base.enabled = false;
	}
	
	public override void Hide()
	{
		base.Hide();
		
		if( m_CrossTrainingPrefab != null )
		{
			m_CrossTrainingPrefab.RecycleAll();
		}
	}
}
