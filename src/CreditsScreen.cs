/*
 * Shows two credit entries in a random order each time the screen opens, and sends each on-screen
 * link button to the matching entry. Show decides which entry fills the first slot and records any
 * swap in m_Flipped. OpenTwitterPage reads that flag later, so Show must run before a link is
 * opened.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using I2.Loc;
using TMPro;

public class CreditsScreen : ScreenBaseComponent
{
	public TextMeshProUGUI m_Name1;
	public TextMeshProUGUI m_Twitter1;

	public TextMeshProUGUI m_Name2;
	public TextMeshProUGUI m_Twitter2;

	private bool m_Flipped = false;

	/// <summary>
	/// Needs at least two entries, because Show and OpenTwitterPage index 0 and 1 directly.
	/// </summary>
	public Credit[] m_Credits = new Credit[2];

    public override bool ShowDefaultScreenHeader { get { return false; } }
    public override bool SubMenu
	{
		get
		{
			return true;
		}
	}
	
	public override void Show(EScreen screenReplacing)
	{
		base.Show(screenReplacing);

		// The integer overload of Random.Range excludes the maximum, so firstIndex is 0 or 1 and
		// secondIndex is always the other one.
		int firstIndex = UnityEngine.Random.Range(0, 2);
		int secondIndex = (firstIndex == 0) ? 1 : 0;

		m_Flipped = (firstIndex == 1);

		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Name1, m_Credits[firstIndex].m_Name);
		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Name2, m_Credits[secondIndex].m_Name);

		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Twitter1, m_Credits[firstIndex].m_Twitter);
		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Twitter2, m_Credits[secondIndex].m_Twitter);
	}
	
	public override void SetupFooterButtons()
	{
		FooterButtonsControl.SetLHSButtonFull("Back", Back, ColourPaletteType.NEGATIVE_BUTTON);
	}
	
	void Back()
	{
        Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.OPTIONS_SCREEN);
	}

	/// <summary>
	/// index is the on-screen slot. When the order is flipped, slot 0 maps to entry 1 and slot 1 to
	/// entry 0; for example, index 0 with m_Flipped true opens m_Credits[1].m_TwitterUrl.
	/// </summary>
	public void OpenTwitterPage(int index)
	{
		int newIndex = index;
		if (m_Flipped)
		{
			newIndex = (index == 0) ? 1 : 0;
		}

		Application.OpenURL(m_Credits[newIndex].m_TwitterUrl);
	}
}
