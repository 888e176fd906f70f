/*
 * Builds a random FighterPortraitData from a seed by picking an index for each face part within
 * the lists of one of three portrait data assets set on the singleton. GetPortraitData picks the
 * asset, by coach flag or by gender, and GenerateFighterPortrait seeds Unity's shared random
 * generator and then draws the parts in a fixed order. Because the draws follow one after another,
 * the same seed, flags and asset lists give the same portrait, and adding, removing or reordering
 * a draw changes every part drawn after it for existing seeds.
 */
using System;
using System.Linq;
using UnityEngine;

//! Portrait generator.
public class PortraitGeneration : Singleton<PortraitGeneration>
{
    public PortraitDataScriptableObject m_PortraitData;
    public PortraitDataScriptableObject m_CoachData;
    public PortraitDataScriptableObject m_FemalePortraitData;

    protected PortraitGeneration()
    {
    }

	//███╗   ███╗███████╗████████╗██╗  ██╗ ██████╗ ██████╗ ███████╗
	//████╗ ████║██╔════╝╚══██╔══╝██║  ██║██╔═══██╗██╔══██╗██╔════╝
	//██╔████╔██║█████╗     ██║   ███████║██║   ██║██║  ██║███████╗
	//██║╚██╔╝██║██╔══╝     ██║   ██╔══██║██║   ██║██║  ██║╚════██║
	//██║ ╚═╝ ██║███████╗   ██║   ██║  ██║╚██████╔╝██████╔╝███████║
	//╚═╝     ╚═╝╚══════╝   ╚═╝   ╚═╝  ╚═╝ ╚═════╝ ╚═════╝ ╚══════╝

    /// <summary>
    /// Gets the portrait data to use for a coach or a fighter of the given gender.
    /// </summary>
    public static PortraitDataScriptableObject GetPortraitData(bool is_coach,EGender gender)
    {
        // Coaches share one asset and gender is ignored; any gender other than Male falls through
        // to the female asset.
        if ( is_coach )
        {
            return Singleton<PortraitGeneration>.Instance.m_CoachData;
        }
        else
        {
            return gender == EGender.Male ? Singleton<PortraitGeneration>.Instance.m_PortraitData : Singleton<PortraitGeneration>.Instance.m_FemalePortraitData;    
        }
    }

    public static FighterPortraitData GenerateFighterPortrait( bool is_coach, int seed, EGender gender, EPortraitDataVersion data_version )
    {
        // Returns null when the singleton or the chosen asset is missing; the generator is
        // reseeded before the asset check, so even a null result resets the shared random state.
        if (Singleton<PortraitGeneration>.Instance != null)
        {
            //Set seed.
            UnityEngine.Random.seed = seed;

            //Create a new FighterPortraitData object.
            FighterPortraitData data = new FighterPortraitData();

            PortraitDataScriptableObject port_data_obj = GetPortraitData(is_coach,gender);
            if ( port_data_obj != null )
            {

                data.IsCoach = is_coach;
                data.Gender = gender;

                data.Face = (int)Mathf.Floor(UnityEngine.Random.Range(0, port_data_obj.m_Faces.Count));
                // Pre_Sha_Version data limits skin tone to 0 to 15 whatever the asset holds, so
                // the female hair rule below never applies to such portraits.
                data.SkinTone = (int)Mathf.Floor(UnityEngine.Random.Range(0, data_version == EPortraitDataVersion.Pre_Sha_Version ? 16 : port_data_obj.m_SkinTones.Count));

                data.LeftEar = (int)Mathf.Floor(UnityEngine.Random.Range(0, port_data_obj.m_LeftEar.Count));
                data.RightEar = (int)Mathf.Floor(UnityEngine.Random.Range(0, port_data_obj.m_RightEar.Count));
                data.Eyes = (int)Mathf.Floor(UnityEngine.Random.Range(0, port_data_obj.m_Eyes.Count));
                data.Mouth = (int)Mathf.Floor(UnityEngine.Random.Range(0, port_data_obj.m_Mouths.Count));
                data.Nose = (int)Mathf.Floor(UnityEngine.Random.Range(0, port_data_obj.m_Noses.Count));

                // Random.value lies in 0 to 1, so a chance of 0 never gives hair and Hair stays
                // -1; the roll consumes one random value whether or not it passes.
                if (UnityEngine.Random.value < port_data_obj.m_ChanceOfHair)
                {
	                data.Hair = (int)Mathf.Floor(UnityEngine.Random.Range(0, port_data_obj.m_Hair.Count));
	                
	                //#TT51383 Females with dark skin can have certain hairstyles hidden by the neckguard so they'll never have them.
	                if ( gender == EGender.Female && data.SkinTone >= 16 )
	                {
	                	// Example: a female with SkinTone 17 who draws Hair 13 ends with Hair 14.
	                	if ( data.Hair == 4 || data.Hair == 13 )
	                	{
	                		data.Hair++;//Just make it next up in the list.
	                	}
	                }
                }
                if (UnityEngine.Random.value < port_data_obj.m_ChanceOfBeard)
                {
                    data.Beard = (int)Mathf.Floor(UnityEngine.Random.Range(0, port_data_obj.m_Beards.Count));
                }

                data.HairColour = (int)Mathf.Floor(UnityEngine.Random.Range(0, port_data_obj.m_HairColours.Count));

                if (UnityEngine.Random.value < port_data_obj.m_ChanceOfHairDye)
                {
                    data.HairDye = (int)Mathf.Floor(UnityEngine.Random.Range(0, port_data_obj.m_DyeColours.Count));
                }

                // m_ForceAccessory skips the roll, and because || short-circuits no random value
                // is consumed for it then; nothing later in this method depends on that count.
                if ( port_data_obj.m_ForceAccessory || UnityEngine.Random.value < port_data_obj.m_ChanceOfAccessory)
                {
                    data.Accessory = (int)Mathf.Floor(UnityEngine.Random.Range(0, port_data_obj.m_Accessory.Count));
                    data.AccessoryColour = (int)Mathf.Floor(UnityEngine.Random.Range(0, port_data_obj.m_AccessoryColours.Count));
                }

                return data;
            }
        }

        return null;
    }
}
