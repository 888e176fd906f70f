/*
 * Edits the monthly cost tier of one cross-training selection. SetupData must be called before
 * Show to supply the selection and the screen to return to. Show copies the selection into
 * m_NewOptions so that edits stay separate until they are kept, fills in the gym name, the stat
 * and up to three cost buttons, and shows the improvement text. RefreshCostOption reads the
 * pressed button back into the copy. How the edit is kept depends on the source screen: from the
 * slots screen, Back writes the tier into the existing selection; otherwise, Confirm adds the copy
 * as a new entry.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using I2.Loc;
using TMPro;

public class CrossTrainingOptionsScreen : ScreenBaseComponent
{
	public TextMeshProUGUI m_GymName;
	public TextMeshProUGUI m_StatTrained;
	public TextMeshProUGUI m_EffectText;
	public TripleButtonOptionsContainer m_TripleOptionsContainer;

	public string m_OptionsTitle = "CrossTrainingMonthlyCostTitle";

	public ColourPaletteType m_Selected;
	public ColourPaletteType m_Unselected = ColourPaletteType.TITLE_TEXT;

	public GameObject m_CancelButton;

	/// <summary>
	/// The selection being edited. When opened from the slots screen, this is the player's stored
	/// entry, so UpdateAndReturnToPreviousScreen changes it in place.
	/// </summary>
	private CrossTrainingSelection m_Selection;
	/// <summary>
	/// The working copy that the cost buttons edit. Show replaces it with a fresh copy whenever
	/// m_Selection is set.
	/// </summary>
	private CrossTrainingSelection m_NewOptions = new CrossTrainingSelection();

	private EScreen m_ScreenFrom = EScreen.CROSS_TRAINING_SLOTS;

	public override bool SubMenu
	{
		get
		{
			return true;
		}
	}

	public void SetupData(CrossTrainingSelection selection, EScreen screenFrom)
	{
		m_Selection = selection;
		m_ScreenFrom = screenFrom;
	}

	private void RefreshBasedOnCurrentSelection()
	{
		CrossTraining gym = BalanceDatabase.CrossTrainingGyms.GetCrossTrainingGym(m_Selection.GymID);

		// The length check stops a cost index beyond the improvement rate table from reading out
		// of range; in that case the effect text is simply left as it was.
		if (gym != null && gym.ImprovementRates.Length > m_NewOptions.CostSelection)
		{
			// The inverse of the rate, rounded up, becomes the first text parameter. For example,
			// a rate of 0.3 gives 3.33, which rounds up to 4.
			int statIncreaseChance = Mathf.CeilToInt(1.0f / gym.ImprovementRates[m_NewOptions.CostSelection]);

			string effectText = I2.Loc.LocUtils.GetTermTranslationWithParameters("CrossTrainingImprovementRateLongFormat",
				 new List<string>() { statIncreaseChance.ToString(), gym.GymStatAffected });

			LocUtils.SetTranslatedStringOnUI(m_EffectText, effectText);
		}
	}
	
	public override void Show (EScreen screenReplacing)
	{
		base.Show (screenReplacing);

		// With no selection supplied, nothing on the screen is refreshed.
		if (m_Selection != null)
		{
			m_NewOptions = new CrossTrainingSelection(m_Selection.GymID, m_Selection.CostSelection);

			CrossTraining gym = BalanceDatabase.CrossTrainingGyms.GetCrossTrainingGym(m_Selection.GymID);

			if (gym != null)
			{
				LocUtils.SetTranslatedStringOnUI(m_GymName, gym.GymNameTag, false, false);
				LocUtils.SetTranslatedStringOnUI(m_StatTrained, gym.GymStatAffected, false, false);

				List<string> costLabels = new List<string>();

				// At most three cost labels are built, to match the triple button container. A gym
				// with fewer costs yields fewer labels.
				for (int i = 0; i < 3; i++)
				{
					if (gym.Costs.Length > i)
					{
						string costStr = I2.Loc.LocUtils.GetTermTranslationWithParameters("CrossTrainingCostFormat", new List<string>() { gym.Costs[i].ToString() });

						costLabels.Add(costStr);
					}
				}

				if (m_TripleOptionsContainer != null)
				{
					m_TripleOptionsContainer.SetData(m_OptionsTitle, costLabels);
					// The button highlighted at open is the tier already stored on the selection.
					m_TripleOptionsContainer.SelectButton(m_NewOptions.CostSelection);
				}

				RefreshBasedOnCurrentSelection();
			}
		}

    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);
    }

    public override void SetupFooterButtons()
	{
        // The cancel (remove) button is only offered when editing an existing slot from the slots
        // screen.
        Utils.SetObjectActive(m_CancelButton, m_ScreenFrom == EScreen.CROSS_TRAINING_SLOTS);

        if (m_ScreenFrom == EScreen.CROSS_TRAINING_SLOTS)
        {
            FooterButtonsControl.SetLHSButtonFull("Back", UpdateAndReturnToPreviousScreen, ColourPaletteType.NEGATIVE_BUTTON);
        }
        else
        {
            FooterButtonsControl.SetDoubleButtons("Back", "Confirm", ReturnToPreviousScreen, SaveAndReturnToMainCrossTrainingScreen,
                ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);

        }
    }

    /// <summary>
    /// Only the cost tier is copied back; the gym ID of the stored selection stays as it was.
    /// </summary>
    private void UpdateAndReturnToPreviousScreen()
    {
        m_Selection.CostSelection = m_NewOptions.CostSelection;
        ReturnToPreviousScreen();
    }

    public void RemoveSelectionAndReturn()
    {
        PlayerData.CurrentCrossTrainingOptions.Remove(m_Selection);
        ReturnToPreviousScreen();
    }

    private void ReturnToPreviousScreen()
    {
        Singleton<ScreenFlowManager>.Instance.ShowScreen(m_ScreenFrom);
    }

	private void SaveAndReturnToMainCrossTrainingScreen()
	{
		// Confirm always returns to the slots screen, whatever m_ScreenFrom holds.
		PlayerData.CurrentCrossTrainingOptions.Add(m_NewOptions);
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.CROSS_TRAINING_SLOTS);
	}

	public void RefreshCostOption()
	{
		if (m_TripleOptionsContainer != null)
		{
			// m_CurrentSelected indexes the same way as the cost labels and the improvement rate
			// table, with 0 as the first button.
			m_NewOptions.CostSelection = m_TripleOptionsContainer.m_CurrentSelected;
			RefreshBasedOnCurrentSelection();
		}
	}
}
