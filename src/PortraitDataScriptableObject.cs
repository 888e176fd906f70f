/*
 * Serialized asset data that holds the pools for building random fighter portraits: sprite lists
 * for each face part, colour lists for skin, hair, dye and accessories, float fields named as
 * chances, and the female background hair entries. It contains no logic, so its fields are filled
 * in the Unity inspector.
 */
using System.Collections.Generic;
using UnityEngine;

//========================================================================================
[System.Serializable]
public class BackgroundHair
{
    //=========================================================================================
    public BackgroundHair()
    {
        // -1 means no hair index is set. The field initializer also sets -1.
        m_HairIndex = -1;
    }

    //=========================================================================================
    public Sprite m_HairBG;
    /// <summary>
    /// A background sprite paired with a hair index, where -1 means none is set.
    /// </summary>
    public int    m_HairIndex = -1;
}

//========================================================================================
[System.Serializable]
public class PortraitDataScriptableObject : ScriptableObject
{
    //=========================================================================================
    public bool         m_ForceAccessory;

    //=========================================================================================
    public List<Sprite> m_Faces      = new List<Sprite>();
    public List<Color>  m_SkinTones  = new List<Color>();

    /// <summary>
    /// The chance fields default to 0.8 for hair, 0.8 for beard, 0.4 for dye and 0.2 for accessory.
    /// </summary>
    public float        m_ChanceOfHair = 0.8f;
    public List<Sprite> m_Hair       = new List<Sprite>();

    public float        m_ChanceOfBeard = 0.8f;
    public List<Sprite> m_Beards     = new List<Sprite>();

    public List<Color>  m_HairColours = new List<Color>();
    public float        m_ChanceOfHairDye = 0.4f;
    public List<Color>  m_DyeColours  = new List<Color>();

    public List<Sprite> m_Eyes       = new List<Sprite>();
    public List<Sprite> m_Mouths     = new List<Sprite>();
    public List<Sprite> m_Noses      = new List<Sprite>();
    public List<Sprite> m_LeftEar    = new List<Sprite>();
    public List<Sprite> m_RightEar   = new List<Sprite>();

    public float        m_ChanceOfAccessory = 0.2f;
    public List<Sprite> m_Accessory     = new List<Sprite>();
    public List<Color>  m_AccessoryColours = new List<Color>();

    public List<Sprite> m_PosterFaces   = new List<Sprite>();

    //female specific data
    public List<BackgroundHair> m_BackgroundHair = new List<BackgroundHair>();
}
