/*
 * Tracks the player's place in a linear tutorial and the one-off notices tied to it, all held on a
 * singleton and reached through static members. The stage moves by one step in Advance and
 * Retreat, or jumps in SkipToEnd and Reset; Advance also triggers a game save at stages CanSave
 * allows. Inspector tables map a stage to a modal text tag, a header and on-screen pointers, and
 * for modals and headers the first entry whose stage matches is used. Modals already seen are
 * recorded as hashes, which Save and Load write to the binary save together with the notice flags
 * in a fixed order.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using AUP;

/// <summary>
/// This is used to show/hide UI objects for the tutorial stages, buttons should generally
/// be disabled and show the received tutorial stage.
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
    /// <summary>
    /// Kept in PlayerPrefs rather than in the binary save, and only written by Advance on reaching
    /// FINISHED.
    /// </summary>
    private const string PLAYED_TUTORIAL = "PlayedTutorial";

    //███████╗ ███████╗████████╗██╗   ██╗██████╗ ███████╗
    //██╔════╝ ██╔════╝╚══██╔══╝██║   ██║██╔══██╗██╔════╝
    //███████╗ █████╗     ██║   ██║   ██║██████╔╝███████╗
    //╚════██║ ██╔══╝     ██║   ██║   ██║██╔═══╝ ╚════██║
    //███████║ ███████╗   ██║   ╚██████╔╝██║     ███████║
    //╚══════╝ ╚══════╝   ╚═╝    ╚═════╝ ╚═╝     ╚══════╝
    [Serializable]
    public class StageTextTags
    {
        /// <summary>
        /// Compared by equality, not as a lower bound, so an entry applies to exactly one stage.
        /// </summary>
        public TutorialStage m_MinStage;
        public string m_ModalTag = string.Empty;
        /// <summary>
        /// Read only by ShouldShowScreenTutorialForCurrentStage; ShowInfoModalForCurrentStage
        /// ignores it.
        /// </summary>
        public bool m_AutomaticallyShow = true;
    }

    [Serializable]
    public class StageHeaderTag
    {
        public TutorialStage m_Stage;
        public string m_TitleTag = string.Empty;
        public string m_Tag = string.Empty;
    }

	[Serializable]
	public class StagePointer
    {
        /// <summary>
        /// A pointer shows only when both m_Stage and m_ScreenValidOn match; with no m_Target,
        /// m_Position alone is passed on.
        /// </summary>
        public TutorialPointer m_Pointer;
        public RectTransform m_Target;
        public Vector2 m_Position;
        public EScreen m_ScreenValidOn = EScreen.MAIN;
        public TutorialStage m_Stage = TutorialStage.FINISHED;
    }

    //███████╗██╗██╗     ███████╗██████╗
    //██╔════╝██║██║     ██╔════╝██╔══██╗
    //█████╗  ██║██║     █████╗  ██████╔╝
    //██╔══╝  ██║██║     ██╔══╝  ██╔══██╗
    //██║     ██║███████╗███████╗██║  ██║
    //╚═╝     ╚═╝╚══════╝╚══════╝╚═╝  ╚═╝
    //! Prefs to set the tutorial stage at.
    public string  m_PrefsKey = "TutStage";
    /// <summary>
    /// Advance and Retreat step this by one along the TutorialStage order, bounded by Intro and
    /// FINISHED.
    /// </summary>
    public TutorialStage m_Stage;

    public StageTextTags[] m_StageModalInfo;
    public StageHeaderTag[] m_StageHeaders;
    public StagePointer[] m_StagePointers; 
    /// <summary>
    /// Load throws when the stored count of viewed entries is this value or more.
    /// </summary>
    private const int MAX_VIEWED_TUTORIALS = 200;

    /// <summary>
    /// Prefixed to each modal tag before hashing.
    /// </summary>
    const string  m_TutorialPreference = "TutorialManager_";

	/// <summary>
	/// Holds NamedStrings hash codes of prefix plus tag, not the tags themselves; it lives only in
	/// memory until Save writes it.
	/// </summary>
	private List<int> m_ViewedTutorials = new List<int>();

    private bool m_WarnedAboutCoaches;
    private bool m_GymUpgradesUnlocked;
    private bool m_GymEquipmentNudged;
    private bool m_CorporateSponsorshipNudged;
    private bool m_HasSeenDebtNudge;
    private bool m_HasSeenEasyModeNudge;
    /// <summary>
    /// Makes the GymUpgradesUnlocked, GymEquipmentNudged, CorporateSponsorshipNudged and
    /// HasSeenEasyModeNudge getters read true; HasWarnedAboutCoaches and HasSeenDebtNudge ignore
    /// it.
    /// </summary>
    private bool m_IsIgnoringTutorial;

    protected TutorialManager() {}

    //███████╗████████╗ █████╗ ████████╗██╗ ██████╗
    //██╔════╝╚══██╔══╝██╔══██╗╚══██╔══╝██║██╔════╝
    //███████╗   ██║   ███████║   ██║   ██║██║
    //╚════██║   ██║   ██╔══██║   ██║   ██║██║
    //███████║   ██║   ██║  ██║   ██║   ██║╚██████╗
    //╚══════╝   ╚═╝   ╚═╝  ╚═╝   ╚═╝   ╚═╝ ╚═════╝
    /// <summary>
    /// The current tutorial stage.
    /// </summary>
    /// <value>The stage.</value>
    public static TutorialStage Stage
    {
        set
        {
            // Direct set: no range check and no save, unlike Advance.
            Singleton<TutorialManager>.Instance.m_Stage = value;
        }

        get
        {
            return Singleton<TutorialManager>.Instance.m_Stage;
        }
    }

    public static bool HasWarnedAboutCoaches
    {
        get
        {
            return Singleton<TutorialManager>.Instance.m_WarnedAboutCoaches;
        }

        set
        {
            Singleton<TutorialManager>.Instance.m_WarnedAboutCoaches = value;
        }
    }

    public static bool GymUpgradesUnlocked
    {
        get
        {
            // Setters store only their own flag, so turning IsIgnoringTutorial off brings back the
            // stored values.
            return (Singleton<TutorialManager>.Instance.m_IsIgnoringTutorial) || (Singleton<TutorialManager>.Instance.m_GymUpgradesUnlocked);
        }

        set
        {
            Singleton<TutorialManager>.Instance.m_GymUpgradesUnlocked = value;
        }
    }

    public static bool GymEquipmentNudged
    {
        get
        {
            return (Singleton<TutorialManager>.Instance.m_IsIgnoringTutorial) || (Singleton<TutorialManager>.Instance.m_GymEquipmentNudged);
        }

        set
        {
            Singleton<TutorialManager>.Instance.m_GymEquipmentNudged = value;
        }
    }

    public static bool CorporateSponsorshipNudged
    {
        get
        {
            return (Singleton<TutorialManager>.Instance.m_IsIgnoringTutorial) || (Singleton<TutorialManager>.Instance.m_CorporateSponsorshipNudged);
        }

        set
        {
            Singleton<TutorialManager>.Instance.m_CorporateSponsorshipNudged = value;
        }
    }

    public static bool HasSeenDebtNudge
    {
        get
        {
            return Singleton<TutorialManager>.Instance.m_HasSeenDebtNudge;
        }

        set
        {
            Singleton<TutorialManager>.Instance.m_HasSeenDebtNudge = value;
        }
    }

    public static bool HasSeenEasyModeNudge
    {
        get
        {
            return (Singleton<TutorialManager>.Instance.m_IsIgnoringTutorial) || (Singleton<TutorialManager>.Instance.m_HasSeenEasyModeNudge);
        }

        set
        {
            Singleton<TutorialManager>.Instance.m_HasSeenEasyModeNudge = value;
        }
    }

    public static bool IsIgnoringTutorial
    {
        get
        {
            return Singleton<TutorialManager>.Instance.m_IsIgnoringTutorial;
        }

        set
        {
            Singleton<TutorialManager>.Instance.m_IsIgnoringTutorial = value;
        }
    }

    //███████╗██╗   ██╗███╗   ██╗ ██████╗███████╗
    //██╔════╝██║   ██║████╗  ██║██╔════╝██╔════╝
    //█████╗  ██║   ██║██╔██╗ ██║██║     ███████╗
    //██╔══╝  ██║   ██║██║╚██╗██║██║     ╚════██║
    //██║     ╚██████╔╝██║ ╚████║╚██████╗███████║
    //╚═╝      ╚═════╝ ╚═╝  ╚═══╝ ╚═════╝╚══════╝
    public static void Advance()
    {
        // Does nothing at FINISHED. Example: stepping into FirstFight_EndMonth saves the game,
        // while stepping into a stage not listed in CanSave changes the stage in memory only.
        if (Singleton<TutorialManager>.Instance.m_Stage < TutorialStage.FINISHED)
        {
            Singleton<TutorialManager>.Instance.m_Stage += 1;
            if(TutorialManager.CanSave())
            {
				// Reaching FINISHED also blocks nudges and records in PlayerPrefs that the
				// tutorial was played, before the game save.
				if (TutorialManager.Stage == TutorialStage.FINISHED)
				{
                    PlayerData.SetCantNudge();
					//#TT42279 - We also need to save the stage seperately for the event when the player doesn't have a save.
					TutorialManager.SaveHasPlayedTutorialBefore();
				}
				PlayerData.Save();
            }
        }
    }

    private static void SaveHasPlayedTutorialBefore()
    {
        PlayerPrefs.SetInt(PLAYED_TUTORIAL, 1);
        // Flushes PlayerPrefs at once, apart from PlayerData.Save.
        PlayerPrefs.Save();
    }

    public static bool HasPlayedTutorialBefore()
    {
        // False when the key was never written, because the default is 0.
        return PlayerPrefs.GetInt(PLAYED_TUTORIAL, 0) > 0;
    }

    public static void Retreat()
    {
        // Only moves the stage back; nothing is saved and viewed modals stay recorded.
        if (Singleton<TutorialManager>.Instance.m_Stage > TutorialStage.Intro)
        {
            Singleton<TutorialManager>.Instance.m_Stage -= 1;
        }
    }

    public static void SkipToEnd()
    {
        if (Singleton<TutorialManager>.Instance.m_Stage != TutorialStage.FINISHED)
        {
            // Unlike Advance reaching FINISHED, this neither saves, blocks nudges nor writes the
            // PlayerPrefs key.
            Singleton<TutorialManager>.Instance.m_Stage = TutorialStage.FINISHED;
        }
    }

	public static void Reset()
	{
        //#TT22828 Reset the stage on creating a new character.
		Singleton<TutorialManager>.Instance.m_Stage = TutorialStage.Intro;
		// Clearing the viewed list lets every stage modal show again; the PlayerPrefs key is left
		// as it is.
		Singleton<TutorialManager>.Instance.m_ViewedTutorials.Clear();

        Singleton<TutorialManager>.Instance.ResetBools();
	}

    private void ResetBools()
    {
        m_WarnedAboutCoaches = false;
        m_GymUpgradesUnlocked = false;
        m_GymEquipmentNudged = false;
        m_CorporateSponsorshipNudged = false;
        m_HasSeenDebtNudge = false;
        m_HasSeenEasyModeNudge = false;
        m_IsIgnoringTutorial = false;
    }


	/// <summary>
	/// Can the game be saved in terms of the tutorial?
	/// </summary>
	public static bool CanSave()
	{
		// Only these stages let Advance save; every other stage returns false.
		switch (Stage)
		{
			case TutorialStage.HireCoach_AdvanceMonth:
			case TutorialStage.HireCoach_AdvancingMonth:
			case TutorialStage.RecruitSecondFighter_Main:
			case TutorialStage.FirstFight_EndMonth:
			case TutorialStage.FirstFight_Fight:
			case TutorialStage.SponsorFighter_Main:
			case TutorialStage.FINISHED:
				return true;
			default:
				return false;
		}
	}
   
    //! Show the stages info about the tutorial.    
    public static void ShowInfoModalForCurrentStage(bool force = false)
    {
        // With a tag, the modal shows unless already seen, or whenever force is set, and
        // ShowHeaderForCurrentStage is passed as its callback; with no tag, the screen's general
        // help shows instead.
        string modal_tag = Singleton<TutorialManager>.Instance.GetCurrentStageModalTag();
        if (modal_tag != string.Empty)
        {
	        //Only show it if we haven't seen it before.
	        if ( force == true || !TutorialManager.HasSeenScreenTutorial(modal_tag) )
	        {
	            ModalWindow.ShowMessage("Tutorial/" + modal_tag, "Confirm", ShowHeaderForCurrentStage, true);

                // Recorded as soon as the modal opens, not when it is confirmed; a forced re-show
                // adds no duplicate because SaveTutorialViewed skips seen tags.
                SaveTutorialViewed(modal_tag);
            }
        }
        else
        {
            if (modal_tag == string.Empty)
            {
				Singleton<ScreenFlowManager>.Instance.ShowHelp();
			}
        }
    }

    //! Show the header for the current stage.    
    public static void ShowHeaderForCurrentStage()
    {
        var header_setup = Singleton<TutorialManager>.Instance.GetCurrentHeaderSetup();
        // The header hides while any modal is showing or when no header entry matches the stage.
        if (header_setup != null && !ModalWindow.Showing)
        {
            TutorialHeader.Show(header_setup.m_TitleTag, header_setup.m_Tag);
        }
        else
        {
            TutorialHeader.Hide();
        }
    }


    public string GetCurrentStageModalTag()
    {
        return TutorialManager.GetModalTagForStage(m_Stage);
    }

    public static string GetModalTagForStage(TutorialStage stage)
    {
        if (Singleton<TutorialManager>.Instance.m_StageModalInfo != null)
        {
            // Linear scan; null entries are skipped and the first match wins, so later duplicates
            // for a stage never apply. No match or no array gives an empty tag.
            for (int i = 0; i < Singleton<TutorialManager>.Instance.m_StageModalInfo.Length; i++)
            {
                StageTextTags set_to_check = Singleton<TutorialManager>.Instance.m_StageModalInfo[i];
                if (set_to_check != null && stage == set_to_check.m_MinStage)
                {
                    return set_to_check.m_ModalTag;
                }
            }
        }

        return string.Empty;
    }

    private StageHeaderTag GetCurrentHeaderSetup()
    {
        if (m_StageHeaders != null)
        {
            for (int i = 0; i < m_StageHeaders.Length; i++)
            {
                StageHeaderTag set_to_check = m_StageHeaders[i];
                if (set_to_check != null && m_Stage == set_to_check.m_Stage)
                {
                    return set_to_check;
                }
            }
        }

        return null;
    }

    public static bool HasSeenScreenTutorial(string stage)
    {
        // The argument is a modal tag, as passed by ShowInfoModalForCurrentStage; prefix plus tag
        // is hashed and looked up in the viewed list.
        string text = m_TutorialPreference + stage;
	    
	    if(text ==  string.Empty) 
		    return true;
    
        return Singleton<TutorialManager>.Instance.m_ViewedTutorials.Contains(NamedStrings.GetHashCode(text));
    }

    public static bool HasSeenScreenTutorial(TutorialStage stage)
    {
        // A stage without a tag checks the empty tag, whose hash is that of the prefix alone.
        return HasSeenScreenTutorial(GetModalTagForStage(stage));
    }

    public static bool ShouldShowScreenTutorialForCurrentStage()
    {
        // Same first-match rule as GetModalTagForStage, but returns false when no entry matches.
        for (int i = 0; i < Singleton<TutorialManager>.Instance.m_StageModalInfo.Length; i++)
        {
            StageTextTags set_to_check = Singleton<TutorialManager>.Instance.m_StageModalInfo[i];
            if (set_to_check != null && set_to_check.m_MinStage == TutorialManager.Stage)
            {
                return set_to_check.m_AutomaticallyShow;
            }
        }

        return false;
    }

    public static void SaveTutorialViewed(string stage)
	{
        // Adds nothing when already seen, so hashes added here never repeat.
        if(!TutorialManager.HasSeenScreenTutorial(stage))
        {
            string text = m_TutorialPreference + stage;

	        if(text ==  string.Empty) 
		        return;

			Singleton<TutorialManager>.Instance.m_ViewedTutorials.Add(NamedStrings.GetHashCode(text));
		}
	}

	// SAVE / LOAD
	public static void Save(ref System.IO.BinaryWriter bw)
	{
		// Layout: stage as int, viewed count, each hash, then seven flags; Load reads back in this
		// exact order, so a new field has to be appended at the same place in both methods.
		bw.Write((int)TutorialManager.Stage);

		bw.Write(Singleton<TutorialManager>.Instance.m_ViewedTutorials.Count);
		for(int i=0; i<Singleton<TutorialManager>.Instance.m_ViewedTutorials.Count; i++)
		{
			bw.Write(Singleton<TutorialManager>.Instance.m_ViewedTutorials[i]);
		}
        
        bw.Write(Singleton<TutorialManager>.Instance.m_WarnedAboutCoaches);
        bw.Write(Singleton<TutorialManager>.Instance.m_GymUpgradesUnlocked);
        bw.Write(Singleton<TutorialManager>.Instance.m_GymEquipmentNudged);
        bw.Write(Singleton<TutorialManager>.Instance.m_CorporateSponsorshipNudged);
        bw.Write(Singleton<TutorialManager>.Instance.m_HasSeenDebtNudge);
        bw.Write(Singleton<TutorialManager>.Instance.m_HasSeenEasyModeNudge);
        bw.Write(Singleton<TutorialManager>.Instance.m_IsIgnoringTutorial);
    }

	public static void Load(ref System.IO.BinaryReader br)
	{
		int stage = br.ReadInt32();
		TutorialManager.Instance.m_Stage = (TutorialStage)stage;
		
		Singleton<TutorialManager>.Instance.m_ViewedTutorials.Clear();
		int view_count = br.ReadInt32();
		// A count of 200 or more, or below zero, means the stream is out of step; the stage has
		// already been set and the list cleared when this throws.
		if(view_count >= MAX_VIEWED_TUTORIALS || view_count < 0)
		{
			throw new System.ArgumentException("Num entries for viewed tutorials is too large or negative, save data is misaligned!");
		}
		
		for(int i=0; i<view_count; i++)
		{
			Singleton<TutorialManager>.Instance.m_ViewedTutorials.Add(br.ReadInt32());
		}

        Singleton<TutorialManager>.Instance.m_WarnedAboutCoaches = br.ReadBoolean();
        Singleton<TutorialManager>.Instance.m_GymUpgradesUnlocked = br.ReadBoolean();
        Singleton<TutorialManager>.Instance.m_GymEquipmentNudged = br.ReadBoolean();
        Singleton<TutorialManager>.Instance.m_CorporateSponsorshipNudged = br.ReadBoolean();
        Singleton<TutorialManager>.Instance.m_HasSeenDebtNudge = br.ReadBoolean();

        // Saves before version 27 hold neither of the last two flags, and version 27 lacks the
        // last; absent flags keep their in-memory values, since Load does not clear them.
        if (PlayerData.LoadingSaveVersion >= 27)
        {
            Singleton<TutorialManager>.Instance.m_HasSeenEasyModeNudge = br.ReadBoolean();

            if (PlayerData.LoadingSaveVersion >= 28)
            {
                Singleton<TutorialManager>.Instance.m_IsIgnoringTutorial = br.ReadBoolean();
            }
        }
    }
	
    //! A method showing the pointer on the current stage.
    public void  ShowPointer()
	{ 
	 	// At FINISHED nothing is shown. Every entry matching both stage and current screen is
	 	// shown, not just the first; pointers from other entries are not hidden here.
	 	if(m_Stage != TutorialStage.FINISHED)
		{
        	for(int i = 0; i < m_StagePointers.Length; i++)
            {
                StagePointer element = m_StagePointers[i];
                if (element != null && element.m_Stage == m_Stage && Singleton<ScreenFlowManager>.Instance.m_CurrentScreen == element.m_ScreenValidOn)
                {
                    if (element.m_Target != null)
                    {
                        // With a target, both target and position go to the pointer control;
                        // otherwise only the position.
                        Singleton<TutorialPointerControl>.Instance.Show(element.m_Pointer, element.m_Target, element.m_Position);
                    }
                    else
                    {
                        Singleton<TutorialPointerControl>.Instance.Show(element.m_Pointer, element.m_Position);
                    }
                }
            }
		}	
	}
}
