/*
 * Records one league fight as a snapshot of both fighters' IDs, name indices and ranks, plus card
 * placement, weight class and a result type, and persists it in a fixed binary layout. The fighter
 * constructor fills the snapshot once. Display names are rebuilt on demand from NameData, except a
 * player fighter's nickname, which is copied as text from PlayerData. Post-fight ranks are set
 * afterwards through setters and feed IsTitleFight.
 */
#pragma warning disable 168
#pragma warning disable 414

using UnityEngine;
using System.Collections.Generic;
using MEC;
using System.Xml.Serialization;
using System.IO;
using I2.Loc;

[System.Serializable]
public class LeagueEventFight
{
    /// <summary>
    /// Says which side, if any, was a player fighter, and so whether WinnerName or LoserName uses
    /// the stored m_Nickname.
    /// </summary>
    public enum ELeagueEventType
    {
        PlayerFighterWon,
        PlayerFighterLost,
        NonPlayerFight
    }

    public LeagueEventFight()
    {

    }

    public LeagueEventFight(Fighter winner, Fighter loser, int winnerRankPreFight, int loserRankPreFight, ECardPlacement card_placement, WeightClassEnums weight_class)
    {
        // If either fighter is null nothing is copied, so the event stays NonPlayerFight with IDs
        // 0 and result type Max.
        if (winner != null && loser != null)
        {
            m_WinnerID = winner.ID;
            m_WinnerForename = winner.ForenameIndex;
            m_WinnerSurname = winner.SurnameIndex;
            m_WinnerNickname = winner.NicknameIndex;
            if (winner.IsPlayerFighter)
            {
                m_Type = ELeagueEventType.PlayerFighterWon;
                // A player fighter's nickname is kept as text rather than an index; if PlayerData
                // has no entry, m_Nickname stays empty.
                PlayerFighterInfo pf = PlayerData.GetFighter(m_WinnerID);
                if (pf != null)
                {
                    m_Nickname = pf.Nickname;
                }
            }

            m_LoserID = loser.ID;
            m_LoserForename = loser.ForenameIndex;
            m_LoserSurname = loser.SurnameIndex;
            m_LoserNickname = loser.NicknameIndex;
            // This branch runs after the winner's, so if both are player fighters m_Type ends as
            // PlayerFighterLost and m_Nickname holds the loser's nickname.
            if (loser.IsPlayerFighter)
            {
                m_Type = ELeagueEventType.PlayerFighterLost;
                PlayerFighterInfo pf = PlayerData.GetFighter(m_LoserID);
                if (pf != null)
                {
                    m_Nickname = pf.Nickname;
                }
            }

            m_CardPlacement = card_placement;
            m_WeightClass = weight_class;
            // Unity's integer Random.Range excludes its upper bound, so this picks one of the
            // values 0 to 4.
            m_ResultType = (EFightResult)Random.Range(0, 5);

            // Only the pre-fight ranks are set here; WinnerRank and LoserRank stay 0 until set
            // through their setters or Load, so IsTitleFight reads true until then.
            m_WinnerRankPreFight = winnerRankPreFight;
            m_LoserRankPreFight = loserRankPreFight;
        }
    }

    [XmlIgnore]
    public string WinnerName
    {
        get 
        {
            string forename = NameData.GetForename(m_WinnerForename);
            string surname = NameData.GetSurname(m_WinnerSurname);
            // Uses the stored text nickname only when the winner was the player fighter; otherwise
            // looks the nickname index up in NameData.
            string nickname = (m_Type == ELeagueEventType.PlayerFighterWon)?m_Nickname:NameData.GetNickname(m_WinnerNickname);

            // The parts go to the FighterNameFormat term in the order forename, nickname, surname.
            return LocUtils.GetTermTranslationWithUntranslatedParameters("FighterNameFormat", new List<string>() { forename, nickname, surname });
        }
    }
    [XmlIgnore]
    public string LoserName
    {
        get
        {
            string forename = NameData.GetForename(m_LoserForename);
            string surname = NameData.GetSurname(m_LoserSurname);
            string nickname = (m_Type == ELeagueEventType.PlayerFighterLost) ? m_Nickname : NameData.GetNickname(m_LoserNickname);

            return LocUtils.GetTermTranslationWithUntranslatedParameters("FighterNameFormat", new List<string>() { forename, nickname, surname });
        }
    }

