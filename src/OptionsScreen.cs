/*
 * Options submenu that shows and edits the player's settings. Show copies the stored values into
 * whichever controls are assigned. The setter methods change the live values. Hide writes the
 * volume and button-sound values to PlayerPrefs and saves them. Units and easy mode go into
 * PlayerData instead and are saved as soon as they change.
 */
using UnityEngine;
using UnityEngine.UI;

/// Player settings: units, easy mode, music and sound, starting over and the credits.

public class OptionsScreen : ScreenBaseComponent
{
	public Toggle			m_MetricToggle;
	public Toggle			m_EasyModeToggle;
	public Toggle			m_ButtonSoundsToggle;
	public Slider			m_MusicSlider;
	public Slider			m_SFXSlider;

	/// <summary>
	/// The query text handed to ModalWindow.ShowQuery by NewGame.
	/// </summary>
	public string			m_NewGameQuery = "OptionsNewGameQuery";

	public override bool SubMenu
	{
		get { return true; }
	}

	public override void Show(EScreen screenReplacing)
	{
		base.Show(screenReplacing);

		// Each control is optional; an unassigned one is simply left out.
		if (m_MetricToggle != null)
		{
			m_MetricToggle.isOn = PlayerData.MetricMeasurement;
		}
		if (m_EasyModeToggle != null)
		{
			m_EasyModeToggle.isOn = PlayerData.EasyMode;
		}
		if (m_ButtonSoundsToggle != null)
		{
			m_ButtonSoundsToggle.isOn = Singleton<SFXManager>.Instance.m_ButtonSounds;
		}
		if (m_MusicSlider != null)
		{
			m_MusicSlider.value = Singleton<MusicManager>.Instance.m_Volume;
		}
		if (m_SFXSlider != null)
		{
			m_SFXSlider.value = Singleton<SFXManager>.Instance.m_Volume;
		}
	}

	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide(screenReplacingThis);

		// The sliders and the button-sound toggle only change in-memory values while the screen is
		// open. This is where those values are written, and PlayerPrefs.Save flushes them.
		Singleton<MusicManager>.Instance.WriteCurrentVolumePreference();
		Singleton<SFXManager>.Instance.WriteCurrentVolumePreference();
		Singleton<SFXManager>.Instance.WriteButtonSoundsToPrefs();
		PlayerPrefs.Save();
	}

	public override void SetupFooterButtons()
	{
		FooterButtonsControl.SetLHSButtonFull("Back", Back, ColourPaletteType.NEGATIVE_BUTTON);
	}

	void Back()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MAIN);
	}

	public void SetMetricMeasurement(bool metric)
	{
		// Saved immediately, unlike the audio settings, which wait for Hide.
		PlayerData.MetricMeasurement = metric;
		PlayerData.Save();
	}

	public void SetEasyMode(bool easy)
	{
		PlayerData.EasyMode = easy;
		PlayerData.Save();
	}

	public void SetButtonSounds(bool on)
	{
		Singleton<SFXManager>.Instance.m_ButtonSounds = on;
	}

	public void SetMusicVolume(float volume)
	{
		Singleton<MusicManager>.Instance.m_Volume = volume;
	}

	public void SetSFXVolume(float volume)
	{
		Singleton<SFXManager>.Instance.m_Volume = volume;
	}

	public void ShowCredits()
	{
		Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.CREDITS);
	}

	public void NewGame()
	{
		// Only the Yes choice is given a callback, so choosing No leaves the current game as it
		// is.
		ModalWindow.ShowQuery(m_NewGameQuery, "No", null, "Yes", StartNewGame);
	}

	void StartNewGame()
	{
		// ShowPlayerStartScreen clears the existing game before showing the start screen
		Singleton<ScreenFlowManager>.Instance.ShowPlayerStartScreen(0);
	}
}
