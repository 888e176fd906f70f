/*
 * Lets the player edit a fighter's nickname in a text field and saves the result to player data. A
 * caller must call SetFighterData before Show, because Show copies the current nickname into the
 * field. RandomizeNickname fills the field from NameData and remembers which index it drew. On
 * apply, the field is compared with that index's name to decide whether to store free text or the
 * index. Every Hide clears the field and drops the fighter.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;

public class ChangeFighterNicknameScreen : ScreenBaseComponent
{
	PlayerFighterInfo m_Fighter;
	public InputField m_Input = null;
	/// <summary>
	/// -1 means no random nickname has been drawn since the fighter was last set.
	/// </summary>
	int m_RandomNicknameIndex = -1;

	public override bool ShowDefaultScreenHeader
	{
		get
		{
			return false;
		}
	}

	public override bool SubMenu
	{
		get
		{
			return true;
		}
	}

	public void SetFighterData(PlayerFighterInfo fighter)
	{
		m_Fighter = fighter;
		m_RandomNicknameIndex = -1;
	}

	public override void Show(EScreen screenReplacing)
	{
		base.Show(screenReplacing);

		if (m_Input != null && m_Fighter != null)
		{
			m_Input.text = m_Fighter.Nickname;
		}
	}

	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide(screenReplacingThis);

		// Going back to the fighter details screen leaves its canvas on; leaving for any other
		// screen turns that canvas off.
		if (screenReplacingThis != EScreen.FIGHTER_DETAILS)
		{
			HideFighterDetails();
		}

		if (m_Input != null)
		{
			m_Input.text = string.Empty;
		}

		m_Fighter = null;
	}

	void HideFighterDetails()
	{
		var fighterInfo = ScreenFlowManager.Instance.FindScreenBaseForScreen(EScreen.FIGHTER_DETAILS);
		if (fighterInfo != null)
		{
			fighterInfo.SetCanvasEnabled(false);
		}
	}

	public void RandomizeNickname()
	{
		if (m_Input != null && m_Fighter != null)
		{
			m_RandomNicknameIndex = NameData.GetRandomNicknameIndex();
			m_Input.text = NameData.GetNickname(m_RandomNicknameIndex);
		}
	}

	void ReturnToPreviousScreen()
	{
		FighterScreenMode mode = FighterScreenMode.Main;

		// The details screen's mode is read before ShowScreen runs. TabClicked is then called only
		// if that mode was not Main.
		FighterDetailsScreen screen = ScreenFlowManager.Instance.FindScreenBaseForScreen(EScreen.FIGHTER_DETAILS) as FighterDetailsScreen;
		if (screen != null)
		{
			mode = screen.m_Mode;
		}

		ScreenFlowManager.Instance.ShowScreen(EScreen.FIGHTER_DETAILS);

		if (screen != null && mode != FighterScreenMode.Main)
		{
			screen.TabClicked();
		}
	}

	public override void SetupFooterButtons()
	{
		FooterButtonsControl.SetDoubleButtons("Back", "FighterDetailsApplyNickname", new UnityEngine.Events.UnityAction(ReturnToPreviousScreen), new UnityEngine.Events.UnityAction(ApplyChangeToFighter)
		   , ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
	}

	void ApplyChangeToFighter()
	{
		if (m_Input != null && m_Fighter != null)
		{
			string nickname = m_Input.text;

			// If the field still holds exactly the drawn random name, the text nickname is cleared
			// and the index is stored instead. For example, if index 7 was drawn and left
			// unedited, Nickname becomes empty and NicknameIndex becomes 7. Edited or typed names
			// are saved as text.
			if (m_RandomNicknameIndex != -1)
			{
				string randomNamePossibility = NameData.GetNickname(m_RandomNicknameIndex);
				if (randomNamePossibility == nickname)
				{
					nickname = string.Empty;
					m_Fighter.Fighter.NicknameIndex = m_RandomNicknameIndex;
				}
			}

			m_Fighter.Nickname = nickname;

			PlayerData.Save();
		}

		// This runs even when the field or the fighter is null, so the apply button always leaves
		// the screen.
		ReturnToPreviousScreen();
	}
}
