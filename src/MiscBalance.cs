using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

public class MiscBalance
{
    private Dictionary<int, float> m_MiscBalanceFloat = new Dictionary<int, float>();
    private Dictionary<int, int> m_MiscBalanceInt = new Dictionary<int, int>();

	public MiscBalance()
    {
	}

    public float GetMiscBalanceFloat(int key, float default_val)
    {
        if(m_MiscBalanceFloat.ContainsKey(key))
        {
            return m_MiscBalanceFloat[key];
        }
        return default_val;
    }

    public int GetMiscBalanceInt(int key, int default_val)
    {
        if(m_MiscBalanceInt.ContainsKey(key))
        {
            return m_MiscBalanceInt[key];
        }
        return default_val;
    }

    public void Save(ref BinaryWriter bw)
    {
        bw.Write(m_MiscBalanceFloat.Count);
        foreach(var pair in m_MiscBalanceFloat)
        {
            bw.Write(pair.Key);
            bw.Write(pair.Value);
        }

        bw.Write(m_MiscBalanceInt.Count);
        foreach(var pair in m_MiscBalanceInt)
        {
            bw.Write(pair.Key);
            bw.Write(pair.Value);
        }
    }

    public void Load(ref BinaryReader br)
    {
        int num_floats = br.ReadInt32();
        for(int i = 0; i < num_floats; i++)
        {
            int key = br.ReadInt32();
            float val = br.ReadSingle();
            m_MiscBalanceFloat.Add(key, val);
        }

        num_floats = br.ReadInt32();
        for(int i = 0; i < num_floats; i++)
        {
            int key = br.ReadInt32();
            int val = br.ReadInt32();
            m_MiscBalanceInt.Add(key, val);
        }
    }
}
