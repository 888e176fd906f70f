/*
 * Lists every cross-training gym the player is not already training at as a selectable entry in
 * the shared scroll list. Show opens the shared list with a title term and then fills it.
 * PopulateOptions walks the gym table and adds one prefab instance for each free gym. Hide closes
 * the shared list, and the footer Back button returns to the slots screen.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using I2.Loc;
using UI.Fighter;
using UnityEngine.UI;

public class CrossTrainingChoiceScreen : ScreenBaseComponent
{
	public GameObject m_CrossTrainingPrefab;

	public string m_CrossTrainingAvailableLabel = "CrossTrainingOptionsTitle";
	public string m_CoachesButtonLabel = "Coaches";

	public override bool SubMenu
	{
		get
		{
			return true;
		}
	}
	
	public override void Show (EScreen screenReplacing)
	{
		base.Show (screenReplacing);
		SharedScrollListManager.Show(m_CrossTrainingAvailableLabel, false, EScrollRectConfig.WithStandardHeader, true);
		SharedScrollListManager.SetTitleStyle(TextStyleType.EVENT_TITLE);

		PopulateOptions();
	}
	
	public override void Hide (EScreen screenReplacingThis)
	{
		base.Hide (screenReplacingThis);
		SharedScrollListManager.Hide();
	}

	public void BackToCrossTraining()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.CROSS_TRAINING_SLOTS);
	}

	public override void SetupFooterButtons()
	{
		FooterButtonsControl.SetLHSButtonFull("Back", BackToCrossTraining, ColourPaletteType.NEGATIVE_BUTTON);
	}

	private void PopulateOptions()
	{
		// Nothing is added without a prefab or a list container; AddCrossTrainingOption repeats
		// both checks for each entry.
		if (m_CrossTrainingPrefab != null && SharedScrollListManager.ContentHolder != null)
		{
			CrossTrainingGyms gyms = BalanceDatabase.CrossTrainingGyms;

			foreach (KeyValuePair<int, CrossTraining> pair in gyms.Gyms)
			{
				if (!PlayerData.IsCrossTrainingAtGym(pair.Key))
				{
					// A new choice always starts on cost option 0.
					AddCrossTrainingOption(new CrossTrainingSelection(pair.Key, 0));
				}
			}
		}
	}

	private void AddCrossTrainingOption(CrossTrainingSelection selection)
	{
		if (m_CrossTrainingPrefab != null && SharedScrollListManager.ContentHolder != null)
		{
			GameObject newItem = SharedScrollListManager.AddNewEntryToList(ref m_CrossTrainingPrefab, "option", true);
			if (newItem != null)
			{
				CrossTrainingInfoListEntry entryComponent = newItem.GetComponent<CrossTrainingInfoListEntry>();
				if (entryComponent != null)
				{
					// Entries on this list get -1 as their index, while CrossTrainingScreen passes
					// real slot positions 0 and up.
					entryComponent.SetData(-1, selection);
				}
			}
		}
	}
}
