using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This scriptable object holds all TMPro style info for different text pieces around the project
/// </summary>
public class TextStylesScriptableObject : ScriptableObject
{
    public List<TextStyle> m_Styles = new List<TextStyle>();

    public TextStylesScriptableObject()
    {
        // Build the default
        TextStyleType[] values = (TextStyleType[])System.Enum.GetValues(typeof(TextStyleType));
        for (int count = 0; count < values.Length; ++count)
        {
            m_Styles.Add(new TextStyle(values[count]));
        }
    }

    public TextStyle GetStyle(TextStyleType styleType)
    {
        for (int styleCount = 0; styleCount < m_Styles.Count; ++styleCount)
        {
            if (m_Styles[styleCount].m_Type == styleType)
            {
                return m_Styles[styleCount];
            }
        }
        return null;
    }
}
