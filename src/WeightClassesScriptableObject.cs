/*
 * Asset storing a list of weight class sets, one per band.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeightClassesScriptableObject : ScriptableObject
{

    public List<WeightClassSet> m_Bands = new List<WeightClassSet>();

}
