/*
 * Builds a horizontal list of the player's fighters, followed by open and locked slots. Each entry
 * is spawned under the content holder after a shrinking padding spacer. Populate first clears
 * previous entries through Hide and adds the fighters that can take fights. It then fills open
 * slots up to the current gym level's fighter count, or one slot while the tutorial is incomplete.
 * Locked slots follow, up to the maximum gym level's count. Finally Populate enables the
 * component, so Update resets the scroll position once and disables itself again.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A horizontal scroll list that is used to show a player's fighters.
/// </summary>
public class FightersHorizontalList : MonoBehaviour
{
	public GameObject				m_ContentHolder;
	public ScrollRect				m_ScrollRect;
	public Scrollbar				m_ScrollBar;
	public Button					m_Button;
	public GameObject				m_FighterPrefab;
	public GameObject				m_EmptySlotPrefab;
	public GameObject				m_EmptyUnavailableSlotPrefab;
	public GameObject				m_PaddingPrefab;
	public float					m_StartingPaddingSize = 500.0f;
	/// <summary>Per entry to reduce by.</summary>
	public float					m_PaddingSizeReductionPerEntry;
	public float					m_MinPaddingSize;
	public float					m_PaddingHeight = 240f;
	

	/// <summary>
	/// Next spacer size. AddPadding lowers it after each spawned spacer, never below
	/// m_MinPaddingSize.
	/// </summary>
	private float					m_CurrentPaddingSize;

	public virtual void Populate ()
	{
		Hide ();

		bool doEnableRecruitFighterTutorialPointer = TutorialManager.Stage == TutorialStage.SponsorFighter_Main;
		// Counts fighters first, then carries on through the open and locked slot loops, so it
		// ends as the total number of entries shown.
		int numFightersAdded = 0;

		// Add the user's fighters - though only those who are allowed to fight.
		List<PlayerFighterInfo> playerFighters = PlayerData.Fighters;
		for (int i = 0; i < playerFighters.Count; i++)
		{
			if ( playerFighters[i].CanTakeFights == true )
			{
				RectTransform newFighter = AddFighter ( playerFighters[i] );
				++numFightersAdded;

				// Only the first fighter that spawns gets the tutorial pointer, because the flag
				// is cleared once the pointer is set.
				if ( doEnableRecruitFighterTutorialPointer && newFighter != null )
				{
					doEnableRecruitFighterTutorialPointer = false;
					Singleton<TutorialPointerControl>.Instance.SetTargetForPointer ( TutorialPointer.Down, newFighter );
				}
			}
		}

		int fighterSlotsAvailable = 0;
		GymLevel gymLevel = BalanceDatabase.GymLevels.GetGymLevel ( PlayerData.GymLevel );
		if ( gymLevel != null )
		{
			fighterSlotsAvailable = gymLevel.NumberOfFighters;
			if ( TutorialManager.Stage < TutorialStage.Complete )
			{
				// Any stage before Complete limits the list to one open slot, whatever the gym
				// allows.
				fighterSlotsAvailable = 1;
			}
		}

		if ( fighterSlotsAvailable > 0 )
		{
			// Work out how many free slots we have, if any.
			SharedScrollListManager.SetNumEntriesCount ( numFightersAdded, fighterSlotsAvailable );
			if ( numFightersAdded < fighterSlotsAvailable )
			{
				// Add as many empty slots as we have, until we run out of space.
				bool doEnableEmptySlotTutorialPointer = TutorialManager.Stage == TutorialStage.Start ||
														TutorialManager.Stage == TutorialStage.RecruitSecondFighter_Main;
				// For example, a gym allowing 3 with 1 fighter able to fight, and a maximum gym of
				// 6, gives 1 fighter, 2 open slots and 3 locked slots.
				for (;numFightersAdded < fighterSlotsAvailable; ++numFightersAdded )
				{
					RectTransform newEmptySlot = AddEmptySlotItem();
					if ( doEnableEmptySlotTutorialPointer == true && newEmptySlot != null )
					{
						Singleton<TutorialPointerControl>.Instance.SetTargetForPointer ( TutorialPointer.Down, newEmptySlot );
                        doEnableEmptySlotTutorialPointer = false;
					}
				}
			}

			GymLevel maxGym = BalanceDatabase.GymLevels.GetGymLevel(BalanceDatabase.GymLevels.MaxLevel );

			// Add empty unavailable slots until we reach the max.
			if ( numFightersAdded < maxGym.NumberOfFighters )
			{
				for ( ; numFightersAdded < maxGym.NumberOfFighters; ++numFightersAdded )
				{
					AddEmptyInaccessibleSlotItem();
				}
			}
		}

		// Finally enable updating.
		enabled = true;
	}

	public void SetVisible ( bool vis )
	{
		if ( m_ScrollBar != null )
		{
			m_ScrollBar.gameObject.SetActive ( vis );
		}
		if ( m_ScrollRect != null )
		{
			m_ScrollRect.gameObject.SetActive ( vis );
			if ( vis == true )
			{
				// The list jumps back to its start each time it is made visible.
				m_ScrollRect.normalizedPosition = Vector2.zero;
			}
		}
		if ( m_Button != null )
		{
			// The button is usable only while the list is hidden.
			m_Button.interactable = !vis;
		}
	}

	/// <summary>
	/// Calls RecycleAll on every prefab that Populate spawns from. Populate calls this first so it
	/// rebuilds the list instead of appending to it.
	/// </summary>
	public virtual void Hide()
	{
		if ( m_EmptySlotPrefab != null )
		{
			m_EmptySlotPrefab.RecycleAll ();
		}
		if ( m_EmptyUnavailableSlotPrefab != null )
		{
			m_EmptyUnavailableSlotPrefab.RecycleAll();
		}
		if ( m_FighterPrefab != null )
		{
			m_FighterPrefab.RecycleAll ();
		}
		if ( m_PaddingPrefab != null )
		{
			m_PaddingPrefab.RecycleAll ();
		}
	}

	private RectTransform AddFighter ( PlayerFighterInfo fighter )
	{
		if ( fighter != null && m_ContentHolder != null && m_FighterPrefab != null )
		{
			AddPadding ();

			var newFighterObj = m_FighterPrefab.Spawn(m_ContentHolder.transform);
			if ( newFighterObj != null )
			{
				SmallFighterListEntry fighterInfo = newFighterObj.GetComponent<SmallFighterListEntry> ();
				if ( fighterInfo != null )
				{
					fighterInfo.SetUpFighterInfo ( fighter );
				}

				// Returned so Populate can aim a tutorial pointer at it. It is null when the
				// fighter, holder or prefab is missing.
				return newFighterObj.GetComponent<RectTransform> ();
			}
		}
		
		return null;
	}

	protected RectTransform AddEmptySlotItem ()
	{
		if ( m_ContentHolder != null && m_EmptySlotPrefab != null )
		{
			AddPadding ();

            var newEmptySlot = m_EmptySlotPrefab.Spawn(m_ContentHolder.transform);
			if ( newEmptySlot != null  )
			{
				Button emptySlotButton = newEmptySlot.GetComponent<Button>();
				if ( emptySlotButton != null )
				{
					// Removing listeners before adding means a slot that already had listeners
					// ends with ShowRecruitment as its only click handler.
					emptySlotButton.onClick.RemoveAllListeners();
					emptySlotButton.onClick.AddListener(ShowRecruitment);
				}

				return newEmptySlot.GetComponent<RectTransform> ();
			}
		}
		return null;
	}

	protected void AddEmptyInaccessibleSlotItem ()
	{
		if ( m_ContentHolder != null && m_EmptyUnavailableSlotPrefab != null )
		{
			AddPadding ();

            var newEmptySlot = m_EmptyUnavailableSlotPrefab.Spawn(m_ContentHolder.transform);
			if ( newEmptySlot != null  )
			{
				Button emptySlotButton = newEmptySlot.GetComponent<Button>();
				if ( emptySlotButton != null )
				{
					emptySlotButton.onClick.RemoveAllListeners();
					// Locked slots get ShowUpgradeGymDialogue; subclasses can override it, as they
					// can ShowRecruitment.
					emptySlotButton.onClick.AddListener(ShowUpgradeGymDialogue);
				}
			}
		}
	}

	protected virtual void ShowUpgradeGymDialogue ()
	{
		ModalWindow.ShowMessage( "FighterSlotUnavailableMsg", "Confirm", null, false );
	}

	public virtual void ShowRecruitment ()
	{
		Singleton<ScreenFlowManager>.Instance.ShowProspects ();
	}

	protected void AddPadding ()
	{
		if ( m_ContentHolder != null && m_PaddingPrefab != null )
		{
            var newPadding = m_PaddingPrefab.Spawn(m_ContentHolder.transform);

			if ( newPadding != null )
			{
				ListEntryPaddingAnim paddingAnim = newPadding.GetComponent<ListEntryPaddingAnim> ();
				if ( paddingAnim != null )
				{
					paddingAnim.m_ShrinkType = EShrinkType.Horizontal;
					paddingAnim.StartShrink ( m_CurrentPaddingSize );

					LayoutElement layoutElem = paddingAnim.GetComponent<LayoutElement> ();
					if ( layoutElem != null )
					{
						// Every spacer gets the same minimum height, while its shrink runs
						// horizontally from m_CurrentPaddingSize.
						layoutElem.minHeight = m_PaddingHeight;
					}

					m_CurrentPaddingSize = m_CurrentPaddingSize - m_PaddingSizeReductionPerEntry;
					if ( m_CurrentPaddingSize <= m_MinPaddingSize )
					{
						m_CurrentPaddingSize = m_MinPaddingSize;
					}
				}
			}
		}
	}

	protected void ResetScrolling()
	{
		if ( m_ScrollRect != null )
		{
			// Zero on both axes is the left and bottom end of the content.
			m_ScrollRect.horizontalNormalizedPosition = 0.0f;
			m_ScrollRect.verticalNormalizedPosition = 0.0f;
		}
	}

	/// <summary>
	/// Runs only while the component is enabled. Populate enables it, so the reset happens once, on
	/// a frame after the entries are spawned.
	/// </summary>
	private void Update()
	{
		ResetScrolling ();
		enabled = false;
	}
}
