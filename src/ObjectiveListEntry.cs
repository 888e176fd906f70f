/*
 * Fills one objective row with its translated title, description and reward. The reward is a cost
 * string placed into the ObjectiveScreenRewardFormat term.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ObjectiveListEntry : MonoBehaviour
{
	public TextMeshProUGUI m_Title;
	public TextMeshProUGUI m_Desc;
	public TextMeshProUGUI m_Reward;
	
	public void SetObjective(EObjective obj)
	{
		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Title, PlayerData.Objectives.GetObjectiveTitle(obj), true);
		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Desc, PlayerData.Objectives.GetObjectiveDescription(obj), true);
		// The reward is turned into a cost string first, so it can fill the format term's single
		// parameter.
		string costStr = I2.Loc.LocUtils.GetCostString(PlayerData.Objectives.GetObjectiveReward(obj));
		string rewardStr = I2.Loc.LocUtils.GetTermTranslationWithParameters("ObjectiveScreenRewardFormat", new List<string>() { costStr }, false);
		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Reward, rewardStr, true);
	}
}
