using UnityEngine;
using System;

[System.Serializable]
public class FightResult {
    /// <summary>
    /// Keeps one opponent's running tally: win and loss counts plus whether the latest recorded
    /// fight was won.
    /// </summary>
    private uint m_OpponentID;
    private int m_Wins;
    private int m_Losses;
    private bool m_WonLast;

    /// <summary>
    /// Leaves both counts at zero and WonLast false, so no fight is recorded yet.
    /// </summary>
    public FightResult () {}

    /// <summary>
    /// Starts the tally from a first fight: won true gives Wins 1, Losses 0, WonLast true.
    /// </summary>
    public FightResult (uint opponent_id, bool won) {
        m_OpponentID = opponent_id;
        m_Wins = won ? 1 : 0;
        m_Losses = won ? 0 : 1;
        m_WonLast = won;
    }

    /// <summary>
    /// Each call counts exactly one fight, so Wins plus Losses equals fights recorded.
    /// </summary>
    public void Update (bool won) {
        if (won) {
            ++m_Wins;
            m_WonLast = true;
        }
        else {
            ++m_Losses;
            m_WonLast = false;
        }
    }

    // Setters and getters...

    public uint OpponentID {
        get {
            return m_OpponentID;
        }
        set {
            m_OpponentID = value;
       }
    }

    /// <summary>
    /// Setters bypass Update, so counts and WonLast need not match.
    /// </summary>
    public int Wins {
        get {
            return m_Wins;
        }
        set {
            m_Wins = value;
        }
    }

    public int Losses {
        get {
            return m_Losses;
        }
        set {
            m_Losses = value;
        }
    }

    public bool WonLast {
        get {
            return m_WonLast;
        }
        set {
            m_WonLast = value;
        }
    }
}
