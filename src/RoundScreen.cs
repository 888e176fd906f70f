/*
 * Plays back a simulated fight on screen, round by round. SetupData stores the fighters, agreement
 * and fight styles. Show builds a FightSimulation and subscribes to its health, commentary and
 * event callbacks. After a start delay, Update runs a clock scaled by play speed. ProcessLines
 * pops one queued commentary line per interval, and ProcessActions spreads that line's actions
 * across the same interval, moving the health and cardio bars through FighterSetup. Once the queue
 * is empty, the simulation decides whether the fight continues, the round ends or the fight ends;
 * that choice moves m_State and sets the footer buttons. Recap text builds up as one string per
 * round.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RoundScreen : ScreenBaseComponent
{
	/// <summary>
	/// One fighter's panel. In this screen, index 0 of m_FighterSetup is the player's fighter and
	/// index 1 is the opponent. Lowering Health makes the bar shake and can add a visual injury.
	/// </summary>
	[Serializable]
	public class FighterSetup
	{
		/// <summary>
		/// Read only for its current play speed, so punch shakes get shorter at higher speeds. When
		/// null, the speed counts as 1.
		/// </summary>
		public RoundScreen m_RefForSpeed;

		public TMPro.TextMeshProUGUI m_Name;

		public TMPro.TextMeshProUGUI m_TextDisplay;

		public Portrait m_Portrait;

		public VisualInjury m_VisualInjury;

		public bool m_PunchSnapping;

		/// <summary>
		/// Scaled by the health lost. With the default (-1, 0), a drop of 0.2 punches the bar by
		/// (-0.2, 0).
		/// </summary>
		public Vector2 m_PunchDirection = new Vector2(-1f, 0f);

		public float m_PunchTime = 2f;

		public int m_PunchVibrato = 5;

		public float m_PunchElasticity = 1f;

		public HurtEffect m_HurtEffect;

		public EGender m_FighterGender;

		public ReputationSlider m_Health;

		public ReputationSlider m_Cardio;

		/// <summary>
		/// Reads the slider's displayed value, which can lag behind the target while a tween runs.
		/// Returns 1 (full) when there is no slider.
		/// </summary>
		public float Health
		{
			get
			{
				if (m_Health != null && m_Health.m_Slider != null)
				{
					return m_Health.m_Slider.value;
				}
				return 1f;
			}
			set
			{
				if (m_Health != null)
				{
					// The old value comes from m_Health.Value, not the slider. Only a decrease
					// shakes the bar: going from 0.8 to 0.6 calls PunchIt(0.2), while a rise or an
					// equal value just tweens.
					float value2 = m_Health.Value;
					if (value2 > value)
					{
						PunchIt(value2 - value);
					}
					m_Health.SetValueWithTween(value);
				}
			}
		}

		public float Cardio
		{
			get
			{
				if (m_Cardio != null && m_Cardio.m_Slider != null)
				{
					return m_Cardio.m_Slider.value;
				}
				return 1f;
			}
			set
			{
				if (m_Cardio != null)
				{
					m_Cardio.SetValueWithTween(value);
				}
			}
		}

		/// <summary>
		/// Shakes the health bar in proportion to the loss, over m_PunchTime divided by the play
		/// speed (2 / 3 ≈ 0.67 s at 3x). The hurt effect gets the health bar's time multiplier, or
		/// 1 if there is no bar. The injury roll below does not depend on the near-zero check.
		/// </summary>
		private void PunchIt(float change)
		{
			if (!MathExtensions.AlmostEquals(change, 0f, float.Epsilon))
			{
				float timeMultiplier = 1f;
				if (m_Health != null)
				{
					float multiplier = change;
					m_Health.transform.DOPunchPosition(m_PunchDirection * multiplier, m_PunchTime / GetSpeed(), m_PunchVibrato, m_PunchElasticity, m_PunchSnapping);
					timeMultiplier = m_Health.TimeMultiplier;
				}
				if (m_HurtEffect != null)
				{
					m_HurtEffect.StartHurt(timeMultiplier);
				}
			}
			if (!(m_VisualInjury != null))
			{
				return;
			}
			// Each call has a 10% injury chance for male fighters and 5% for female fighters. Any
			// other gender never gets an injury.
			if (m_FighterGender == EGender.Male && UnityEngine.Random.value < 0.1f)
			{
				m_VisualInjury.AddRandomInjury(EGender.Male);
			}
			else if (m_FighterGender == EGender.Female && UnityEngine.Random.value < 0.05f)
			{
				m_VisualInjury.AddRandomInjury(EGender.Female);
			}
		}

		private float GetSpeed()
		{
			if (m_RefForSpeed != null)
			{
				return m_RefForSpeed.m_CurrentPlaySpeed;
			}
			return 1f;
		}

		public void ResetInjuries()
		{
			if (m_VisualInjury != null)
			{
				m_VisualInjury.Reset();
			}
		}

		/// <summary>
		/// Pushes the play speed to both bars so their tweens keep pace with playback.
		/// RefreshPlaySpeeds calls this for every panel.
		/// </summary>
		public void SetTimeMultiplier(float timeMult)
		{
			if (m_Health != null)
			{
				m_Health.TimeMultiplier = timeMult;
			}
			if (m_Cardio != null)
			{
				m_Cardio.TimeMultiplier = timeMult;
			}
		}

		/// <summary>
		/// Sets cardio without a tween, unlike the Cardio setter. InitCardio uses it so the fight
		/// opens on the simulation's starting values.
		/// </summary>
		public void SetCardio(float cardio)
		{
			if (m_Cardio != null)
			{
				m_Cardio.SetValue(cardio);
			}
		}
	}

	public enum ECommentator
	{
		Commentator1,
		Commentator2
	}

	/// <summary>
	/// One queued commentary line plus the fight actions it narrates. The constructor copies the
	/// list, though not its elements, so later edits to the caller's list do not change queued
	/// items.
	/// </summary>
	private class LineDisplayItem
	{
		public ECommentator m_Commentator;

		public string m_Line;

		public List<FightActionSequence> m_Actions;

		public LineDisplayItem(ECommentator comm, string line, ref List<FightActionSequence> action_sequence)
		{
			m_Commentator = comm;
			m_Line = line;
			m_Actions = new List<FightActionSequence>(action_sequence);
		}
	}

	/// <summary>
	/// Controls what ProcessLines does once the queue is empty and which footer buttons appear.
	/// Only Fighting asks the simulation to continue.
	/// </summary>
	private enum ERoundState
	{
		Fighting,
		BetweenRounds,
		FightOver
	}

	public TMPro.TextMeshProUGUI m_BigText;

	public TMPro.TextMeshProUGUI m_EventName;

	public TMPro.TextMeshProUGUI m_RoundText;

	public GameObject m_ReplayButton;

	public TripleButtonOptionsContainer m_IntensityOptions;

	public GameObject m_IntensityAndSpeedButtons;

	public Vector2 m_TargetLinePos;

	public Vector2 m_FromLinePos;

	public TripleButtonOptionsContainer m_PlaySpeedTabs;

	/// <summary>
	/// Index into m_PlaySpeeds and m_SpeedDisplays. AdvancePlaySpeed cycles it through 0, 1 and 2.
	/// </summary>
	private int m_CurrentPlaySpeedIndex;

	public FightResultModal m_ResultModal;

	public RoundRecapModal m_RecapModal;

	public RoundEventModal m_EventModal;

	public RoundFeedbackModal m_FeedbackModal;

	private bool m_RecapVisible;

	private bool m_FeedbackVisible;

	/// <summary>
	/// Set in ShowResultOverview and passed on to the result modal and the post-fight screen.
	/// </summary>
	private float m_FighterPopularityChange;

	private int m_PerformanceBonus;

	/// <summary>
	/// Slot 0 is the player, slot 1 the opponent. The simulation's attacker and defender indices
	/// index straight into this array.
	/// </summary>
	public FighterSetup[] m_FighterSetup = new FighterSetup[2];

	/// <summary>
	/// One object per ECommentator value; the enum value cast to int picks the slot.
	/// </summary>
	public GameObject[] m_CommentatorObjects = new GameObject[2];

	/// <summary>
	/// First-in, first-out queue filled by SayLine and drained one item per
	/// m_TimeBetweenLineDisplay by CreateAndPopLine.
	/// </summary>
	private List<LineDisplayItem> m_Lines = new List<LineDisplayItem>();

	public List<string> m_FighterIntensityStrings = new List<string>
	{
		"GamePlanIntensityRoundLow", "GamePlanIntensityRoundNormal", "GamePlanIntensityRoundHigh"
	};

	private EFightIntensity m_Intensity = EFightIntensity.Normal;

	/// <summary>
	/// Copied from the caller in SetFightStyles and passed by ref to the simulation at the start of
	/// each round.
	/// </summary>
	private int[] m_PrefferedTechniques = new int[2];

	public GameObject[] m_IntensityDisplays = new GameObject[3];

	public GameObject[] m_SpeedDisplays = new GameObject[3];

	private RoundScreen.ERoundState m_State;

	public Ease m_LineEaseType = Ease.OutExpo;

	public float m_LineAnimTime = 0.25f;

	private PlayerFighterInfo m_PlayerFighter;

	private Fighter m_Opponent;

	private BoutAgreement m_Agreement;

	/// <summary>
	/// True while the game plan screen is open between rounds. Hide and Show skip teardown and
	/// setup so the running fight survives the trip. Show clears the flag again.
	/// </summary>
	private bool m_ShowingGameplan;

	private MusicManager.TrackName m_CrowdNoise = MusicManager.TrackName.FIGHT_SMALL;

	private bool m_StartedFight;

	private int m_SponsorID;

	public float[] m_PlaySpeeds = new float[3] { 1f, 2f, 3f };

	/// <summary>
	/// Multiplies Time.deltaTime in Update and divides the punch shake duration.
	/// </summary>
	private float m_CurrentPlaySpeed = 1f;

	private bool m_Paused;

	/// <summary>
	/// One entry per round. StartFight seeds the first, empty entry, NextRound appends one, and
	/// DisplayItem adds lines to the last entry.
	/// </summary>
	private List<string> m_RecapStrings = new List<string>();

	/// <summary>
	/// Holds the last line added to the recap, so the same line shown again in a row is not
	/// repeated.
	/// </summary>
	private string m_LastRecapLineAdded = string.Empty;

	/// <summary>
	/// This and the next two timers count down in play-speed-scaled seconds. m_TimeUntilStartFight
	/// counts down in real seconds.
	/// </summary>
	private float m_TimeUntilNextLine;

	private float m_TimeUntilHideLastLine;

	private float m_TimeUntilNextAction;

	private float m_TimeUntilStartFight;

	/// <summary>
	/// Total time a line stays on screen; the line's actions share it evenly.
	/// </summary>
	public float m_TimeBetweenLineDisplay = 2f;

	public float m_TimeBetweenHideAndShowLines = 0.25f;

	public float m_ScrollToBottomTime = 0.75f;

	public Ease m_AnimationEase = Ease.OutExpo;

	private int m_ActionsIndex;

	private LineDisplayItem m_CurrentLine;

	public Vector2 m_OffscreenTextPos = new Vector2(700f, 0f);

	public Vector2 m_OffscreenEndTextPos = new Vector2(-700f, 0f);

	public string m_EndRoundTag = "RoundScreenEndRound";

	public string m_EndFightTag = "RoundScreenEndFight";

	public string m_EndRoundSeparatorTag = "RoundScreenEndRoundSeparator";

	public string m_EndFightSeparatorTag = "RoundScreenEndFightSeparator";

	public string m_NextRoundTag = "RoundScreenNextRound";

	public string m_ShowGameplanScreenTag = "RoundScreenShowGameplanScreen";

	private EFightLocationPreference m_Location;

	private FightSimulation m_FightSim;

	public override bool ShowDefaultScreenHeader
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Hidden while the recap is open, while playback is paused for a modal or fight event, and
	/// while the result modal is active.
	/// </summary>
	public override bool ShowHelpButton
	{
		get
		{
			if (m_RecapVisible || m_Paused || (m_ResultModal != null && m_ResultModal.gameObject.activeSelf))
			{
				return false;
			}
			return base.ShowHelpButton;
		}
	}

	public override bool ShowScreenshotButton
	{
		get
		{
			return !m_RecapVisible;
		}
	}

	/// <summary>
	/// The replay button and the intensity/speed controls swap places: exactly one of the two is
	/// active.
	/// </summary>
	private void ShowIntensityOptions(bool showSpeedAndIntensity)
	{
		Utils.SetObjectActive(m_ReplayButton, !showSpeedAndIntensity);
		Utils.SetObjectActive(m_IntensityAndSpeedButtons, showSpeedAndIntensity);
	}

	/// <summary>
	/// The selected tab index is cast straight to EFightIntensity, so the tab order has to match
	/// the enum's numeric values, as m_FighterIntensityStrings lists Low, Normal, High.
	/// </summary>
	public void ChangeIntensity()
	{
		if (!(m_IntensityOptions == null))
		{
			m_Intensity = (EFightIntensity)m_IntensityOptions.m_CurrentSelected;
			if (m_FightSim != null)
			{
				m_FightSim.UpdateIntensityForPlayerFighter(m_Intensity);
			}
		}
	}

	/// <summary>
	/// Cycles Low → Normal → High → Low, so the running simulation picks up the change at once. It
	/// refreshes the display objects, not the m_IntensityOptions tabs.
	/// </summary>
	public void AdvanceIntensity()
	{
		switch (m_Intensity)
		{
		case EFightIntensity.Low:
			m_Intensity = EFightIntensity.Normal;
			break;
		case EFightIntensity.Normal:
			m_Intensity = EFightIntensity.High;
			break;
		case EFightIntensity.High:
			m_Intensity = EFightIntensity.Low;
			break;
		}
		if (m_FightSim != null)
		{
			m_FightSim.UpdateIntensityForPlayerFighter(m_Intensity);
		}
		RefreshIntensityButtons();
	}

	/// <summary>
	/// Needs at least three displays. The one whose index equals the intensity's numeric value is
	/// shown and the rest are hidden.
	/// </summary>
	private void RefreshIntensityButtons()
	{
		if (m_IntensityDisplays != null && m_IntensityDisplays.Length >= 3)
		{
			int num = (int)m_Intensity;
			for (int i = 0; i < m_IntensityDisplays.Length; i++)
			{
				Utils.SetObjectActive(m_IntensityDisplays[i], num == i);
			}
		}
	}

	/// <summary>
	/// The index wraps at 3 whatever the array length; an index past the end keeps the previous
	/// speed. Pressing at index 2 returns to index 0, which is 1x by default.
	/// </summary>
	public void AdvancePlaySpeed()
	{
		m_CurrentPlaySpeedIndex++;
		if (m_CurrentPlaySpeedIndex >= 3)
		{
			m_CurrentPlaySpeedIndex = 0;
		}
		if (m_CurrentPlaySpeedIndex < m_PlaySpeeds.Length)
		{
			m_CurrentPlaySpeed = m_PlaySpeeds[m_CurrentPlaySpeedIndex];
		}
		RefreshPlaySpeeds();
	}

	private void RefreshPlaySpeeds()
	{
		if (m_SpeedDisplays != null && m_SpeedDisplays.Length >= 3)
		{
			for (int i = 0; i < m_SpeedDisplays.Length; i++)
			{
				Utils.SetObjectActive(m_SpeedDisplays[i], m_CurrentPlaySpeedIndex == i);
			}
		}
		for (int j = 0; j < m_FighterSetup.Length; j++)
		{
			FighterSetup fighterSetup = m_FighterSetup[j];
			if (fighterSetup != null)
			{
				fighterSetup.SetTimeMultiplier(m_CurrentPlaySpeed);
			}
		}
	}

	/// <summary>
	/// Must run before Show, because Show builds the simulation from the stored fighter, opponent
	/// and agreement. When coming back from the game plan screen, only the styles and speed are
	/// refreshed. The panels, round state and crowd track stay as they were.
	/// </summary>
	public void SetupData(PlayerFighterInfo playerFighter, Fighter opp, BoutAgreement agreement, EFightIntensity intensity, EFightLocationPreference location_pref, ref int[] techniques)
	{
		m_PlayerFighter = playerFighter;
		m_Opponent = opp;
		m_Agreement = agreement;
		m_FighterPopularityChange = 0f;
		m_PerformanceBonus = 0;
		m_CurrentPlaySpeedIndex = 0;
		if (m_PlaySpeeds.Length > 0)
		{
			m_CurrentPlaySpeed = m_PlaySpeeds[m_CurrentPlaySpeedIndex];
		}
		SetFightStyles(intensity, location_pref, ref techniques);
		RefreshIntensityButtons();
		RefreshPlaySpeeds();
		if (!m_ShowingGameplan)
		{
			SetupFighterInfo(m_PlayerFighter, m_PlayerFighter.Fighter, m_FighterSetup[0]);
			SetupFighterInfo(null, m_Opponent, m_FighterSetup[1]);
			m_State = ERoundState.Fighting;
			ShowIntensityOptions(true);
			// A roll above 0.6, about a 40% chance, picks the massive crowd track; otherwise the
			// medium one plays.
			m_CrowdNoise = ((UnityEngine.Random.value > 0.6f) ? MusicManager.TrackName.FIGHT_MASSIVE : MusicManager.TrackName.FIGHT_MEDIUM);
		}
		string textTag = agreement.GetEventName();
		LocUtils.SetTranslatedStringOnUI(m_EventName, textTag);
		if (m_PlaySpeedTabs != null)
		{
			m_PlaySpeedTabs.SelectButton(0);
		}
	}

	/// <summary>
	/// Copies only as many techniques as m_PrefferedTechniques holds (two), so the passed array
	/// needs at least that many. The tabs are selected by the intensity's numeric value.
	/// </summary>
	private void SetFightStyles(EFightIntensity intensity, EFightLocationPreference location_pref, ref int[] techniques)
	{
		m_Intensity = intensity;
		m_Location = location_pref;
		for (int i = 0; i < m_PrefferedTechniques.Length; i++)
		{
			m_PrefferedTechniques[i] = techniques[i];
		}
		if (m_IntensityOptions != null)
		{
			int num = (int)intensity;
			m_IntensityOptions.SetData(string.Empty, m_FighterIntensityStrings);
			m_IntensityOptions.SelectButton(num);
		}
	}

	/// <summary>
	/// Shows the player's full name from PlayerFighterInfo when given, otherwise the fighter's own.
	/// Both bars reset to full without a tween.
	/// </summary>
	private void SetupFighterInfo(PlayerFighterInfo pf, Fighter f, FighterSetup fighterSetup)
	{
		if (fighterSetup == null || f == null)
		{
			return;
		}
		string textTag = ((pf != null) ? pf.NameFull : f.NameFull);
		LocUtils.SetTranslatedStringOnUI(fighterSetup.m_Name, textTag);
		if (fighterSetup.m_Cardio != null)
		{
			fighterSetup.m_Cardio.SetValue(1f);
		}
		if (fighterSetup.m_Health != null)
		{
			fighterSetup.m_Health.SetValue(1f);
		}
		if (fighterSetup.m_Portrait != null)
		{
			fighterSetup.m_Portrait.SetPortrait(f.GetPortraitData());
		}
		fighterSetup.m_FighterGender = f.Gender;
	}

	/// <summary>
	/// A fresh show creates a new simulation each time. A sponsor is drawn only for leagues other
	/// than the local one; otherwise it is 0. The fight starts after the screen transition's
	/// duration, 2 s if there is no flow manager.
	/// </summary>
	public override void Show(EScreen screenReplacing)
	{
		base.Show(screenReplacing);
		base.enabled = true;
		Canvas component = GetComponent<Canvas>();
		if (component != null)
		{
			component.enabled = true;
		}
		if (!m_ShowingGameplan)
		{
			m_StartedFight = false;
			// These three subscriptions are how the simulation drives this screen. The simulation
			// is dropped in Hide.
			m_FightSim = new FightSimulation(m_PlayerFighter, m_Opponent, m_Agreement.IsTitleFight);
			m_FightSim.HealthAndCardioCallback += UpdateHealthAndCardio;
			m_FightSim.SayLineCallback += SayLine;
			m_FightSim.PlayFightEventCallback += PlayFightEvent;
			if (m_Agreement.LeagueID != BalanceDatabase.GetLocalLeagueID())
			{
				m_SponsorID = BalanceDatabase.Sponsors.GetRandomSponsor();
			}
			else
			{
				m_SponsorID = 0;
			}
			UpdateRoundText();
			float animDuration = 2f;
			if (Singleton<ScreenFlowManager>.Instance != null)
			{
				animDuration = Singleton<ScreenFlowManager>.Instance.m_AnimDuration;
			}
			m_TimeUntilStartFight = animDuration;
			InitCardio();
			Singleton<MusicManager>.Instance.PlayTrack(m_CrowdNoise, true);
		}
		m_ShowingGameplan = false;
	}

	/// <summary>
	/// Indexes both panels directly, so both entries of m_FighterSetup must be assigned.
	/// </summary>
	private void InitCardio()
	{
		m_FighterSetup[0].SetCardio(m_FightSim.GetCardioForUI(0));
		m_FighterSetup[1].SetCardio(m_FightSim.GetCardioForUI(1));
	}

	private void UpdateRoundText()
	{
		if (m_RoundText != null && m_FightSim != null)
		{
			List<Pair<string, string>> list = new List<Pair<string, string>>();
			// The simulation counts rounds from zero. Current round 0 of 3 is shown as "1" with a
			// total of "3".
			list.Add(new Pair<string, string>("round", (m_FightSim.GetCurrentRound() + 1).ToString()));
			list.Add(new Pair<string, string>("roundsTotal", m_FightSim.GetNumberOfRounds().ToString()));
			string textValueWithParametersMapping = LocUtils.GetTermTranslationWithParameters("RoundScreenRoundsFormat", list, false);
			LocUtils.SetTranslatedStringOnUI(m_RoundText, textValueWithParametersMapping);
		}
	}

	/// <summary>
	/// m_StartedFight means only the first round starts here; later rounds start in NextRound. The
	/// empty first recap entry is what DisplayItem appends round one's lines to.
	/// </summary>
	private void StartFight()
	{
		if (m_FightSim != null && !m_StartedFight)
		{
			m_RecapStrings.Clear();
			m_LastRecapLineAdded = string.Empty;
			m_RecapStrings.Add(string.Empty);
			m_StartedFight = true;
			m_FightSim.StartRound(m_Intensity, m_Location, ref m_PrefferedTechniques);
		}
	}

	/// <summary>
	/// Takes absolute values from the simulation. A health drop goes through the Health setter, so
	/// it also shakes the bar.
	/// </summary>
	private void UpdateHealthAndCardio(float player_health, float player_cardio, float opponent_health, float opponent_cardio)
	{
		SetHealthAndCardioInternal(m_FighterSetup[0], player_health, player_cardio);
		SetHealthAndCardioInternal(m_FighterSetup[1], opponent_health, opponent_cardio);
	}

	private void SetHealthAndCardioInternal(FighterSetup fighterSetup, float player_health, float player_cardio)
	{
		if (fighterSetup != null)
		{
			fighterSetup.Health = player_health;
			fighterSetup.Cardio = player_cardio;
		}
	}

	/// <summary>
	/// Applies one action's change. Health is reduced from the currently displayed slider value:
	/// 0.7 with a 0.1 hit becomes 0.6 and shakes by 0.1. The simulation computes the new cardio
	/// from the current value and the action's cardio figure.
	/// </summary>
	private void UpdateHealthAndCardioInternal(FighterSetup fighterSetup, float player_health, float player_cardio, int fighter_index)
	{
		if (fighterSetup != null)
		{
			fighterSetup.Health -= player_health;
			fighterSetup.Cardio = m_FightSim.CalculateCardioForUI(fighter_index, fighterSetup.Cardio, player_cardio);
		}
	}

	private void UpdateFighterString(FighterSetup fighterSetup, string action_string)
	{
		if (fighterSetup != null)
		{
			// A null string becomes empty, which clears the fighter's action text.
			string textTag = ((action_string != null) ? action_string : string.Empty);
			LocUtils.SetTranslatedStringOnUI(fighterSetup.m_TextDisplay, textTag);
		}
	}

	private void SayLine(string line, ref List<FightActionSequence> action_sequence)
	{
		// Either commentator is picked with equal odds. The line is only queued; ProcessLines
		// shows it when its turn comes.
		m_Lines.Add(new LineDisplayItem((UnityEngine.Random.value >= 0.5f) ? ECommentator.Commentator2 : ECommentator.Commentator1, line, ref action_sequence));
	}

	/// <summary>
	/// Unless leaving for the game plan, this drops all fight references, recap text, commentary
	/// bubbles and injuries. The fighter texts and the pause are always cleared. The tutorial
	/// advances only from its RoundScreen stage, and only when the post-fight screen replaces this
	/// one.
	/// </summary>
	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide(screenReplacingThis);
		Canvas component = GetComponent<Canvas>();
		if (component != null)
		{
			component.enabled = false;
		}
		base.enabled = false;
		if (!m_ShowingGameplan)
		{
			m_PlayerFighter = null;
			m_Opponent = null;
			m_Agreement = null;
			m_FightSim = null;
			m_RecapStrings.Clear();
			m_LastRecapLineAdded = string.Empty;
			ShowIntensityOptions(true);
			if (m_CommentatorObjects != null)
			{
				for (int i = 0; i < m_CommentatorObjects.Length; i++)
				{
					Utils.SetObjectActive(m_CommentatorObjects[i], false);
				}
			}
			m_FighterSetup[0].ResetInjuries();
			m_FighterSetup[1].ResetInjuries();
		}
		UpdateFighterString(m_FighterSetup[0], string.Empty);
		UpdateFighterString(m_FighterSetup[1], string.Empty);
		m_Paused = false;
		if (TutorialManager.Stage == TutorialStage.RoundScreen && screenReplacingThis == EScreen.FIGHT_POST_FIGHT)
		{
			TutorialManager.Advance();
		}
	}

	public override void SetupFooterButtons()
	{
		// While the game plan is open, the between-rounds buttons are shown no matter what state
		// this screen is in.
		if (m_ShowingGameplan || m_State == ERoundState.BetweenRounds)
		{
			SetupFooterBetweenRounds();
		}
		else
		{
			switch (m_State)
			{
			case ERoundState.Fighting:
				FooterButtonsControl.Hide();
				break;
			case ERoundState.FightOver:
				FooterButtonsControl.SetRHSButtonFull(m_EndFightSeparatorTag, ShowResultOverview, ColourPaletteType.POSITIVE_BUTTON);
				break;
			}
		}
	}

	/// <summary>
	/// A pause freezes every timer. The start delay runs on real time, and after it scaled time
	/// drives actions before lines. While the game plan screen is open, playback stops.
	/// </summary>
	private void Update()
	{
		if (m_Paused)
		{
			return;
		}
		if (m_TimeUntilStartFight > 0f)
		{
			m_TimeUntilStartFight -= Time.deltaTime;
			if (m_TimeUntilStartFight <= 0f)
			{
				StartFight();
			}
		}
		else if (m_FightSim != null && !m_ShowingGameplan)
		{
			float currentDecrement = Time.deltaTime * m_CurrentPlaySpeed;
			ProcessActions(currentDecrement);
			ProcessLines(currentDecrement);
		}
	}

	/// <summary>
	/// Uses the simulation's current attacker and defender indices to pick which panel gets which
	/// side of the action's changes and texts.
	/// </summary>
	private void DisplayCurrentAction(FightActionSequence currAction)
	{
		if (currAction != null)
		{
			int attackerIndex = m_FightSim.GetAttackerIndex();
			int defenderIndex = m_FightSim.GetDefenderIndex();
			UpdateHealthAndCardioInternal(m_FighterSetup[attackerIndex], currAction.AttackerHealth, currAction.AttackerCardio, attackerIndex);
			UpdateHealthAndCardioInternal(m_FighterSetup[defenderIndex], currAction.DefenderHealth, currAction.DefenderCardio, defenderIndex);
			UpdateFighterString(m_FighterSetup[attackerIndex], currAction.AttackerString);
			UpdateFighterString(m_FighterSetup[defenderIndex], currAction.DefenderString);
		}
	}

	/// <summary>
	/// The first action waits m_LineAnimTime while the line slides in; each later one waits
	/// m_TimeBetweenLineDisplay / count. With 4 actions, a 2 s line and 0.25 s animation, actions
	/// land at 0.25, 0.5, 0.75 and 1.0 s. The Count check keeps lines with no actions from reading
	/// past the end.
	/// </summary>
	private void ProcessActions(float currentDecrement)
	{
		if (m_CurrentLine == null)
		{
			return;
		}
		if (m_TimeUntilNextAction > 0f)
		{
			m_TimeUntilNextAction -= currentDecrement;
		}
		if (!(m_TimeUntilNextAction <= 0f) || m_ActionsIndex >= m_CurrentLine.m_Actions.Count)
		{
			return;
		}
		FightActionSequence currAction = m_CurrentLine.m_Actions[m_ActionsIndex];
		DisplayCurrentAction(currAction);
		m_ActionsIndex++;
		if (m_CurrentLine.m_Actions.Count > 0)
		{
			m_TimeUntilNextAction = m_TimeBetweenLineDisplay / (float)m_CurrentLine.m_Actions.Count;
		}
	}

	/// <summary>
	/// With the defaults, the current bubble hides at 2 − 0.25 = 1.75 s, just before the next line
	/// at 2 s. Queued lines always play out before the simulation is asked again. Asking happens
	/// only in the Fighting state, so nothing advances between rounds or after the fight.
	/// </summary>
	private void ProcessLines(float currentDecrement)
	{
		if (m_TimeUntilHideLastLine > 0f)
		{
			m_TimeUntilHideLastLine -= currentDecrement;
			if (m_TimeUntilHideLastLine <= 0f)
			{
				HideLastLine();
			}
		}
		if (m_TimeUntilNextLine > 0f)
		{
			m_TimeUntilNextLine -= currentDecrement;
		}
		if (!(m_TimeUntilNextLine <= 0f) || !m_StartedFight)
		{
			return;
		}
		if (m_Lines.Count > 0)
		{
			CreateAndPopLine();
			return;
		}
		switch (m_State)
		{
		case ERoundState.Fighting:
			switch (m_FightSim.CanContinueFight())
			{
			case EFightState.NONE:
				m_FightSim.ContinueFight();
				break;
			case EFightState.END_ROUND:
				EndRound();
				break;
			case EFightState.END_FIGHT:
				EndFight();
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Takes the oldest line, shows it, and restarts the line and hide timers. Action timing is
	/// reset only when the line has actions.
	/// </summary>
	private void CreateAndPopLine()
	{
		if (m_Lines.Count > 0)
		{
			m_CurrentLine = m_Lines[0];
			if (m_CurrentLine != null)
			{
				DisplayItem(m_CurrentLine);
			}
			m_Lines.Remove(m_CurrentLine);
			m_TimeUntilNextLine = m_TimeBetweenLineDisplay;
			m_TimeUntilHideLastLine = m_TimeBetweenLineDisplay - m_TimeBetweenHideAndShowLines;
			int count = m_CurrentLine.m_Actions.Count;
			if (count > 0)
			{
				m_TimeUntilNextAction = m_LineAnimTime;
				m_ActionsIndex = 0;
			}
		}
	}

	/// <summary>
	/// While the simulation says the round should be over, the last bubble stays up instead of
	/// hiding.
	/// </summary>
	private void HideLastLine()
	{
		if (m_FightSim != null && m_FightSim.ShouldRoundBeOver())
		{
			return;
		}
		if (m_CommentatorObjects != null)
		{
			for (int i = 0; i < m_CommentatorObjects.Length; i++)
			{
				GameObject obj = m_CommentatorObjects[i];
				Utils.SetObjectActive(obj, false);
			}
		}
	}

	/// <summary>
	/// Activates only the chosen bubble and slides it from m_FromLinePos to m_TargetLinePos.
	/// Killing with complete set to true first finishes any tween still running on it. It also
	/// brings the intensity and speed controls back.
	/// </summary>
	private void ShowCommentaryObject(int index)
	{
		ShowIntensityOptions(true);
		for (int i = 0; i < m_CommentatorObjects.Length; i++)
		{
			bool flag = i == index;
			GameObject gameObject = m_CommentatorObjects[i];
			Utils.SetObjectActive(gameObject, flag);
			if (!flag || !(gameObject != null))
			{
				continue;
			}
			RectTransform rTrans = gameObject.GetComponent<RectTransform>();
			if (rTrans != null)
			{
				DOTween.Kill(rTrans, true);
				rTrans.anchoredPosition = m_FromLinePos;
				DOTween.To(() => rTrans.anchoredPosition, delegate(Vector2 curTarg)
				{
					rTrans.anchoredPosition = curTarg;
				}, m_TargetLinePos, m_LineAnimTime).SetEase(m_LineEaseType);
			}
		}
	}

	/// <summary>
	/// Needs both commentator objects. The text SetData returns joins the current round's recap
	/// with a newline; empty text and a repeat of the previous line are skipped. With recap "A",
	/// adding "B" gives "A\nB", and adding "B" again leaves it unchanged.
	/// </summary>
	private void DisplayItem(LineDisplayItem item)
	{
		if (item == null || m_CommentatorObjects == null || m_CommentatorObjects.Length < 2)
		{
			return;
		}
		UpdateFighterString(m_FighterSetup[0], string.Empty);
		UpdateFighterString(m_FighterSetup[1], string.Empty);
		int num = (int)item.m_Commentator;
		ShowCommentaryObject(num);
		GameObject gameObject = m_CommentatorObjects[num];
		if (gameObject != null)
		{
			InRoundLine componentInChildren = gameObject.GetComponentInChildren<InRoundLine>();
			if (componentInChildren != null)
			{
				string text = componentInChildren.SetData(item.m_Commentator, item.m_Line);
				int count = m_RecapStrings.Count;
				int num2 = text.CompareTo(m_LastRecapLineAdded);
				if (text != string.Empty && count > 0 && num2 != 0)
				{
					m_LastRecapLineAdded = text;
					string text2 = m_RecapStrings[count - 1];
					if (text2 != string.Empty)
					{
						string empty = string.Empty;
						empty = "\n";
						m_RecapStrings[count - 1] = text2 + empty + text;
					}
					else
					{
						m_RecapStrings[count - 1] = text;
					}
				}
			}
		}
	}

	/// <summary>
	/// Second half of the big-text animation, run on completion: slides from the centre to
	/// m_OffscreenEndTextPos.
	/// </summary>
	private void TweenBigTextOffscreen()
	{
		DOTween.Kill(m_BigText.rectTransform, true);
		DOTween.To(() => m_BigText.rectTransform.anchoredPosition, delegate(Vector2 curTarg)
		{
			m_BigText.rectTransform.anchoredPosition = curTarg;
		}, m_OffscreenEndTextPos, m_ScrollToBottomTime).SetEase(m_AnimationEase);
	}

	/// <summary>
	/// Places the text at m_OffscreenTextPos, slides it to the centre, then hands off to
	/// TweenBigTextOffscreen. The intensity and speed controls give way to the replay button.
	/// </summary>
	private void DisplayBigText(string tag, string separatorTag)
	{
		LocUtils.SetTranslatedStringOnUI(m_BigText, tag);
		if (m_BigText != null)
		{
			DOTween.Kill(m_BigText.rectTransform, true);
			m_BigText.rectTransform.anchoredPosition = m_OffscreenTextPos;
			Tweener t = DOTween.To(() => m_BigText.rectTransform.anchoredPosition, delegate(Vector2 curTarg)
			{
				m_BigText.rectTransform.anchoredPosition = curTarg;
			}, Vector2.zero, m_ScrollToBottomTime).SetEase(m_AnimationEase);
			t.OnComplete(TweenBigTextOffscreen);
		}
		ShowIntensityOptions(false);
	}

	private void HideBigText()
	{
		LocUtils.SetTranslatedStringOnUI(m_BigText, string.Empty);
	}

	private void SetupFooterBetweenRounds()
	{
		FooterButtonsControl.SetDoubleButtons(m_ShowGameplanScreenTag, m_NextRoundTag, ShowGameplanScreen, NextRound, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
	}

	/// <summary>
	/// The feedback modal comes first. Its Confirm button leads to the between-rounds footer, where
	/// the player picks the game plan or the next round.
	/// </summary>
	private void EndRound()
	{
		Singleton<MusicManager>.Instance.PlayTrack(MusicManager.TrackName.FIGHT_INTRO, false);
		DisplayBigText(m_EndRoundTag, m_EndRoundSeparatorTag);
		m_State = ERoundState.BetweenRounds;
		ShowFeedback();
	}

	private void ShowFeedback()
	{
		if ((bool)m_FeedbackModal)
		{
			m_FeedbackModal.Show(this);
			FooterButtonsControl.SetRHSButtonFull("Confirm", HideFeedback, ColourPaletteType.POSITIVE_BUTTON);
			m_FeedbackVisible = true;
		}
		else
		{
			SetupFooterBetweenRounds();
		}
	}

	private void HideFeedback()
	{
		if ((bool)m_FeedbackModal && m_FeedbackVisible)
		{
			m_FeedbackModal.Hide();
			m_FeedbackVisible = false;
			SetupFooterBetweenRounds();
		}
	}

	/// <summary>
	/// The flag must be set before the screen changes, so Hide keeps the running fight. The game
	/// plan screen opens at the current intensity.
	/// </summary>
	private void ShowGameplanScreen()
	{
		m_ShowingGameplan = true;
		GamePlanScreen gamePlanScreen = (GamePlanScreen)Singleton<ScreenFlowManager>.Instance.FindScreenBaseForScreen(EScreen.FIGHT_GAME_PLAN);
		if ((bool)gamePlanScreen)
		{
			gamePlanScreen.m_IntensityLevel = (int)m_Intensity;
		}
		Singleton<ScreenFlowManager>.Instance.ShowGamePlanScreen(m_PlayerFighter, m_Opponent, m_Agreement);
	}

	/// <summary>
	/// Opens a new recap entry for the coming round, then starts it with the styles SetupData may
	/// have updated from the game plan.
	/// </summary>
	private void NextRound()
	{
		Singleton<MusicManager>.Instance.PlayTrack(m_CrowdNoise, true);
		m_RecapStrings.Add(string.Empty);
		HideBigText();
		m_State = ERoundState.Fighting;
		m_FightSim.StartRound(m_Intensity, m_Location, ref m_PrefferedTechniques);
		FooterButtonsControl.Hide();
		UpdateRoundText();
	}

	private void EndFight()
	{
		Singleton<MusicManager>.Instance.PlayTrack(MusicManager.TrackName.FIGHT_INTRO, false);
		HideBigText();
		m_State = ERoundState.FightOver;
		DisplayBigText(m_EndFightTag, m_EndFightSeparatorTag);
		FooterButtonsControl.SetRHSButtonFull(m_EndFightSeparatorTag, ShowResultOverview, ColourPaletteType.POSITIVE_BUTTON);
	}

	/// <summary>
	/// With a base of 0.5, a popular fight gives +0.5 (×1.25 with the PR perk, times the badge
	/// factor with TrashTalker). A fight at or below the low threshold gives −1.0 (×0.75 with PR,
	/// times the badge factor). With PR and no badge, that is +0.625 or −0.75. Anything between the
	/// thresholds gives 0.
	/// </summary>
	private void ShowResultOverview()
	{
		HideBigText();
		int playerFightPopularity = m_FightSim.GetPlayerFightPopularity();
		m_FighterPopularityChange = 0f;
		if (playerFightPopularity >= BalanceDatabase.GetMiscBalanceInt(1517141364, 10))
		{
			m_FighterPopularityChange = BalanceDatabase.GetMiscBalanceFloat(225103699, 0.5f) * (m_PlayerFighter.HasPerk(EPerk.PR) ? 1.25f : 1f) * (m_PlayerFighter.Fighter.HasBadgeWithEffect(EBadgeEffect.TrashTalker) ? BalanceDatabase.GetMiscBalanceFloat(-2095044491, 1.2f) : 1f);
		}
		else if (playerFightPopularity <= BalanceDatabase.GetMiscBalanceInt(-654599528, 0))
		{
			m_FighterPopularityChange = 0f - BalanceDatabase.GetMiscBalanceFloat(225103699, 0.5f) * 2f * (m_PlayerFighter.HasPerk(EPerk.PR) ? 0.75f : 1f) * (m_PlayerFighter.Fighter.HasBadgeWithEffect(EBadgeEffect.TrashTalker) ? BalanceDatabase.GetMiscBalanceFloat(382182629, 1.2f) : 1f);
		}
		m_PlayerFighter.Popularity += m_FighterPopularityChange;
		m_PerformanceBonus = 0;
		FightLeague league = BalanceDatabase.FightLeagues.GetLeague(m_Agreement.LeagueID);
		// The performance bonus needs the league's popularity threshold plus a 50% roll.
		if (league != null && playerFightPopularity >= league.PerfBonusThreshold && UnityEngine.Random.value > 0.5f)
		{
			m_PerformanceBonus = league.PerfBonus;
		}
		if ((bool)m_ResultModal)
		{
			m_ResultModal.ShowResult(m_Agreement, (!m_FightSim.DidPlayerFighterWin()) ? m_Opponent : m_PlayerFighter.Fighter, m_FightSim.GetFightResult(), m_FighterPopularityChange, m_PerformanceBonus > 0);
		}
		FooterButtonsControl.SetRHSButtonFull(m_EndFightSeparatorTag, ProgressToNextScreen, ColourPaletteType.POSITIVE_BUTTON);
		HelpButtonControl.RefreshVisibility();
		GamePlanScreen.ResetOptions();
	}

	/// <summary>
	/// Records the fighter report and moves on to the post-fight screen. Queued lines are cleared
	/// so none carry into the next fight.
	/// </summary>
	private void ProgressToNextScreen()
	{
		if ((bool)m_ResultModal)
		{
			m_ResultModal.Hide();
		}
		PlayerData.AddFighterReport(m_PlayerFighter.Fighter.ID, new FROutcome(m_Opponent.NameFull, m_Agreement.LeagueID, m_FightSim.DidPlayerFighterWin()));
		Singleton<ScreenFlowManager>.Instance.ShowPostFightScreen(m_Agreement, m_FightSim.DidPlayerFighterWin(), m_FightSim.GetFightResult(), m_PerformanceBonus, m_FighterPopularityChange);
		m_Lines.Clear();
	}

	/// <summary>
	/// Sets the speed from the selected tab. Unlike AdvancePlaySpeed, it leaves the speed index and
	/// the bars' time multipliers as they are.
	/// </summary>
	public void UpdatePlaySpeed()
	{
		if (m_PlaySpeedTabs != null && m_PlaySpeeds != null && m_PlaySpeeds.Length >= 3)
		{
			m_CurrentPlaySpeed = m_PlaySpeeds[m_PlaySpeedTabs.m_CurrentSelected];
		}
	}

	public void ShowActionSoFar()
	{
	}

	public void SetRecapVisible(bool vis)
	{
		m_RecapVisible = vis;
		HelpButtonControl.RefreshVisibility();
	}

	/// <summary>
	/// During the fight, the recap opens on the latest round (count − 1); after the fight, it
	/// starts at round 0.
	/// </summary>
	public void ShowRoundRecap()
	{
		if ((bool)m_RecapModal)
		{
			int startingRound = ((m_State != ERoundState.FightOver) ? (m_RecapStrings.Count - 1) : 0);
			m_RecapModal.Show(this, startingRound, m_RecapStrings.Count);
			FooterButtonsControl.Hide();
			SetRecapVisible(true);
		}
	}

	/// <summary>
	/// Rounds outside the recorded range give an empty string.
	/// </summary>
	public string GetRoundRecap(int round)
	{
		if (m_RecapStrings.Count > round && round >= 0)
		{
			return m_RecapStrings[round];
		}
		return string.Empty;
	}

	public int GetFightSponsorID()
	{
		return m_SponsorID;
	}

	/// <summary>
	/// Empty for the local league, the same case in which Show sets no sponsor.
	/// </summary>
	public string GetFightLeagueName()
	{
		if (m_Agreement != null && m_Agreement.LeagueID != BalanceDatabase.GetLocalLeagueID())
		{
			return BalanceDatabase.GetLeagueNameTranslated(m_Agreement.LeagueID);
		}
		return string.Empty;
	}

	public override void PauseForModalScreen()
	{
		m_Paused = true;
	}

	public override void UnPauseForModalScreen()
	{
		m_Paused = false;
	}

	/// <summary>
	/// Acts only when every part is present and there is at least one option. Playback pauses, even
	/// without a modal, until SelectEventOption runs.
	/// </summary>
	private void PlayFightEvent(ref string title, ref string line, ref List<string> options)
	{
		if (title != null && line != null && options != null && options.Count > 0)
		{
			if ((bool)m_EventModal)
			{
				m_EventModal.Show(this, ref title, ref line, ref options);
			}
			m_Paused = true;
			HelpButtonControl.RefreshVisibility();
			Singleton<MusicManager>.Instance.PlayTrack(MusicManager.TrackName.HEARTBEAT, false);
		}
	}

	private void EventOption0()
	{
		if (m_FightSim != null)
		{
			m_FightSim.PlayEventOption(0);
		}
	}

	private void EventOption1()
	{
		if (m_FightSim != null)
		{
			m_FightSim.PlayEventOption(1);
		}
	}

	private void EventOption2()
	{
		if (m_FightSim != null)
		{
			m_FightSim.PlayEventOption(2);
		}
	}

	/// <summary>
	/// Indexes 0 to 2 reach the simulation; any other index is ignored, but the crowd track and
	/// playback still resume.
	/// </summary>
	public void SelectEventOption(int index)
	{
		Singleton<MusicManager>.Instance.PlayTrack(m_CrowdNoise, true);
		if (m_FightSim != null && index >= 0 && index < 3)
		{
			m_FightSim.PlayEventOption(index);
		}
		m_Paused = false;
		HelpButtonControl.RefreshVisibility();
	}

	/// <summary>
	/// Builds the share text from league, gym, fighter, opponent and weight class. Mid-fight, it
	/// uses one tweet group. After the fight, it chooses between a loss group and win groups split
	/// by title fight, and passes the fighter's gender for those.
	/// </summary>
	public override string GetShareScreenshotText()
	{
		List<Pair<string, string>> list = new List<Pair<string, string>>();
		list.Add(new Pair<string, string>("leagueName", BalanceDatabase.GetLeagueNameShort(m_PlayerFighter.CurrentLeague)));
		list.Add(new Pair<string, string>("gymName", PlayerData.GymName));
		if (m_PlayerFighter != null)
		{
			list.Add(new Pair<string, string>("fighterName", m_PlayerFighter.Fighter.Surname));
		}
		if (m_Opponent != null)
		{
			list.Add(new Pair<string, string>("opponent", m_Opponent.Surname));
		}
		list.Add(new Pair<string, string>("weightClass", WeightClassNames.GetName(m_PlayerFighter.Fighter.WeightClass) + "Abbr"));
		if (m_State != ERoundState.FightOver)
		{
			string randomTextTagForTweet = BalanceDatabase.Tweets.GetRandomTextTagForTweet(-88582030);
			return LocUtils.GetTermTranslationWithParameters("TweetsScreenshots/" + randomTextTagForTweet, list, false);
		}
		string text = BalanceDatabase.Tweets.GetRandomTextTagForTweet(1009278723);
		if (m_FightSim.DidPlayerFighterWin())
		{
			text = ((!m_Agreement.IsTitleFight) ? BalanceDatabase.Tweets.GetRandomTextTagForTweet(-2045642226) : BalanceDatabase.Tweets.GetRandomTextTagForTweet(1431823516));
		}
		return LocUtils.GetTermTranslationWithParameters("TweetsScreenshots/" + text, list, m_PlayerFighter != null && m_PlayerFighter.IsFemaleFighter());
	}

	/// <summary>
	/// These round queries forward to the simulation, so they are valid only between Show and Hide.
	/// </summary>
	public int GetNumRounds()
	{
		return m_FightSim.GetNumberOfRounds();
	}

	public ERoundResult GetRoundResult(int roundNum)
	{
		return m_FightSim.GetWhoWonRound(roundNum);
	}

	public int GetCurrentRound()
	{
		return m_FightSim.GetCurrentRound();
	}

	public ERoundResult GetWhoWonLastRound()
	{
		return m_FightSim.GetWhoWonLastRound();
	}

	public bool IsFemaleFight()
	{
		return m_FightSim.IsFemaleFight();
	}
}
