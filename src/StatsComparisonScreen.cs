using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class DoubleStatsHolder
{
	public EFighterStats m_OffStat;
	public EFighterStats m_DefStat = EFighterStats.StrikingDefensive;
	public StatComparisonSlider m_Bar;
}

[System.Serializable]
public class SingleStatsHolder
{
	public EFighterStats m_Stat = EFighterStats.Fitness;
	public StatComparisonSlider m_Bar;
}

#if OTHER_VERSION_3D_FBX // the screen is from the 3D/FBX version of the game and stays out of the build (README); the holders above are used by TaleOfTheTapeScreen
/// <summary>
/// A screen that compares two fighters based on their stats, they are main stats not overall
/// </summary>
public class StatsComparisonScreen : ScreenBaseComponent
{
	#region Public and exposed variables
	
	public List<DoubleStatsHolder> m_DoubleStats;
	public List<SingleStatsHolder> m_SingleStats;


	#endregion
	
	#region Private variables
	PlayerFighterInfo m_Fighter;
	OpponentFighterInfo m_OFighter;
	Camera m_VirtualCamera;
	Camera m_LightCamera;

	const string DISABLED_MSG = "Tutorial/FighterSponsorship_TrainingCamp_BackDisabled";
	const string BUTTON_MSG = "FighterSponsorship_TrainingCamp_TrackProgress";
	const string FIGHTERFOR_TAG = "StatsTitle";

	#endregion
	
	#region Public functions
	
#region implemented abstract members of ScreenBaseComponent
	
	/// <summary>
	/// Setups the footer buttons.
	/// </summary>
	public override void SetupFooterButtons()
	{
		FooterButtonsControl.SetLHSButtonFull("Back", Exit);

		// If not in tutorial, add button to view gym progress
		if (TutorialManager.Stage != TutorialStage.SponsorFighter_TrainingCamp)
		{
			FooterButtonsControl.SetRHSButton2("BUTTON_TRACK_PROGRESS", ViewGymScreen, ColourPaletteType.ACTION_BUTTON);
		}
	}
	
	#endregion


	void Exit()
	{

		if (TutorialManager.Stage == TutorialStage.SponsorFighter_TrainingCamp)
		{
			TutorialManager.Advance();
		}		

		ScreenFlowManager.Instance.ShowScreen(EScreen.GYM);
		
	}
	
	void ViewGymScreen()
	{
		ScreenFlowManager.Instance.ShowScreen(EScreen.TRAINING_FOCUS_SCREEN);
	}
	#endregion
	
	#region Private, protected functions

	public override void Show(EScreen screenReplacing)
	{
		base.Show(screenReplacing);

		m_VirtualCamera = Camera.main;
		if (m_VirtualCamera)
			m_VirtualCamera.cullingMask |=  1 << Layers.RENDER_FBX_INDEX;

		m_LightCamera = Singleton<FighterCameraHandler>.Instance.LightCam;

		if (m_OFighter != null)
		{
			SetupForDisplayCharacter(m_OFighter);
			m_OFighter.SetupForFBXDisplay(m_LightCamera);
		}
		else if (m_Fighter != null)
		{
			SetupForDisplayCharacter(m_Fighter);				
		}
	}

	public override void Hide(EScreen screenReplacingThis) 
	{
		base.Hide(screenReplacingThis);

		if (m_VirtualCamera)
			m_VirtualCamera.cullingMask &= ~(1 << Layers.RENDER_FBX_INDEX);

		if (m_OFighter != null)
			m_OFighter = null;

		if (m_Fighter != null)
		{
			m_Fighter.DisableFBXModel();
			m_Fighter = null;
		}
	}	
	
	public override bool FBXCentrePlayer
	{
		get
		{
			return false;
		}
	}

	string GetTitle()
	{
		if (m_OFighter != null)
		{
			return string.Format(LocUtils.GetTranslation(FIGHTERFOR_TAG + "OpponentParsed"), m_OFighter.GetFullName());
		}
		
		else if (m_Fighter != null)
		{
			return string.Format(LocUtils.GetTranslation(FIGHTERFOR_TAG + "FighterParsed"), m_Fighter.GetFirstName());
		}
		return LocUtils.GetTranslation(FIGHTERFOR_TAG);
	}

	/// <summary>
	/// Make the screen being object
	/// </summary>
	void SetupForDisplayCharacter(PlayerFighterInfo player)
	{		
		if (m_VirtualCamera != null)
		{
			player.SetupForFBXDisplay(true, null);			
		}
	}
	
	/// <summary>
	/// Setup the comparison pane for a gym referee
	/// </summary>
	public void SetupForGymReferee(PlayerFighterInfo fighter)
	{
		m_OFighter = null;
		m_Fighter = fighter;

		if (m_Fighter == null)
			return;
		
		for (int i = 0; i < m_DoubleStats.Count; i++)
		{
			if (m_DoubleStats[i] != null)
			{
				m_DoubleStats[i].m_Bar.SetValue(m_Fighter.GetStat(m_DoubleStats[i].m_OffStat), m_Fighter.GetStat(m_DoubleStats[i].m_DefStat));
			}
		}



		for (int i = 0; i < m_SingleStats.Count; i++)
		{
			if (m_SingleStats[i] != null)
				m_SingleStats[i].m_Bar.SetValue(m_Fighter.GetStat(m_SingleStats[i].m_Stat), m_Fighter.GetStat(m_SingleStats[i].m_Stat));
		}


		SharedScrollListManager.Show(GetTitle(), false, EScrollRectConfig.BadgeListEnd, false, true);

	}
	
