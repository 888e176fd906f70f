/*
 * Shows an in-progress badge's name, description, coach and progress bar, looking up the badge's
 * name and description in the badge database.
 */
using UnityEngine;
using TMPro;

public class InProgressBadgeEntry : MonoBehaviour
{
    public TextMeshProUGUI m_Title = null;
    public TextMeshProUGUI m_Description = null;
    public TextMeshProUGUI m_CoachName = null;
    public StatSliderSingle m_Slider = null;

    public void SetProgress(InProgressBadge badge)
    {
		if (badge != null)
		{
			Badge badgeDescription = BalanceDatabase.Badges.GetBadge(badge.m_Badge);
			if (badgeDescription != null)
			{
				I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Title, badgeDescription.Name);
				I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Description, badgeDescription.DescriptionForFighter);
			}

			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_CoachName, badge.m_CoachName);

			if (m_Slider != null)
			{
				// Progress is scaled to an integer out of 1000, so 0.4567 floors to 456.
				m_Slider.Setup("", Mathf.FloorToInt(badge.m_Progress * 1000 /*Using 1000 as the max as values will always be between 0 and 1 so this gives appropriate precision*/), ColourPaletteType.SLIDER_FOREGROUND_POSITIVE);
			}
		}
    }
}
