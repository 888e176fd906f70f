/*
 * Shows one cross-training slot, either empty or holding a chosen gym with its per-tier costs,
 * improvement figures and a highlight on the chosen cost tier. SetData must be called first
 * because it stores the index and selection that Clicked reads. A click on a filled slot opens its
 * options screen, and a click on an empty slot opens gym selection.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class CrossTrainingInfoListEntry : MonoBehaviour
{
    public GameObject m_FilledSlotInfoHolder;
    public GameObject m_EmptySlotInfoHolder;
    public TextMeshProUGUI m_GymName;
    public TextMeshProUGUI m_GymStatTrained;
    /// <summary>
    /// Each array starts with three entries, one per cost tier; the highlight loops below index 0
    /// to 2.
    /// </summary>
    public TextMeshProUGUI[] m_Cost = new TextMeshProUGUI[3];
    public TextMeshProUGUI[] m_ImprovementRate = new TextMeshProUGUI[3];

    public Image[] m_Highlight = new Image[3];


    private int m_Index;
    private CrossTrainingSelection m_Selection;

    public void SetData(int index, CrossTrainingSelection selection)
    {
        // Exactly one of the two holders is shown, depending on whether a selection exists.
        SetObjectActive(m_FilledSlotInfoHolder, selection != null);
        SetObjectActive(m_EmptySlotInfoHolder, selection == null);

        m_Index = index;
        m_Selection = selection;

        if (selection != null)
        {
            CrossTraining gymRef = BalanceDatabase.CrossTrainingGyms.GetCrossTrainingGym(selection.GymID);

            if (gymRef != null)
            {
                LocUtils.SetTranslatedStringOnUI(m_GymName, gymRef.GymNameTag, false);
                LocUtils.SetTranslatedStringOnUI(m_GymStatTrained, gymRef.GymStatAffected, false);

                int numFighter = PlayerData.CountActiveFighters();
                string numFightStr = numFighter.ToString();

                // Cost.
                List<string> args = new List<string>() {string.Empty, numFightStr };
                for (int i = 0; i < gymRef.Costs.Length; ++i)
                {
                    args[0] = LocUtils.GetCostString(gymRef.Costs[i]);

                    string costText = LocUtils.GetTermTranslationWithParameters("CrossTrainingCostTimesFightersFormat", args);
                    LocUtils.SetTranslatedStringOnUI(m_Cost[i], costText);
                }

                // Improvement Rate.
                if (gymRef.ImprovementRates.Length > selection.CostSelection)
                {
                    // Rates are only written when the selected tier index exists in the array.
                    // Each one shows the reciprocal rounded up, so a rate of 0.3 gives 1/0.3 =
                    // 3.33, shown as 4.
                    for (int i = 0; i < gymRef.ImprovementRates.Length; ++i)
                    {
                        int gymLength = Mathf.CeilToInt(1.0f / gymRef.ImprovementRates[i]);
                        LocUtils.SetTranslatedStringOnUI(m_ImprovementRate[i], gymLength.ToString());
                    }
                }

                // Highlight the selected cost.
                if (m_Index == -1)
                {
                    // An index of -1 turns off all three highlights. Otherwise only the one
                    // matching CostSelection is lit, so CostSelection 1 enables only
                    // m_Highlight[1].
                    for (int i = 0; i < 3; ++i)
                    {
                        m_Highlight[i].enabled = false;
                    }
                }
                else
                {
                    for (int i = 0; i < 3; ++i)
                    {
                        m_Highlight[i].enabled = i == selection.CostSelection;
                    }
                }
            }
        }


        // The click handler is bound whether or not a selection exists, because an empty slot
        // still has to open gym selection.
        Button button = gameObject.GetComponent<Button>();
        if (button)
        {
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(Clicked);
        }
    }

    void SetObjectActive(GameObject obj, bool active)
    {
        if (obj != null)
        {
            obj.SetActive(active);
        }
    }
    private void Clicked()
    {
        if (m_Selection != null)
        {
            Singleton<ScreenFlowManager>.Instance.ShowCrossTrainingOptionsScreen(m_Selection);
        }
        else
        {
            // Open gym selection.
            Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.CROSS_TRAINING_SELECTION);
        }
    }
}
