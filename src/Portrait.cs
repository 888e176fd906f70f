/*
 * Fills a stack of layered UI Image components with sprites and tints from a portrait asset
 * container, driven by the integer indices stored in a FighterPortraitData. SetPortrait fetches
 * the container for the portrait's coach flag and gender, then uses each index to pick an entry
 * from the matching container list. TestFace generates a random portrait and passes it through
 * SetPortrait. Male and female portraits use the same Image fields for different layers, so the
 * field names match their contents only in the male branch. An index of -1 for hair, beard,
 * accessory or dye means that layer is absent or undyed.
 */
using UnityEngine;
using UnityEngine.UI;

//========================================================================================
public class Portrait : MonoBehaviour
{
    //=========================================================================================
    public Image m_Face;
    /// <summary>
    /// In female portraits this image shows the accessory, while the beard image shows the hair.
    /// </summary>
    public Image m_Hair;
    public Image m_Beard;
    public Image m_Eyes;
    public Image m_Nose;
    public Image m_Mouth;
    public Image m_LeftEar;
    public Image m_RightEar;
    /// <summary>
    /// In female portraits this image shows the mouth, while the mouth image shows the face.
    /// </summary>
    public Image m_Accessory;

    //=========================================================================================
    public void TestFace(bool is_coach, bool is_female)
    {
        // Coaches are always generated as male, even when is_female is true.
        EGender testgen = EGender.Male;

        if (is_female && !is_coach)
            testgen = EGender.Female;

        // The seed covers almost the whole int range, because Random.Range with int arguments
        // excludes its maximum.
        FighterPortraitData test_data = PortraitGeneration.GenerateFighterPortrait(is_coach, Random.Range(int.MinValue, int.MaxValue), testgen, EPortraitDataVersion.VERSION_1);

        if (test_data != null)
        {
            SetPortrait(test_data);
        }
    }