	/// <summary>
	/// Setup the comparison pane for a fight (passed in as either opponent parameter or fighter option)
	/// </summary>
	/// <param name='opponent'>
	/// Opponent, set null if passing in the fighter
	/// </param>
	/// <param name='fighter'>
	/// Fighter, set to null if passing in the opponent
	/// </param>
	public void SetupForFight(OpponentFighterInfo opponent, PlayerFighterInfo fighter)
	{
		m_OFighter = opponent;
		m_Fighter = fighter;
		
		PlayerFighterInfo playerFighter = null;
		FighterDataHolder npcFighter = null;
		if (m_OFighter != null)
			npcFighter = m_OFighter;
		else if (m_Fighter != null)
			playerFighter = m_Fighter;

		if (playerFighter == null && npcFighter == null)
			return;
		
		for (int i = 0; i < m_DoubleStats.Count; i++)
		{
			if (m_DoubleStats[i] != null)
			{
				if (npcFighter != null)
					m_DoubleStats[i].m_Bar.SetValue(m_Fighter.GetStat(m_DoubleStats[i].m_OffStat), m_OFighter.GetStat(m_DoubleStats[i].m_DefStat));
				else if (playerFighter != null)
					m_DoubleStats[i].m_Bar.SetValue(m_Fighter.GetStat(m_DoubleStats[i].m_OffStat), m_Fighter.GetStat(m_DoubleStats[i].m_DefStat));
			}
		}
		
		
		
		for (int i = 0; i < m_SingleStats.Count; i++)
		{
			if (m_SingleStats[i] != null)
				if (npcFighter != null)
					m_SingleStats[i].m_Bar.SetValue(m_Fighter.GetStat(m_SingleStats[i].m_Stat), m_OFighter.GetStat(m_SingleStats[i].m_Stat));
				else
					m_SingleStats[i].m_Bar.SetValue(m_Fighter.GetStat(m_SingleStats[i].m_Stat), m_Fighter.GetStat(m_SingleStats[i].m_Stat));
		}

		SharedScrollListManager.Show(GetTitle(), false, EScrollRectConfig.BadgeListEnd, false, true);
		
	}

	/// <summary>
	/// Setup for a fight reaction screen
	/// </summary>
	public void SetupForFightReactionScreen(LowDefinitionFighterInfo oppo)
	{
		m_OFighter = oppo.FullParse();
		m_Fighter = null;

		for (int i = 0; i < m_DoubleStats.Count; i++)
		{
			if (m_DoubleStats[i] != null)
			{
				m_DoubleStats[i].m_Bar.SetValue(oppo.StatsDictionary[m_DoubleStats[i].m_OffStat], oppo.StatsDictionary[m_DoubleStats[i].m_DefStat]);
			}
		}
		
		for (int i = 0; i < m_SingleStats.Count; i++)
		{
			if (m_SingleStats[i] != null)
				m_SingleStats[i].m_Bar.SetValue(oppo.StatsDictionary[m_SingleStats[i].m_Stat], oppo.StatsDictionary[m_SingleStats[i].m_Stat]);
		}

		SharedScrollListManager.Show(GetTitle(), false, EScrollRectConfig.BadgeListEnd, false, true);
	}

	public void SetupForTrainingCamp(PlayerFighterInfo fighter)
	{
		m_OFighter = null;
		m_Fighter = fighter;

		for (int i = 0; i < m_DoubleStats.Count; i++)
		{
			if (m_DoubleStats[i] != null)
			{
				float currentValue = m_Fighter.GetStat(m_DoubleStats[i].m_OffStat);
				m_DoubleStats[i].m_Bar.SetValue(currentValue, currentValue);
			}
		}

		for (int i = 0; i < m_SingleStats.Count; i++)
		{
			if (m_SingleStats[i] != null)
			{
				float currentValue = m_Fighter.GetStat(m_SingleStats[i].m_Stat);
				m_SingleStats[i].m_Bar.SetValue(currentValue, currentValue);
			}
		}

		SharedScrollListManager.Show(GetTitle(), false, EScrollRectConfig.BadgeListEnd, false, true);
	}
	
	public void SetupForInitialSetup(){}

	public void SetupForStatReset(PlayerFighterInfo fighter){}

	public override void ApplyTutorialRequirements()
	{
		base.ApplyTutorialRequirements();

		if (TutorialManager.Stage == TutorialStage.SponsorFighter_TrainingCamp)
		{
			TutorialPointerControl.Instance.SetTargetForPointer(TutorialPointer.LHS_BUTTON1);

			ModalWindow.ShowMessageOneString(BUTTON_MSG, "Continue", ScreenFlowManager.Instance.ChangeHelpText);

			FooterButtonsControl.SetLHSButtonFull("Back", ShowTutorialMessage);
		}
	}

	void ShowTutorialMessage()
	{
		ModalWindow.ShowMessage(DISABLED_MSG, "OK", TutorialManager.Instance.ShowPointer);
	}
	#endregion
	
}
#endif
