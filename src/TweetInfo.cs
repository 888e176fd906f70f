/*
 * Fills one tweet row with the tweeter name, message and effect text. When the effect text is
 * non-empty it is coloured with the given positive or negative colour. A fighter portrait is used
 * when the tweet has a fighter and the row has a portrait. Otherwise a coach portrait is used when
 * there is a coach. Failing both, the mail icon is shown and the portrait is hidden.
 */
using UnityEngine;
using I2.Loc;
using TMPro;
using UnityEngine.UI;

public class TweetInfo : MonoBehaviour
{
	public TextMeshProUGUI m_TweeterName;
	public TextMeshProUGUI m_Text;
	public TextMeshProUGUI m_EffectText;
	public Image m_MailIcon;
	public Portrait m_FighterPortrait;

	public void Setup(TweetWindow.PendingTweet tweet, Color posColor, Color negColor)
	{
		LocUtils.SetTranslatedStringOnUI(m_TweeterName, tweet.m_Tweeter, true, false);
		LocUtils.SetTranslatedStringOnUI(m_Text, tweet.m_Message, true, false);
		LocUtils.SetTranslatedStringOnUI(m_EffectText, tweet.m_EffectText, true, false);

		if(tweet.m_EffectText != string.Empty && m_EffectText != null)
		{
			Color textCol = tweet.m_PositiveEffect ? posColor : negColor;
			m_EffectText.color = textCol;
		}

		if(tweet.m_Fighter != null && m_FighterPortrait != null)
		{
			ShowPortrait(m_FighterPortrait, true);
			if (m_FighterPortrait != null)
			{
				m_FighterPortrait.SetPortrait(tweet.m_Fighter.GetPortraitData());
			}

			ShowImage(m_MailIcon, false);
		}
		else if(tweet.m_CoachFrom != null)
		{
			ShowPortrait(m_FighterPortrait, true);
			if (m_FighterPortrait != null)
			{
				m_FighterPortrait.SetPortrait(tweet.m_CoachFrom.GetPortraitData());
			}

			ShowImage(m_MailIcon, false);
		}
		else
		{
			ShowImage(m_MailIcon, true);
			ShowPortrait(m_FighterPortrait, false);
		}
	}

	/// <summary>
	/// Turns only the Image component on or off; a null image is ignored.
	/// </summary>
	void ShowImage(Image img, bool show)
	{
		if (img != null)
		{
			img.enabled = show;
		}
	}

	/// <summary>
	/// Unlike ShowImage, this toggles the portrait's whole game object; a null portrait is ignored.
	/// </summary>
	void ShowPortrait(Portrait portrait, bool show)
	{
		if (portrait != null)
		{
			portrait.gameObject.SetActive(show);
		}
	}
}
