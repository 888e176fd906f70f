/*
 * Holds one gym level's income table, which is indexed by gym reputation in steps of 0.1 and
 * filled from a binary stream.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GymIncome : CSVDataBase
{
    private List<int> m_Income = new List<int>();
    public GymIncome(){}

    public int GetIncomeForGymRep(float rep)
    {
        // Example: rep 0.34 becomes 3.4 and rounds to index 3. Any rep past the last step uses the
        // final entry. At least one step must be loaded.
        rep /= 0.1f;

        int income_array_index = Mathf.Clamp(Mathf.RoundToInt(rep), 0, m_Income.Count - 1);
        return m_Income[income_array_index];
    }


    public void Load(ref BinaryReader br)
    {
        int num_income_steps = br.ReadInt32();
        for(int i = 0; i < num_income_steps; i++)
        {
            m_Income.Add(br.ReadInt32());
        }
    }
}
