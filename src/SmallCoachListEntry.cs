/*
 * Shows a coach's shortened name, portrait and best stat in a small row, and makes the row's
 * Button open the coach details screen.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SmallCoachListEntry : MonoBehaviour
{
    public TextMeshProUGUI m_FighterName;
    public TextMeshProUGUI m_Style;
    public Portrait m_Portrait;
    private Coach m_Coach;

    public void SetupCoachInfo(Coach coach)
    {
        if (coach != null)
        {
            // Set only for a non-null coach, so a null call keeps the previously shown coach and
            // its click target.
            m_Coach = coach;
            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_FighterName, coach.ShortenedName, true);

            if (m_Portrait != null)
            {
                m_Portrait.SetPortrait(coach.GetPortraitData(), false);
            }

            if (m_Style != null)
            {
                string bestStat = coach.GetBestStat();
                I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Style, bestStat, false);
            }

            Button butt = GetComponent<Button>();
            if(butt != null)
            {
                // Clearing listeners keeps a reused row from opening the screen several times per
                // click.
                butt.onClick.RemoveAllListeners();
                butt.onClick.AddListener(ShowDetailedView);
            }
        }
    }

    public void ShowDetailedView()
    {
		if (m_Coach != null)
		{
			Singleton<ScreenFlowManager>.Instance.ShowCoachDetailsScreen(m_Coach, true, true);
		}
    }
}
