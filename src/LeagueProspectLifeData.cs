/*
 * Two small holders: EventDateAndLocation records an event's month, year, region, location and
 * main-event flag, and SimulatedFightData pairs the two LeagueFighters of one fight.
 */
using UnityEngine;

public class EventDateAndLocation
{
    public EventDateAndLocation(int month, int year, int region, string location, bool main_event)
    {
        m_Month = month;
        m_Year = year;
        m_Region = region;
        m_Location = location;
        m_MainEvent = main_event;
    }

    /// <summary>
    /// Same effect as the other constructor; location is only read, never reassigned, so the ref
    /// changes nothing for the caller.
    /// </summary>
    public EventDateAndLocation(int month, int year, int region, ref string location, bool main_event)
    {
        m_Month = month;
        m_Year = year;
        m_Region = region;
        m_Location = location;
        m_MainEvent = main_event;
    }

    /// <summary>
    /// Matches on month and year alone; region, location and main-event flag are ignored, so two
    /// events in the same month compare equal.
    /// </summary>
    public bool IsEqual(int month, int year)
    {
        return m_Month == month && m_Year == year;
    }

    public int Region
    {
        get { return m_Region; }
    }

    public string Location
    {
        get { return m_Location; }
    }

    public bool IsMainEvent
    {
        get { return m_MainEvent; }
    }

    private int m_Month = 0;
    private int m_Year = 0;
    private int m_Region = 0;
    private bool m_MainEvent = false;
    private string m_Location = null;
}

public class SimulatedFightData
{
    public SimulatedFightData(LeagueFighter f1, LeagueFighter f2)
    {
        m_Fighter1 = f1;
        m_Fighter2 = f2;
    }

    public LeagueFighter Fighter1
    {
        get { return m_Fighter1; }
    }

    public LeagueFighter Fighter2
    {
        get { return m_Fighter2; }
    }

    private LeagueFighter m_Fighter1 = null;
    private LeagueFighter m_Fighter2 = null;
}
