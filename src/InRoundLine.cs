/*
 * Sets a commentary line's speaker and text and returns the text as displayed. Commentator1
 * selects the first commentator name term, and every other value selects the second.
 */
using UnityEngine;
using TMPro;

public class InRoundLine : MonoBehaviour
{
	public TextMeshProUGUI m_Speaker = null;
    public TextMeshProUGUI m_Text = null;

	public string SetData(RoundScreen.ECommentator commentator, string line)
	{
		string text = string.Empty;
		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Speaker, commentator == RoundScreen.ECommentator.Commentator1 ? "CommentatorName_1" : "CommentatorName_2");
		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Text, line, true,false);

		if (m_Text != null)
		{
			text = m_Text.text;		//don't need to call components, we set it above
		}
		
		// Empty when m_Text is unassigned.
		return text;
	}
}
