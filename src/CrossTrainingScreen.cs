/*
 * Lists the player's cross-training slots in the shared scroll list: one entry per current
 * selection, followed by empty entries up to the slot count of the player's gym level. Show opens
 * and fills the list, Hide closes it, and Back goes to the main screen. Each entry receives its
 * slot index, and null marks a free slot.
 */
using UnityEngine;
using UnityEngine.Events;
using I2.Loc;
using UI.Fighter;
using UnityEngine.UI;

public class CrossTrainingScreen : ScreenBaseComponent
{
    public GameObject m_CrossTrainingPrefab;

    public string m_CrossTrainingAvailableLabel = "CrossTrainingAvailableTitle";
    public string m_CoachesButtonLabel = "Coaches";

    public override bool SubMenu
    {
        get
        {
            return true;
        }
    }

    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);
        SharedScrollListManager.Show(m_CrossTrainingAvailableLabel, false, EScrollRectConfig.WithStandardHeader, true);
        SharedScrollListManager.SetTitleStyle(TextStyleType.EVENT_TITLE);

        PopulateOptions();
    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);
        SharedScrollListManager.Hide();
    }

    public void BackToMain()
    {
        Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MAIN);
    }

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetLHSButtonFull("Back", BackToMain, ColourPaletteType.NEGATIVE_BUTTON);
    }

    private void PopulateOptions()
    {
        if (m_CrossTrainingPrefab != null && SharedScrollListManager.ContentHolder != null)
        {
            // Stays 0 when the gym level has no balance data, so only the filled slots are listed.
            int numSlots = 0;
            GymLevel gym = BalanceDatabase.GymLevels.GetGymLevel(PlayerData.GymLevel);
            if (gym != null)
            {
                numSlots = gym.NumberOfCrossTrainingSlots;
            }

            // i is declared outside the loop so the second loop carries on numbering after the
            // filled slots. For example, 2 selections and 4 slots give filled indices 0 and 1 and
            // empty indices 2 and 3.
            int i = 0;
            for (; i < PlayerData.CurrentCrossTrainingOptions.Count; i++)
            {
                var option = PlayerData.CurrentCrossTrainingOptions[i];
                AddSlotForOption(i, option);
            }

            // Called after the filled entries and before the empty ones, with the filled count and
            // the slot total, for example 2 and 4.
            SharedScrollListManager.SetNumEntriesCount(i, numSlots);

            // When the selections already meet or exceed the slot count, no empty entries are
            // added, but every selection is still shown.
            if (i < numSlots)
            {
                for (; i < numSlots; i++)
                {
                    AddSlotForOption(i, null);
                }
            }
        }
    }

    private void AddSlotForOption(int index, CrossTrainingSelection selection)
    {
        if (m_CrossTrainingPrefab != null && SharedScrollListManager.ContentHolder != null)
        {
            GameObject newItem = SharedScrollListManager.AddNewEntryToList(ref m_CrossTrainingPrefab, "option", true);
            if (newItem != null)
            {
                CrossTrainingInfoListEntry entryComponent = newItem.GetComponent<CrossTrainingInfoListEntry>();
                if (entryComponent != null)
                {
                    entryComponent.SetData(index, selection);
                }
            }
        }
    }
}
