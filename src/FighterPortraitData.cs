/*
 * Holds one fighter's or coach's portrait as a set of integer picks, plus the coach flag and
 * gender. Each pick is an index into a list of the portrait data asset chosen from that flag and
 * gender. PortraitGeneration fills every field from a seeded random sequence; this class only
 * stores the values and checks no ranges. Hair, beard, dye and accessory start at -1, which stays
 * in place when their chance roll fails, so -1 reads as that feature being absent.
 */
using System;

[Serializable]
public class FighterPortraitData
{
    /// <summary>
    /// With this set, PortraitGeneration.GetPortraitData returns the coach asset whatever the
    /// gender, so the indices below refer to that asset's lists.
    /// </summary>
    private bool m_IsCoach;
    private EGender m_Gender;
    private int m_Face;
    private int m_SkinTone;
    private int m_Hair = -1;
    private int m_Beard = -1;
    private int m_HairColour;
    private int m_HairDye = -1;
    private int m_Mouth;
    private int m_Eyes;
    private int m_Nose;
    private int m_RightEar;
    private int m_LeftEar;
    private int m_Accessory = -1;
    /// <summary>
    /// Left at 0 when no accessory is drawn, so it only carries meaning while Accessory is not -1.
    /// </summary>
    private int m_AccessoryColour;

    /// <summary>
    /// Parameterless constructor, as used by PortraitGeneration before it fills each field in turn.
    /// </summary>
    public FighterPortraitData() { }
    
    public bool  IsCoach
    {
        get
        {
            return m_IsCoach;
        }
        
        set
        {
            m_IsCoach = value;
        }
    }

    public EGender Gender
    {
        get
        {
            return m_Gender;
        }

        set
        {
            m_Gender = value;
        }
    }

    public int Face
    {
        get
        {
            return m_Face;
        }

        set
        {
            m_Face = value;
        }
    }

    public int SkinTone
    {
        get
        {
            return m_SkinTone;
        }

        set
        {
            m_SkinTone = value;
        }
    }

    public int Hair
    {
        get
        {
            return m_Hair;
        }

        set
        {
            m_Hair = value;
        }
    }

    public int Beard
    {
        get
        {
            return m_Beard;
        }

        set
        {
            m_Beard = value;
        }
    }

    public int HairColour
    {
        get
        {
            return m_HairColour;
        }

        set
        {
            m_HairColour = value;
        }
    }

    public int HairDye
    {
        get
        {
            return m_HairDye;
        }

        set
        {
            m_HairDye = value;
        }
    }

    public int Mouth
    {
        get
        {
            return m_Mouth;
        }

        set
        {
            m_Mouth = value;
        }
    }

    public int Eyes
    {
        get
        {
            return m_Eyes;
        }

        set
        {
            m_Eyes = value;
        }
    }

    public int Nose
    {
        get
        {
            return m_Nose;
        }

        set
        {
            m_Nose = value;
        }
    }

    public int LeftEar
    {
        get
        {
            return m_LeftEar;
        }

        set
        {
            m_LeftEar = value;
        }
    }

    public int RightEar
    {
        get
        {
            return m_RightEar;
        }

        set
        {
            m_RightEar = value;
        }
    }

    public int Accessory
    {
        get
        {
            return m_Accessory;
        }

        set
        {
            m_Accessory = value;
        }
    }

    public int AccessoryColour
    {
        get
        {
            return m_AccessoryColour;
        }

        set
        {
            m_AccessoryColour = value;
        }
    }
}
