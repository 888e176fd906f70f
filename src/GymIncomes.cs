/*
 * Maps gym levels to their income tables. Load reads a level count and then that many tables in
 * order, so a level number is its list index. An out-of-range level yields 0 income.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

public class GymIncomes
{
    private List<GymIncome> m_GymIncomes = new List<GymIncome>();
    public GymIncomes()
    {
    }

    public int GetIncomeForGymRepAtLevel(int level, float rep)
    {
        if(level >= 0 && level < m_GymIncomes.Count)
        {
            // The per-level table clamps reputation into its own range, so any in-range level
            // returns an entry from its table.
            return m_GymIncomes[level].GetIncomeForGymRep(rep);
        }

        return 0;
    }

    public void Load(ref BinaryReader br)
    {
        int num_levels = br.ReadInt32();
        for(int i = 0; i < num_levels; i++)
        {
            GymIncome income = new GymIncome();
            income.Load(ref br);
            m_GymIncomes.Add(income);
        }
    }
}
