/*
 * Records the chosen track and looping flag, and keeps a music volume loaded from and written to
 * PlayerPrefs under one key.
 */
using UnityEngine;

public class MusicManager : Singleton<MusicManager>
{
    public enum TrackName
    {
        MAIN_MENU,
        FIGHT_INTRO,
        FIGHT_SMALL,
        FIGHT_MEDIUM,
        FIGHT_MASSIVE,
        HEARTBEAT
    }

    const string VOLUME_PREF = "MusicVolume";

    public float m_Volume = 1.0f;

    private TrackName m_CurrentTrack = TrackName.MAIN_MENU;
    private bool m_Looping = false;

    public TrackName CurrentTrack { get { return m_CurrentTrack; } }
    public bool Looping { get { return m_Looping; } }

    protected MusicManager() { }

    void Awake()
    {
        // Reads the saved volume, keeping the field's current value when no preference exists.
        m_Volume = PlayerPrefs.GetFloat(VOLUME_PREF, m_Volume);
    }

    public void PlayTrack(TrackName track, bool loop)
    {
        // Stores the track and flag only; no audio call is made in this method.
        m_CurrentTrack = track;
        m_Looping = loop;
    }

    public void WriteCurrentVolumePreference()
    {
        PlayerPrefs.SetFloat(VOLUME_PREF, m_Volume);
    }
}
