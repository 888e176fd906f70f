/*
 * Shows a technique's name and description, passing the fighter's female flag to the description;
 * a null technique changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GamePlanListEntry : MonoBehaviour
{
	public TextMeshProUGUI m_Title = null;
	public TextMeshProUGUI m_Description = null;

	public void SetTechnique(Technique tech, bool is_female_fighter)
	{
		if (tech != null)
		{
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Title, tech.Name, false);
			I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Description, tech.Description, false, is_female_fighter);
		}
	}
}