    public int WinnerRank
    {
        get { return m_WinnerRank; }
        set { m_WinnerRank = value; }
    }

    public int LoserRank
    {
        get { return m_LoserRank; }
        set { m_LoserRank = value; }
    }

    public int WinnerRankPreFight
    {
        get { return m_WinnerRankPreFight; }
        set { m_WinnerRankPreFight = value; }
    }

    public int LoserRankPreFight
    {
        get { return m_LoserRankPreFight; }
        set { m_LoserRankPreFight = value; }
    }

    public uint WinnerID
    {
        get { return m_WinnerID; }
    }

    public uint LoserID
    {
        get { return m_LoserID; }
    }

    public ECardPlacement CardPlacement
    {
        get { return m_CardPlacement; }
        set { m_CardPlacement = value; }
    }

    public WeightClassEnums WeightClass
    {
        get { return m_WeightClass; }
        set { m_WeightClass = value; }
    }

    public EFightResult ResultType
    {
        get { return m_ResultType; }
        set { m_ResultType = value; }
    }

    [XmlIgnore]
    public bool IsTitleFight
    {
        // Rank 0 on either side marks a title fight, e.g. winner rank 3 against loser rank 0 gives
        // true. These are the post-fight ranks.
        get { return m_WinnerRank == 0 || m_LoserRank == 0; }
    }

    public ELeagueEventType EventType
    {
        get { return m_Type; }
    }

    /// <summary>
    /// Writes the type, both uint IDs, six name indices, four ranks and three enums as 4-byte ints,
    /// then the nickname as a length-prefixed string. Load reads the same order, so any change must
    /// be mirrored there and breaks data saved earlier.
    /// </summary>
    public void Save(ref BinaryWriter bw)
    {
        bw.Write((int)m_Type);
        bw.Write(m_WinnerID);
        bw.Write(m_LoserID);
        bw.Write(m_WinnerForename);
        bw.Write(m_WinnerSurname);
        bw.Write(m_WinnerNickname);
        bw.Write(m_LoserForename);
        bw.Write(m_LoserSurname);
        bw.Write(m_LoserNickname);
        bw.Write(m_WinnerRank);
        bw.Write(m_LoserRank);
        bw.Write(m_WinnerRankPreFight);
        bw.Write(m_LoserRankPreFight);
        bw.Write((int)m_CardPlacement);
        bw.Write((int)m_WeightClass);
        bw.Write((int)m_ResultType);
        bw.Write(m_Nickname);
    }

    public void Load(ref BinaryReader br)
    {
        // Enum values are cast back without range checks, so a stored int outside an enum's
        // members is kept as is.
        m_Type = (ELeagueEventType)br.ReadInt32();
        m_WinnerID = br.ReadUInt32();
        m_LoserID = br.ReadUInt32();
        m_WinnerForename = br.ReadInt32();
        m_WinnerSurname = br.ReadInt32();
        m_WinnerNickname = br.ReadInt32();
        m_LoserForename = br.ReadInt32();
        m_LoserSurname = br.ReadInt32();
        m_LoserNickname = br.ReadInt32();
        m_WinnerRank = br.ReadInt32();
        m_LoserRank = br.ReadInt32();
        m_WinnerRankPreFight = br.ReadInt32();
        m_LoserRankPreFight = br.ReadInt32();
        m_CardPlacement = (ECardPlacement)br.ReadInt32();
        m_WeightClass = (WeightClassEnums)br.ReadInt32();
        m_ResultType = (EFightResult)br.ReadInt32();
        m_Nickname = br.ReadString();
    }

    private uint m_WinnerID = 0u;
    private uint m_LoserID = 0u;
    private int m_WinnerForename = 0;
    private int m_WinnerSurname = 0;
    private int m_WinnerNickname = 0;
    private int m_LoserForename = 0;
    private int m_LoserSurname = 0;
    private int m_LoserNickname = 0;
    private int m_WinnerRank = 0;
    private int m_LoserRank = 0;
    private int m_WinnerRankPreFight = 0;
    private int m_LoserRankPreFight = 0;
    private ECardPlacement m_CardPlacement;
    private WeightClassEnums m_WeightClass;
    private ELeagueEventType m_Type = ELeagueEventType.NonPlayerFight;
    private string m_Nickname = string.Empty;
    private EFightResult m_ResultType = EFightResult.Max;
}
