/*
 * Fills a coach header with the coach's portrait, name, localised speciality, and best stat with
 * its value. SetCoach shows the header only for a non-null coach. A null coach leaves the
 * visibility and text as they were.
 */
using UnityEngine;
using TMPro;
using I2.Loc;
using System.Collections.Generic;

public class CoachHeader : MonoBehaviour
{
    public Portrait m_Portrait = null;
    public TextMeshProUGUI m_CoachName = null;
    public TextMeshProUGUI m_CoachType = null;
    public TextMeshProUGUI m_BestStat = null;

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void SetCoach(Coach coach)
    {
        if (coach != null)
        {
            SetActive(true);

            // The portrait is optional; the text fields are passed to LocUtils whether or not they
            // are assigned.
            if (m_Portrait != null)
            {
                m_Portrait.SetPortrait(coach.GetPortraitData(), false);
            }

            LocUtils.SetTranslatedStringOnUI(m_CoachName, coach.Name, true);
            LocUtils.SetTranslatedStringOnUI(m_CoachType, LocUtils.GetTermTranslationWithParameters("CoachingSpecialityFormat", new List<string> { coach.GetCoachType() }), true);

            string statName;
            // GetBestStat returns the value and passes the stat's name out, and both fill the
            // FightStatWithValue term's parameters.
            int bestStat = coach.GetBestStat(out statName);
            LocUtils.SetTranslatedStringOnUI(m_BestStat, LocUtils.GetTermTranslationWithParameters("FightStatWithValue", new List<string> { statName, bestStat.ToString() }), true);
        }
    }
}
