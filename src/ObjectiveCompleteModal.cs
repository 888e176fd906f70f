/*
 * Singleton modal announcing a completed objective. The static ShowObjectiveComplete forwards to
 * the instance, which activates the modal and fills in the title and description. It adds a reward
 * line built from the objective's reward cost, coloured with the palette's positive slider colour,
 * and shows the "more unlocked" marker when this objective unlocks others. It then slides the
 * container from a set start position to zero with DOTween. HideModal deactivates the modal again.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;
using TMPro;

using DG.Tweening;

public class ObjectiveCompleteModal : Singleton<ObjectiveCompleteModal>
{
	public GameObject									m_ModalObject;
	public RectTransform								m_Container;
	public GameObject									m_MoreObjectivesUnlockedObject;
	
	public Vector2										m_TweenStartPos;
	public float										m_TweenTime;
	public Ease											m_EaseType;
	
	public TextMeshProUGUI								m_ObjectiveName;
	public TextMeshProUGUI								m_ObjectiveDesc;
	public TextMeshProUGUI								m_Reward;
	
	public PalleteSwapComponent							m_ColourComponent;

	/// <summary>
	/// Protected so instances come only through the singleton.
	/// </summary>
	protected ObjectiveCompleteModal()
	{
	}

	public static void ShowObjectiveComplete(EObjective obj)
	{
		Singleton<ObjectiveCompleteModal>.Instance.Show(obj);
	}
	
	private void Show(EObjective obj)
	{
		if (m_ModalObject != null)
		{
			m_ModalObject.SetActive(true);
		}
		
		LocUtils.SetTranslatedStringOnUI(m_ObjectiveName, PlayerData.Objectives.GetObjectiveTitle(obj));
		LocUtils.SetTranslatedStringOnUI(m_ObjectiveDesc, PlayerData.Objectives.GetObjectiveDescription(obj));
		// The cost string is colour wrapped only when a palette component exists, then used as the
		// single parameter of the reward format term.
		string reward = LocUtils.GetCostString(PlayerData.Objectives.GetObjectiveReward(obj));
		
		if (m_ColourComponent != null)
		{
			Color colour = m_ColourComponent.GetColour(ColourPaletteType.SLIDER_FOREGROUND_POSITIVE);
			reward = Utils.WrapTextWithColorTags(reward, colour);
		}
		
		List<string> paramList = new List<string>();
		paramList.Add(reward);
					
		string text = LocUtils.GetTermTranslationWithParameters("ObjectiveScreenRewardFormat", paramList);
		
		LocUtils.SetTranslatedStringOnUI(m_Reward, text);
		
		if (m_MoreObjectivesUnlockedObject != null)
		{
			// Show to indicate the completion of this unlocks more comps in the objective page
			m_MoreObjectivesUnlockedObject.SetActive(PlayerData.Objectives.DoesObjectiveUnlockNewOnes(obj));
		}
		
		if (m_Container != null)
		{
			// Resets to the start position first, so each showing replays the slide to zero over
			// m_TweenTime with m_EaseType.
			m_Container.anchoredPosition = m_TweenStartPos;
			
			Tweener tweener = DOTween.To(()=> m_Container.anchoredPosition, 
				curTarg=> m_Container.anchoredPosition=curTarg,
				Vector2.zero, 
				m_TweenTime);
			 
			tweener.SetEase(m_EaseType);
		}
	}
		
	/// <summary>
	/// Only deactivates the modal object; the text and the container position stay as they were
	/// set.
	/// </summary>
	public void HideModal()
	{
		if (m_ModalObject != null)
		{
			m_ModalObject.SetActive(false);
		}
	}
}
