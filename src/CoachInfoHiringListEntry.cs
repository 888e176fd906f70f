/*
 * Populates one row of the coach-hiring list from a Coach and wires the row's Button so a click
 * opens that coach's details screen. SetupCoachInfo must run first: it stores the coach and the
 * owning screen that ShowDetails later reads. It also writes the name, reputation boost, best
 * stat, coaching ability and coach type through LocUtils.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class CoachInfoHiringListEntry : MonoBehaviour
{
    public TextMeshProUGUI m_CoachName;
    public TextMeshProUGUI m_GymRepBoost;
    public TextMeshProUGUI m_BestStat;
    public TextMeshProUGUI m_CoachingStat;
    public TextMeshProUGUI m_CoachType;

    public Portrait m_CoachPortrait;

    HireCoachesScreen m_ScreenRef;
    Coach m_Coach;
    string m_CoachNameStr;

    public void SetupCoachInfo(Coach coach, HireCoachesScreen screen)
    {
        // The coach is stored before the null check, so a null coach makes later clicks do nothing
        // while the row keeps its old text.
        m_Coach = coach;
        m_ScreenRef = screen;

        if (m_Coach != null)
        {
            m_CoachNameStr = coach.Name;
            LocUtils.SetTranslatedStringOnUI(m_CoachName, m_CoachNameStr);

            string gymBoost = LocUtils.GetTermTranslationWithParameters("Percentage", new List<string>() { coach.GymRepDelta.ToString() });
            LocUtils.SetTranslatedStringOnUI(m_GymRepBoost, gymBoost);

            if (m_CoachPortrait != null)
            {
                m_CoachPortrait.SetPortrait(coach.GetPortraitData());
            }
            string bestStatID = string.Empty;
            // GetBestStat returns the value and fills in the stat's ID, which becomes the label
            // argument of the FightStatWithValue term.
            int bestStat = coach.GetBestStat(out bestStatID);

            LocUtils.SetTranslatedStringOnUI(m_BestStat, LocUtils.GetTermTranslationWithParameters("FightStatWithValue", new List<string>() { bestStatID, bestStat.ToString() }));
            LocUtils.SetTranslatedStringOnUI(m_CoachingStat, LocUtils.GetTermTranslationWithParameters("FightStatWithValue", new List<string>() { LocUtils.GetTranslationWithDefault("CoachingAbility"), coach.CoachingForUI.ToString() }));

            LocUtils.SetTranslatedStringOnUI(m_CoachType, LocUtils.GetTermTranslationWithParameters("BulletPoint", new List<string>() { LocUtils.GetTranslationWithDefault(coach.GetCoachType()) }));

            Button buttonRef = GetComponent<Button>();
            if (buttonRef != null)
            {
                // Clearing first stops repeated setup of the same row from stacking extra
                // ShowDetails handlers, each of which would fire on one click.
                buttonRef.onClick.RemoveAllListeners();
                buttonRef.onClick.AddListener(ShowDetails);
            }
        }
    }

    public void ShowDetails()
    {
        if (m_Coach != null)
        {
            if (m_ScreenRef != null)
            {
                m_ScreenRef.SetClearOnHide(false);
            }

            // The tutorial only advances when it is waiting on the coach list, so clicks at other
            // stages do not move it on.
            if (TutorialManager.Stage == TutorialStage.CoachList)
            {
                TutorialManager.Advance();
            }

            Singleton<ScreenFlowManager>.Instance.ShowCoachDetailsScreen(m_Coach);
        }
    }
}
