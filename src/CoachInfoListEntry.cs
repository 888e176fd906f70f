/*
 * Populates one row of the list of hired coaches with the name, months left on contract,
 * reputation boost, portrait and two stat bars for the best stat and coaching ability.
 * SetupCoachInfo stores the coach and binds the row's Button to ShowDetailedView. That handler
 * opens the coach details screen with an extra true argument, unlike the hiring list.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class CoachInfoListEntry : MonoBehaviour
{
    public TextMeshProUGUI m_CoachName;
    public TextMeshProUGUI m_RemaingContract;
    public TextMeshProUGUI m_GymRepBoost;
    
    public Portrait m_CoachPortrait;

    public StatBar m_BestStatBar;
    public StatBar m_CoachingStatBar;

    Coach m_Coach;

    public void SetupCoachInfo(Coach coach)
    {
        // Assigned even when null, so a null coach turns clicks into no-ops while the previous row
        // content stays visible.
        m_Coach = coach;

        if (m_Coach != null)
        {
            string coachName = coach.Name;
            LocUtils.SetTranslatedStringOnUI(m_CoachName, coachName);

            string contractLength = LocUtils.GetTermTranslationWithParameters("ContractLengthFormat", new List<string>() { coach.MonthsRemainingOnContract.ToString() });
            LocUtils.SetTranslatedStringOnUI(m_RemaingContract, contractLength);

            string gymBoost = LocUtils.GetTermTranslationWithParameters("Percentage", new List<string>() { coach.GymRepDelta.ToString() });
            LocUtils.SetTranslatedStringOnUI(m_GymRepBoost, gymBoost);

            if (m_CoachPortrait != null)
            {
                m_CoachPortrait.SetPortrait(coach.GetPortraitData());
            }
            string bestStatID = string.Empty;
            int bestStat = coach.GetBestStat(out bestStatID);

            if (m_BestStatBar != null)
            {
                // Both bars use the positive slider colour; the best stat bar takes its label from
                // the ID filled in by GetBestStat.
                m_BestStatBar.ShowSingleBar(bestStatID, bestStat, ColourPaletteType.SLIDER_FOREGROUND_POSITIVE);
            }
            if (m_CoachingStatBar != null)
            {
                m_CoachingStatBar.ShowSingleBar("CoachingAbility", coach.CoachingForUI, ColourPaletteType.SLIDER_FOREGROUND_POSITIVE); 
            }

            Button buttonRef = GetComponent<Button>();
            if (buttonRef != null)
            {
                buttonRef.onClick.RemoveAllListeners();
                buttonRef.onClick.AddListener(ShowDetailedView);
            }
        }
    }

    public void ShowDetailedView()
    {
        if (m_Coach != null)
        {
            Singleton<ScreenFlowManager>.Instance.ShowCoachDetailsScreen(m_Coach, true);
        }
    }
}
