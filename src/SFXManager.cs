/*
 * Holds the sound-effect volume and the button-sounds option. Both are loaded from PlayerPrefs on
 * Awake and written back only by their Write methods.
 */
using UnityEngine;

public class SFXManager : Singleton<SFXManager>
{
    const string VOLUME_PREF = "SFXVolume";
    const string BUTTON_SOUNDS_PREF = "ButtonSounds";

    public float m_Volume = 1.0f;
    public bool m_ButtonSounds = true;

    protected SFXManager() { }

    void Awake()
    {
        m_Volume = PlayerPrefs.GetFloat(VOLUME_PREF, m_Volume);
        // The bool is stored as an int, 1 or 0; the inspector value is the default.
        m_ButtonSounds = PlayerPrefs.GetInt(BUTTON_SOUNDS_PREF, m_ButtonSounds ? 1 : 0) != 0;
    }

    public void PlayButtonClick()
    {
        // Sound output is silent in this build; the button-sounds option is kept for the prefs
    }

    public void WriteCurrentVolumePreference()
    {
        PlayerPrefs.SetFloat(VOLUME_PREF, m_Volume);
    }

    public void WriteButtonSoundsToPrefs()
    {
        PlayerPrefs.SetInt(BUTTON_SOUNDS_PREF, m_ButtonSounds ? 1 : 0);
    }
}
