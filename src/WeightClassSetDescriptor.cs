/*
 * Shows a weight class's title and description and routes button clicks. When SetData gets a
 * PlayerStartScreen, the button reports the stored index and class back to it. Without one,
 * callers must supply the click action through SetButtonAction. All listeners are removed whenever
 * the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using TMPro;

public class WeightClassSetDescriptor : MonoBehaviour
{
	public TextMeshProUGUI m_Title;
	public TextMeshProUGUI m_Description;
	public Button m_Button;

	private int m_Index;
	private WeightClassEnums m_WC;
	private PlayerStartScreen m_Screen;

	public void SetData(int choiceIndex, WeightClassEnums wcEnum, PlayerStartScreen screen)
	{
		// If any of the three UI references is missing, nothing is set, including the stored
		// index, class and screen.
		if (m_Button != null && m_Title != null && m_Description != null)
		{
			string titleToSet = WeightClassNames.GetLongName(wcEnum);
			// The description term is the short class name with "Desc" appended.
			string descToSet = WeightClassNames.GetName(wcEnum) + "Desc";

			LocUtils.SetTranslatedStringOnUI(m_Title, titleToSet, true, false);
			LocUtils.SetTranslatedStringOnUI(m_Description, descToSet, true, false);

			m_Screen = screen;
			m_Index = choiceIndex;
			m_WC = wcEnum;

			if (m_Screen != null)
			{
				// Existing listeners are cleared first, so reusing the entry does not stack click
				// handlers.
				m_Button.onClick.RemoveAllListeners();
				m_Button.onClick.AddListener(() => { Selected(); });
			}
		}
	}

	public void SetButtonAction(UnityEngine.Events.UnityAction action)
	{
		if (m_Button != null)
		{
			m_Button.onClick.RemoveAllListeners();
			m_Button.onClick.AddListener(action);
		}
	}

	void OnDisable()
	{
		if (m_Button != null)
		{
			m_Button.onClick.RemoveAllListeners();
		}
	}

	public void Selected()
	{
		if (m_Screen != null)
		{
			m_Screen.SetWeightClassFromIndex(m_Index, m_WC);
		}
	}
}
