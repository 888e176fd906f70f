/*
 * Keeps only the ID and name indices of a retired fighter, builds a localized full name from those
 * indices, and writes or reads the four values in a fixed binary order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

[Serializable]
public class RetiredNonPlayerFighter
{
    private uint m_ID;
    private int m_ForenameIndex = -1;
    private int m_SurnameIndex = -1;
    private int m_NicknameIndex = -1;

    public RetiredNonPlayerFighter() { }

    public RetiredNonPlayerFighter( Fighter fighter )
    {
        // With a null fighter the ID stays zero and every name index stays -1.
        if ( fighter != null )
        {
            m_ID = fighter.ID;
            m_ForenameIndex = fighter.ForenameIndex;
            m_SurnameIndex = fighter.SurnameIndex;
            m_NicknameIndex = fighter.NicknameIndex;
        }
    }

    public uint ID
    {
        get { return m_ID; }
        set { m_ID = value; }
    }

    [XmlIgnore]
    public string NameFull
    {
        get
        {
            string fore = NameData.GetForename( m_ForenameIndex );
            string sur = NameData.GetSurname( m_SurnameIndex );
            string nick = NameData.GetNickname( m_NicknameIndex );

            // The forename, nickname and surname fill the parameters of the localized
            // FighterNameFormat term in that order.
            return I2.Loc.LocUtils.GetTermTranslationWithParameters( "FighterNameFormat", new List<string>() { fore, nick, sur } );
        }
    }

    public void Save( ref BinaryWriter bw )
    {
        // Nickname is written before surname, unlike the field order; Load must read in this same
        // order or the stored names come back swapped.
        bw.Write( m_ID );
        bw.Write( m_ForenameIndex );
        bw.Write( m_NicknameIndex );
        bw.Write( m_SurnameIndex );
    }

    public void Load( ref BinaryReader br )
    {
        m_ID = br.ReadUInt32();
        m_ForenameIndex = br.ReadInt32();
        m_NicknameIndex = br.ReadInt32();
        m_SurnameIndex = br.ReadInt32();
    }
}