    //=========================================================================================
    public void SetPortrait(FighterPortraitData portrait_data, bool is_poster = false)
    {
        if(portrait_data != null)
        {
            // The container is chosen by coach flag and gender, so each of the four combinations
            // can have its own asset lists. A null result leaves every image unchanged.
            PortraitDataScriptableObject datacontainer = PortraitGeneration.GetPortraitData(portrait_data.IsCoach, portrait_data.Gender);

            if(datacontainer != null)
            {
                //set the sprite
                if(portrait_data.Gender == EGender.Male)
                {
                    //face
                    if (is_poster)
                    {
                        // Poster faces are indexed with the same Face value as normal faces, so
                        // both lists need an entry at every face index the generator can produce.
                        m_Face.sprite = datacontainer.m_PosterFaces[portrait_data.Face];
                    }
                    else
                    {
                        m_Face.sprite = datacontainer.m_Faces[portrait_data.Face];
                    }
                    // The same skin tone tint is applied again to both ears below, so face and
                    // ears always match.
                    m_Face.color = datacontainer.m_SkinTones[portrait_data.SkinTone];
                    

                    //eyes
                    if(m_Eyes != null)
                        m_Eyes.sprite = datacontainer.m_Eyes[portrait_data.Eyes];

                    //nose
                    if(m_Nose != null)
                        m_Nose.sprite = datacontainer.m_Noses[portrait_data.Nose];

                    //mouth
                    if(m_Mouth != null)
                        m_Mouth.sprite = datacontainer.m_Mouths[portrait_data.Mouth];

                    //left ear
                    if(m_LeftEar != null)
                    {
                        m_LeftEar.sprite = datacontainer.m_LeftEar[portrait_data.LeftEar];
                        m_LeftEar.color = datacontainer.m_SkinTones[portrait_data.SkinTone];
                    }
                    //right ear
                    if(m_RightEar != null)
                    {
                        m_RightEar.sprite = datacontainer.m_RightEar[portrait_data.RightEar];
                        m_RightEar.color = datacontainer.m_SkinTones[portrait_data.SkinTone];
                    }
                    
                  
                    // A hairless portrait clears both the sprite and the colour, so no stale
                    // sprite from an earlier portrait stays visible.
                    if(portrait_data.Hair == -1)
                    {
                        m_Hair.sprite = null;
                        m_Hair.color = Color.clear;  
                    }
                    else
                    {
                        // A HairDye of -1 selects the natural colour m_HairColours[HairColour].
                        // Any other value overrides it. For example, HairDye 2 gives
                        // m_DyeColours[2] whatever HairColour is.
                        m_Hair.sprite = datacontainer.m_Hair[portrait_data.Hair];
                        //hair colour
                        m_Hair.color = (portrait_data.HairDye == -1)? datacontainer.m_HairColours[portrait_data.HairColour] : datacontainer.m_DyeColours[portrait_data.HairDye];  
                    }

                    if(portrait_data.Beard == -1)
                    {
                        m_Beard.sprite = null;
                        m_Beard.color = Color.clear;  
                    }
                    else
                    {
                        // The beard takes only the natural HairColour and ignores any dye, so a
                        // dyed head can sit above an undyed beard.
                        m_Beard.sprite = datacontainer.m_Beards[portrait_data.Beard];
                        //hair colour
                        m_Beard.color = datacontainer.m_HairColours[portrait_data.HairColour];
                    }
                    //accessory
                    if(portrait_data.Accessory != -1)
                    {
                        // The accessory colour is a separate index into m_AccessoryColours, not
                        // tied to hair or skin.
                        m_Accessory.sprite = datacontainer.m_Accessory[portrait_data.Accessory];
                        m_Accessory.color = datacontainer.m_AccessoryColours[portrait_data.AccessoryColour];
                    }
                    else if(m_Accessory != null)
                    {
                        m_Accessory.sprite = null;
                        m_Accessory.color = Color.clear;
                    }
                }
                else
                {
                    //this is a female

                    if(m_Mouth != null)
                    {
                        // For females the face sprite and skin tone go on the mouth image, which
                        // acts as the face layer.
                        if (is_poster)
                        {
                            m_Mouth.sprite = datacontainer.m_PosterFaces[portrait_data.Face];
                        }
                        else
                        {
                            m_Mouth.sprite = datacontainer.m_Faces[portrait_data.Face];
                        }
                        
                        m_Mouth.color = datacontainer.m_SkinTones[portrait_data.SkinTone];
                    }
                        

                    //hair individual data
                    if(portrait_data.Accessory != -1 && m_Hair != null)
                    {
                        // The female accessory goes on the hair image, so it is drawn in that
                        // layer's position in the stack.
                        m_Hair.sprite = datacontainer.m_Accessory[portrait_data.Accessory];
                        m_Hair.color = datacontainer.m_AccessoryColours[portrait_data.AccessoryColour];
                    }
                    else if(m_Hair != null)
                    {
                        m_Hair.sprite = null;
                        m_Hair.color = Color.clear;
                    }

                    //beard individual data
                    if(m_Beard != null)
                    {
                        // The female hair sprite goes on the beard image. Hair is used directly as
                        // an index here, so a female portrait needs a valid Hair value.
                        m_Beard.sprite = datacontainer.m_Hair[portrait_data.Hair];
                        m_Beard.color = (portrait_data.HairDye == -1)? datacontainer.m_HairColours[portrait_data.HairColour] : datacontainer.m_DyeColours[portrait_data.HairDye];
                    }

                    //background hair data
                    if(m_Face != null)
                    {
                        //find the bg hair that matches our hair, if any
                        int index = -1;

                        // This is a linear search for the first background entry whose m_HairIndex
                        // equals Hair. For example, if Hair is 3 and the entries hold hair indices
                        // 1, 3 and 5, then index becomes 1. If no entry matches, the face image is
                        // cleared below.
                        for(int i = 0; i < datacontainer.m_BackgroundHair.Count; i++)
                        {
                            if(portrait_data.Hair == datacontainer.m_BackgroundHair[i].m_HairIndex)
                            {
                                index = i;
                                break;
                            }
                        }

                        if(index != -1)
                        {
                            // The background hair is shown on the face image. It uses the same dye
                            // rule as the front hair layer, so the back and front hair colours
                            // match.
                            m_Face.sprite = datacontainer.m_BackgroundHair[index].m_HairBG;

                            //the background hair will either be dyed or not, there is no selection
                            m_Face.color = (portrait_data.HairDye == -1)? datacontainer.m_HairColours[portrait_data.HairColour] : datacontainer.m_DyeColours[portrait_data.HairDye];
                        }
                        else
                        {
                            m_Face.sprite = null;
                            m_Face.color = Color.clear;
                        }
                    }
                   
                    //set the eyes
                    if(m_Eyes != null)
                    {
                        m_Eyes.sprite = datacontainer.m_Eyes[portrait_data.Eyes];
                    }

                    //set the nose
                    if(m_Nose != null)
                    {
                        m_Nose.sprite = datacontainer.m_Noses[portrait_data.Nose];
                    }

                    //set the mouth
                    if(m_Accessory != null)
                    {
                        // The female mouth is drawn on the accessory image and tinted black. The
                        // male mouth keeps whatever colour its image already has.
                        m_Accessory.sprite = datacontainer.m_Mouths[portrait_data.Mouth];
                        m_Accessory.color = Color.black;
                    }

                    //set the left ear
                    if(m_LeftEar != null)
                    {
                        // The ears take the skin tone so they blend with the face layer drawn on
                        // the mouth image.
                        m_LeftEar.sprite = datacontainer.m_LeftEar[portrait_data.LeftEar];
                        m_LeftEar.color = datacontainer.m_SkinTones[portrait_data.SkinTone];
                    }

                    //set the right ear
                    if(m_RightEar != null)
                    {
                        m_RightEar.sprite = datacontainer.m_RightEar[portrait_data.RightEar];
                        m_RightEar.color = datacontainer.m_SkinTones[portrait_data.SkinTone];
                    }

                }
            }
        }
    }  
}
