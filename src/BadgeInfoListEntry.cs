/*
 * Fills a badge row's title and its description, which is the fighter or the coach version of the
 * badge text, and passes the gender flag; a null badge leaves the previous text in place.
 */
using I2.Loc;
using UnityEngine;

using TMPro;

public class BadgeInfoListEntry : MonoBehaviour
{
    public TextMeshProUGUI m_Title;
    public TextMeshProUGUI m_Description;

    public void SetBadge(Badge badgeEntry, bool isFighter, bool isFemaleFighter)
    {
        if (badgeEntry != null)
        {
            LocUtils.SetTranslatedStringOnUI(m_Title, badgeEntry.Name);
            LocUtils.SetTranslatedStringOnUI(m_Description, isFighter ? badgeEntry.DescriptionForFighter : badgeEntry.DescriptionForCoach, gender: isFemaleFighter);
        }
    }
}
