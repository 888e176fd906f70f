/*
 * Holds the single live game state for the gym and exposes it through static members that read or
 * write the PlayerDataRaw stored in m_ConfigData on the Singleton instance. Most members forward
 * one call to PlayerDataRaw or its GymSettings, so this class mainly routes calls and handles
 * persistence. Saving writes a version header and then the raw data into whichever of two save
 * files is older, alternating between them. Loading reads the newer file, retries with older
 * format versions on failure, moves an unreadable file aside to a quarantine path, and runs
 * PostLoadFixup before showing the main screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using I2.Loc;
using System.Diagnostics;

public class PlayerData : Singleton<PlayerData> 
{
	/// <summary>
	/// Written as the first Int32 of every save, used as the upper bound when retrying a failed
	/// load, and stored as the last update notes version the player has seen.
	/// </summary>
	const int CURRENT_SAVE_VERSION = 35;
	/// <summary>
	/// Lowest format version AttemptLoadFallback will try; a retry chain stops once it would go
	/// below this.
	/// </summary>
	const int MIN_SAVE_VERSION 	 = 26;
	const string SAVE_VERSION 			 = "SaveVersion";
	/// <summary>
	/// DateTime format appended to the quarantine path, so each moved-aside save gets a name built
	/// from the moment it was quarantined, down to the second.
	/// </summary>
	const string QuarantineDateFormat 	 = "_d_MM_yyyy_HH_mm_ss";

	/// <summary>
	/// Opponent held only for the current session. It sits outside m_ConfigData, so SaveInternal
	/// never writes it and a load does not restore it.
	/// </summary>
	Fighter m_LocalOpponent;

	protected PlayerData () {}
	/// <summary>
	/// The whole persistent game state. Static accessors read it through Instance and SaveInternal
	/// serialises it. Loading and ClearExistingGame replace it with a new object rather than
	/// clearing it in place.
	/// </summary>
	private PlayerDataRaw m_ConfigData = new PlayerDataRaw();

	public bool m_NewGameEveryRun;
	/// <summary>
	/// Passed by SetPlayerStartData as the fallback value for the MiscInt.StartingBankBalance
	/// lookup.
	/// </summary>
	[Tooltip("Only used if there's no suitable value in MiscIntValues using the key StartingBankBalance!")]
	public int m_StartingBankBalance;
	public BalanceCurvesScriptableObject m_BalanceCurves;

	/// <summary>
	/// Seconds that DelaySave waits before writing.
	/// </summary>
	public float m_SaveDelay = 0.25f;

	/// <summary>
	/// Version of the save being read. Every load path sets it before PlayerDataRaw.Load runs, and
	/// it can be read through LoadingSaveVersion. AttemptLoadFallback overwrites it with the
	/// version it is trying instead of the one stored in the file.
	/// </summary>
	static int g_LoadingSaveVersion = 0;
	
	/// <summary>
	/// Sets a process-wide environment variable for the Mono runtime in Awake, the earliest Unity
	/// callback on this component.
	/// </summary>
	void Awake() 
	{
		System.Environment.SetEnvironmentVariable( "MONO_REFLECTION_SERIALIZER", "yes");
	}

	/// <summary>
	/// Exposes the format number that SaveInternal writes as the header of each save.
	/// </summary>
	public static int GetSaveVersion()
	{
		return CURRENT_SAVE_VERSION;
	}
	
	/// <summary>
	/// True when either of the two alternating save slots exists; a game counts as existing even if
	/// only the secondary copy is present.
	/// </summary>
	public static bool HasExistingGame()
	{
		return File.Exists(SaveLoad.MainPlayerSaveLocation) ||
			   File.Exists(SaveLoad.SecondaryPlayerSaveLocation);
	}

	/// <summary>
	/// Deletes both save slots and swaps in an empty PlayerDataRaw, while keeping some player
	/// preferences that live outside the save files.
	/// </summary>
	public static void ClearExistingGame()
	{
		if (File.Exists (SaveLoad.MainPlayerSaveLocation)) 
		{
			File.Delete (SaveLoad.MainPlayerSaveLocation);
		}
		
		if (File.Exists (SaveLoad.SecondaryPlayerSaveLocation)) 
		{
			File.Delete (SaveLoad.SecondaryPlayerSaveLocation);
		}

        // The rating prompt month is read before the preference writes and written back after
        // them. PlayerPrefs.Save then flushes everything to disk, so these values outlast the
        // deleted game.
        int next_month = RatingModal.GetNextMonth();

        // Carry the volume / muting prefs over the new game
        Singleton<MusicManager>.Instance.WriteCurrentVolumePreference();
        Singleton<SFXManager>.Instance.WriteCurrentVolumePreference();
        Singleton<SFXManager>.Instance.WriteButtonSoundsToPrefs();

        RatingModal.SetNextMonth(next_month);

        PlayerPrefs.Save();

        // Captured from the old data before m_ConfigData is replaced, because the flag must
        // describe the game being cleared, not the blank one.
        bool needs_to_show_update_notes = NeedsToShowUpdateNotes;

        // After clearing everything out, if the player goes into a new game and ...
        // ... NOT tutorial, then there's nothing more to do
        // ... IS tutorial, then we mustn't show this message again!
        Singleton<PlayerData>.Instance.m_ConfigData = new PlayerDataRaw();

        // When the old game had already seen the current notes, the fresh data is stamped with
        // CURRENT_SAVE_VERSION so the notes are not shown again. Otherwise the value is left as
        // the new PlayerDataRaw sets it.
        if (!needs_to_show_update_notes)
        {
            SetLastUpdateNotesSeenToCurrent();
        }
    }

	/// <summary>
	/// Fills a brand new game's data and writes it straight to disk. Nothing happens when there is
	/// no instance.
	/// </summary>
	public static void SetPlayerStartData(string name, WeightClassSet weightClassSet, string location )
	{
        PlayerData pd = Singleton<PlayerData>.Instance;
		if (pd != null)
		{
			pd.m_ConfigData.GymName 			= name;
			pd.m_ConfigData.WeightClasses 		= weightClassSet;
			// Uses the balance table value when one exists, and m_StartingBankBalance otherwise.
			pd.m_ConfigData.BankBalance 		= BalanceDatabase.GetMiscBalanceInt( MiscInt.StartingBankBalance
																					,pd.m_StartingBankBalance
																					);
			// Passing true builds the initial prospect pool from nothing. This runs before the
			// other leagues are filled and before the location is set.
			pd.GenerateProspects(	true );
			pd.m_ConfigData.GenerateFightersForOtherLeagues();
			pd.m_ConfigData.GymLocation 		= location;

			// The dilemma timer and objectives are set up after all fighters exist and before the
			// first save.
			pd.m_ConfigData.EventManager.SetMinTimeUntilDilemma();
			pd.m_ConfigData.Objectives.SetupObjectives();

			// Calls SaveInternal directly instead of Save, so the new game reaches disk before
			// this returns, provided TutorialManager.CanSave allows it.
			pd.SaveInternal();
		}
	}

	/// <summary>
	/// These accessors dereference Instance and m_ConfigData with no null check, so they must only
	/// be used once the singleton exists.
	/// </summary>
	public static string 			GymName					{ get { return Singleton<PlayerData>.Instance.m_ConfigData.GymName; } }
	public static string 			GymLocation				{ get { return Singleton<PlayerData>.Instance.m_ConfigData.GymLocation; } }	
	public static int 			 	GymRegion				{ get { return Singleton<PlayerData>.Instance.m_ConfigData.GymRegion;  } }
	
	public static int				GymLevel
	{
		get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.GymLevel; }
		set { Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.GymLevel = value; }
	}

	public static int DormLevel
	{
		get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.DormLevel; }
		set { Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.DormLevel = value; }
	}

	public static WeightClassSet	WeightClasses			{ get { return Singleton<PlayerData>.Instance.m_ConfigData.WeightClasses; } }
	/// <summary>
	/// The setter replaces the balance outright, without going through Spend or Earn.
	/// </summary>
	public static int				BankBalance				
	{ 
		get { return Singleton<PlayerData>.Instance.m_ConfigData.BankBalance; }
        set { Singleton<PlayerData>.Instance.m_ConfigData.BankBalance = value; }
	}




	public static int MonthlyCosts { get { return Singleton<PlayerData>.Instance.m_ConfigData.MonthlyCosts; } }

	public static int MonthlyGymCost { get { return Singleton<PlayerData>.Instance.m_ConfigData.MonthlyGymCost; } }

	public static int MonthlyCrossTraining { get { return Singleton<PlayerData>.Instance.m_ConfigData.MonthlyCrossTraining; } }

	public static int MonthlyCoachingCost { get { return Singleton<PlayerData>.Instance.m_ConfigData.MonthlyCoachingCost; } }

	public static int MonthlyDormCost { get { return Singleton<PlayerData>.Instance.m_ConfigData.MonthlyDormCost; } }

	/// <summary>
	/// Sponsorship and training income are computed by GymSettings on each read rather than stored
	/// here.
	/// </summary>
	public static int MonthlyCorporateSponsorship { get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.GetCorporateSponsorMonthlyIncome(); } }

	public static int CorporateSponsorshipAmountAtMonthEnd { get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.GetCorporateSponsorshipAmountAtMonthEnd(); } }

	public static int MonthlyGymTrainingIncome { get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.GetMonthlyTrainingIncome(); } }



	public static List<OutgoingsInfo> MonthlyOutgoings	{ get { return Singleton<PlayerData>.Instance.m_ConfigData.MonthlyOutgoings; } }
	public static List<IncomeInfo> MonthlyIncome			{ get { return Singleton<PlayerData>.Instance.m_ConfigData.MonthlyIncome; } }

    public static BalanceCurvesScriptableObject BalanceCurves { get { return Singleton<PlayerData>.Instance.m_BalanceCurves;  } }

	/// <summary>
	/// The live roster list held by GymSettings; the averages, GetFighter and RecruitFighter's
	/// duplicate check all read it through this property.
	/// </summary>
	public static List<PlayerFighterInfo> Fighters 			{ get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.Fighters; } }
	public static List<PlayerFighterInfo> Prospects 		{ get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.Prospects; } }

	public static List<Coach> Coaches					 	{ get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.Coaches; } }

	public static List<CrossTrainingSelection> CurrentCrossTrainingOptions
		{ get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.CurrentCrossTraining; } }

	public static int 				Month					{ get { return Singleton<PlayerData>.Instance.m_ConfigData.Month; } }
	public static int 				Year					{ get { return Singleton<PlayerData>.Instance.m_ConfigData.Year; } }

	public static List<int>		 	GymEquipment			{ get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.GymEquipment; } }
	/// <summary>
	/// Returns true as soon as any installed or spare equipment id resolves to an item in the
	/// balance database. Ids with no matching item are ignored, so a gym holding only unknown ids
	/// reports no equipment.
	/// </summary>
	public static bool HasGymEquipment()
	{
		for (int i = 0; i < Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.GymEquipment.Count; ++i)
		{
			GymEquipmentItem item = BalanceDatabase.GymEquipment.GetGymEquipment( Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.GymEquipment[i] );
			if (item != null)
			{
				return true;
			}
		}
		// Spare items are checked only when none of the installed ids resolved.
		for (int i = 0; i < Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.SpareGymEquipment.Count; ++i)
		{
			GymEquipmentItem item = BalanceDatabase.GymEquipment.GetGymEquipment( Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.SpareGymEquipment[i] );
			if (item != null)
			{
				return true;
			}
		}
		return false;
	}
	public static List<int>		 	SpareGymEquipment		{ get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.SpareGymEquipment; } }
	public static FighterStats 		GymEquipmentStats { get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.GymEquipmentStats; } }

	public static CorporateSponsor CurrentCorporateSponsor { get { return BalanceDatabase.CorporateSponsors.GetCorporateSponsor(Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.CorporateSponsor); } }
	public static int CorporateSponsorID { get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.CorporateSponsor; } }

	public static float 	AverageFighterHappiness
	{
		get
		{
			// An empty roster returns 0 instead of dividing zero by zero, which for floats would
			// give NaN.
			if (Fighters.Count == 0)
			{
				return 0.0f;
			}
			float total = 0.0f;
			for (int i = 0; i < Fighters.Count; ++i)
			{
				if (Fighters[i] != null)
				{
					total += Fighters[i].Happiness;
				}
			}
			// Sum divided by roster size; for example, happiness values of 30, 60 and 90 over
			// three fighters give 60.
			return total / Fighters.Count;
		}
	}

	/// <summary>
	/// Computed the same way as AverageFighterHappiness, using Popularity instead of Happiness.
	/// </summary>
	public static float AverageFighterPopularity
	{
		get
		{
			if (Fighters.Count == 0)
			{
				return 0.0f;
			}

			float total = 0.0f;
			for (int i = 0; i < Fighters.Count; ++i)
			{
				if (Fighters[i] != null)
				{
					total += Fighters[i].Popularity;
				}
			}
			return total / Fighters.Count;
		}
	}

	public static List<FighterReport> FighterReports { get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.FighterReports.Reports; } }

	public static LogoData		Logo			{ get { return Singleton<PlayerData>.Instance.m_ConfigData.Logo;     } }
	public static EventManager 	EventManager	{ get { return Singleton<PlayerData>.Instance.m_ConfigData.EventManager; } }
	public static Objectives 	Objectives { get { return Singleton<PlayerData>.Instance.m_ConfigData.Objectives; } }

	public static League[] Leagues { get { return Singleton<PlayerData>.Instance.m_ConfigData.Leagues; } }

	public static int 			SponsorshipMonthsLeft { get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.SponsorMonthsRemaining; } }
	public static Loan			Loan			{ get { return Singleton<PlayerData>.Instance.m_ConfigData.Loan; } }

	/// <summary>
	/// Stored in m_ConfigData, so the flag survives a save and load; this class only reads and sets
	/// it.
	/// </summary>
	public static bool			ScoutedThisMonth	{ get { return Singleton<PlayerData>.Instance.m_ConfigData.ScoutedThisMonth; } set { Singleton<PlayerData>.Instance.m_ConfigData.ScoutedThisMonth = value; } }
	
	public static bool			GameOver 		{ get { return Singleton<PlayerData>.Instance.m_ConfigData.GameOver; } set { Singleton<PlayerData>.Instance.m_ConfigData.GameOver = value; } }

	public static bool			EasyMode {	get { return Singleton<PlayerData>.Instance.m_ConfigData.EasyMode; } 	set { Singleton<PlayerData>.Instance.m_ConfigData.EasyMode = value; } }
	public static bool			MetricMeasurement {	get { return Singleton<PlayerData>.Instance.m_ConfigData.MetricMeasurement; } 	
														set { Singleton<PlayerData>.Instance.m_ConfigData.MetricMeasurement = value; } }
	public static bool			CanNudge { get { return Singleton<PlayerData>.Instance.m_ConfigData.CanNudge; } }
	/// <summary>
	/// Blocks nudging for the number of months in MiscInt.MonthsBetweenNudge, or for 1 month when
	/// the balance table has no value.
	/// </summary>
	public static void SetCantNudge() 
	{
		Singleton<PlayerData>.Instance.m_ConfigData.SetMonthsCantNudgeFor( BalanceDatabase.GetMiscBalanceInt(MiscInt.MonthsBetweenNudge, 1) );
	}

	public static bool			ShouldWarnAboutImpendingGameOver {	get { return Singleton<PlayerData>.Instance.m_ConfigData.ShouldWarnAboutImpendingGameOver(); } }
	public static int EstimatedBoutProfitsUntilYearEnd { get { return Singleton<PlayerData>.Instance.m_ConfigData.CalculateMinimumBoutProfitsUntilYearEnd(); } }
	
	public static bool NeedsToShowUpdateNotes { get { return Singleton<PlayerData>.Instance.m_ConfigData.NeedsToShowUpdateNotes; } }

	public static bool SeenWeightClassesChangeQuery { get { return Singleton<PlayerData>.Instance.m_ConfigData.SeenWeightClassesChangeQuery; }
													  set { Singleton<PlayerData>.Instance.m_ConfigData.SeenWeightClassesChangeQuery = value; } }

	/// <summary>
	/// Stamps the save data with CURRENT_SAVE_VERSION as the last update notes seen;
	/// ClearExistingGame relies on this to suppress the notes for a new game.
	/// </summary>
	public static void SetLastUpdateNotesSeenToCurrent() { Singleton<PlayerData>.Instance.m_ConfigData.LastUpdateNotesSaw = CURRENT_SAVE_VERSION; }
	
	public static bool CanRecruitNewFighter() { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.CanRecruitNewFighter(); }
	/// <summary>
	/// In debug builds, a fighter whose full name matches an existing one triggers a warning
	/// dialog. The recruit still goes ahead in every build.
	/// </summary>
	public static void RecruitFighter( PlayerFighterInfo fighter, int contractPercent )
	{
		if (UnityEngine.Debug.isDebugBuild)
		{
			PlayerFighterInfo existing_fighter = Fighters.Find( item => item.Fighter.NameFull == fighter.Fighter.NameFull );
			if (existing_fighter != null)
			{
				ModalWindow.ShowMessage("Already have a fighter with this name recruited", "Confirm", null, false);
			}
		}
		Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.RecruitFighter( fighter, contractPercent );
	}
	/// <summary>
	/// Removes a fighter from the gym, and optionally from its league, then saves unless save is
	/// false. A null fighter skips straight to the save step.
	/// </summary>
	public static void ReleaseFighter( PlayerFighterInfo fighter, bool remove_from_league=true, bool save=true )
	{
		if (fighter != null)
		{
			// The dilemma and booked fight are cleared by the fighter's ID before GymSettings
			// releases the fighter, while the fighter is still on the roster.
			Singleton<PlayerData>.Instance.m_ConfigData.EventManager.ClearDilemmaForThisPerson( fighter.Fighter.ID );
			Singleton<PlayerData>.Instance.m_ConfigData.RemoveBookedFightFor( fighter.Fighter.ID );
			Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.ReleaseFighter(fighter, remove_from_league);

			ValidateBouts();
		}

		// Callers releasing several fighters can pass save as false and call Save once at the end.
		if (save)
		{
			Save();
		}
	}
	public static void RemoveExtraDormProspects()
	{
		Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.RemoveExtraDormProspects();
	}
	public static void BanNonPlayerFighter(uint fighterId, int leagueID, WeightClassEnums weightClass) { Singleton<PlayerData>.Instance.m_ConfigData.BanNonPlayerFighter(fighterId, leagueID, weightClass); }

	public static void ValidateBouts()
	{
	}

	public static void CancelNextFightForFighter(uint fighterID)
	{
		Singleton<PlayerData>.Instance.m_ConfigData.RemoveBookedFightFor(fighterID);
	}

	/// <summary>
	/// Linear search of the roster by ID that skips null entries and entries without a Fighter.
	/// Returns null when nothing matches or the list is null.
	/// </summary>
	public static PlayerFighterInfo GetFighter(uint fighterID)
	{
		List<PlayerFighterInfo> fighters = Fighters;
		if (fighters != null)
		{
			for (int i = 0; i < fighters.Count; ++i)
			{
				if (fighters[i] != null && fighters[i].Fighter != null 
					&& fighters[i].Fighter.ID == fighterID)
				{
					return fighters[i];
				}
			}
		}
		return null;
	}

	public static Fighter GetNonPlayerFighter(uint fighter_id, int league, WeightClassEnums weight_class)
	{
        PlayerData pd = Singleton<PlayerData>.Instance;
        if (pd != null)
        {
            return pd.m_ConfigData.GetNonPlayerFighter(fighter_id, league, weight_class);
        }

		return null;
	}


	public static RetiredNonPlayerFighter GetRetiredNonPlayerFighter(uint fighter_id)
	{
        PlayerData pd = Singleton<PlayerData>.Instance;
        if (pd != null)
        {
            return pd.m_ConfigData.GetRetiredNonPlayerFighter(fighter_id);
        }

		return null;
	}

	public static bool IsPlayerFighter(uint player_id) { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.IsPlayerFighter(player_id); }

	public static void MovePlayerFighterToLeague(PlayerFighterInfo fighter, int new_league, int old_league)
	{
		Singleton<PlayerData>.Instance.m_ConfigData.MovePlayerFighterToLeague(fighter, new_league, old_league);
	}

	public static List<FightOffer> GetFightOffers(PlayerFighterInfo fighter, int num_fights)
	{
		return Singleton<PlayerData>.Instance.m_ConfigData.GetFightOffers(fighter, num_fights);
	}

	public static bool DoesFighterHaveFightBooked(uint fighter_id)
	{
		return Singleton<PlayerData>.Instance.m_ConfigData.DoesFighterHaveFightBooked(fighter_id);
	}
	public static void UpgradeAnyBookedFightForFighterToTitleFight(uint fighter_id)
	{
		Singleton<PlayerData>.Instance.m_ConfigData.UpgradeAnyBookedFightForFighterToTitleFight(fighter_id);
	}

	public static void AddBoutAgreement(BoutAgreement bout_agreement)
	{
		Singleton<PlayerData>.Instance.m_ConfigData.AddBoutAgreement(bout_agreement);
	}

	public static bool CanRecruitNewCoach() { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.CanRecruitNewCoach(); }
	/// <summary>
	/// Adds the coach and saves at once, unlike RecruitFighter, which leaves saving to the caller.
	/// </summary>
	public static void RecruitCoach( Coach coach, int contractLength, int monthlyPay )
	{
		Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.RecruitCoach(coach, contractLength, monthlyPay);
		PlayerData.Save();
	}
	/// <summary>
	/// Clears any dilemma tied to the coach before the coach leaves, then saves. The coach must not
	/// be null, because its ID is read first.
	/// </summary>
	public static void ReleaseCoach( Coach coach )
	{
		PlayerData.EventManager.ClearDilemmaForThisPerson( coach.ID );
		Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.ReleaseCoach(coach);
		PlayerData.Save();
	}
	public static int GetMaxGeneratedCoachTier() { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.GetMaxGeneratedCoachTier(); }

	public static uint GetIDForGeneratedFighter() { return Singleton<PlayerData>.Instance.m_ConfigData.GetIDForGeneratedFighter(); }

	/// <summary>
	/// Instance method used by SetPlayerStartData; passing true starts the prospect pool from
	/// nothing.
	/// </summary>
	public void GenerateProspects( bool from_scratch ) { m_ConfigData.GymSettings.GenerateProspects(from_scratch); }

	public static void Spend(EOutgoingsReason spendingReason, int amount)
	{
		Singleton<PlayerData>.Instance.m_ConfigData.Spend(spendingReason, amount);
	}

	public static void Earn(EIncomeReason incomeReason, int amount)
	{
		Singleton<PlayerData>.Instance.m_ConfigData.Earn(incomeReason, amount);	
	}

	/// <summary>
	/// Saves through SaveDelayed, which writes synchronously via SaveInternal. The file is
	/// therefore written before this returns whenever saving is allowed.
	/// </summary>
	public static void Save()
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			pd.SaveDelayed();
		}
	}

	/// <summary>
	/// Formats the game's current month and year, or a fixed default month and year when there is
	/// no instance.
	/// </summary>
	public static string CurrentDateString()
	{
        PlayerData pd = Singleton<PlayerData>.Instance;
        if( pd != null )
		{	
            return DateString(pd.m_ConfigData.Month, pd.m_ConfigData.Year);
		}

        return DateString(1, 2015);
    }
        
    /// <summary>
    /// Builds the localised date from the Date/Format term, with the month name and year as its two
    /// parameters; shortMonth selects the short month form. Returns Undefined when there is no
    /// instance.
    /// </summary>
    public static string DateString( int month, int year, bool shortMonth=false )
	{
		PlayerData pd = Singleton<PlayerData>.Instance;		
        if( pd != null )
		{
			string month_name = LocUtils.GetMonthString( month, shortMonth );
			return LocUtils.GetTermTranslationWithParameters( "Date/Format", new List<string>() { month_name, year.ToString() } );
		}

		return "Undefined";
    }

	public static void SaveScreenTutorialViewed(int termKey)
	{
		Singleton<PlayerData>.Instance.m_ConfigData.SaveScreenTutorialViewed(termKey);
	}

	public static bool HasSeenScreenTutorial(int termKey)
	{
		return Singleton<PlayerData>.Instance.m_ConfigData.HasSeenScreenTutorial(termKey);
	}

	void SaveDelayed()
    {
		SaveInternal ();
	}
	
	/// <summary>
	/// Coroutine that waits m_SaveDelay seconds and then saves; it only runs if started with
	/// StartCoroutine.
	/// </summary>
	IEnumerator DelaySave()
    {
        yield return new WaitForSeconds(m_SaveDelay);
        SaveInternal();
    }

	public static int LoadingSaveVersion { get { return g_LoadingSaveVersion; } }

	/// <summary>
	/// Writes the whole game to disk. Saving alternates between two slots: the newer one is kept
	/// and the other is overwritten, so if a write fails partway the previous save remains in the
	/// untouched file.
	/// </summary>
	void SaveInternal ()
    {
        // When the tutorial forbids saving, nothing is written at all.
        if (!TutorialManager.CanSave())
        {
            return;
        }

		int save_version				= CURRENT_SAVE_VERSION;

		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start ();

		string mainPlayerSaveLocation 	= SaveLoad.MainPlayerSaveLocation;
		string secondaryPlayerSaveLocation = SaveLoad.SecondaryPlayerSaveLocation;

		// Example: if main is newer than secondary, secondary is written; on the next save
		// secondary is newer, so main is written. With no files at all, GetMostRecentSave returns
		// main, which does not exist, so main is written.
		string modifiedFile = GetMostRecentSave (mainPlayerSaveLocation, secondaryPlayerSaveLocation);
		string fileToWrite = File.Exists(modifiedFile) && modifiedFile == mainPlayerSaveLocation ? 
							 secondaryPlayerSaveLocation : mainPlayerSaveLocation;

		Utils.CreateFolderIfRequired (SaveLoad.SavePath);
		// FileMode.Truncate below throws if the file is missing, so the folder and the file are
		// created first.
		Utils.CreateFileIfRequired (fileToWrite);		
		
		BinaryWriter outStream = null;
		try 
		{
            if (m_ConfigData != null)
            {
                // Truncate empties the existing file, so a shorter save leaves no trailing bytes
                // from the older one.
                outStream = new BinaryWriter(File.Open(fileToWrite
                                     , FileMode.Truncate));

                //Write the save version first so it is easier to manage
                outStream.Write(save_version);
                m_ConfigData.Save(ref outStream);


                // Flush and Close finish a successful write; the exception path below only closes
                // the stream.
                outStream.Flush();
                outStream.Close();
            }
		}
		catch( Exception e )
		{
			// Any exception is logged here and not rethrown.
			if( outStream != null )
			{
				outStream.Close();
			}
			
			if( e != null )
			{
				Utils.Log( e.ToString() );
			}
		}

		stopwatch.Stop();
	} //	void SaveInternal ()

	/// <summary>
	/// Loads through the instance and does nothing when there is none; the result of LoadInternal
	/// is discarded.
	/// </summary>
	public static void Load()
	{
		PlayerData pd = Singleton<PlayerData>.Instance;		
        if( pd != null )
		{	
			pd.LoadInternal();
		}
	}

    /// <summary>
    /// Picks the file to load or to keep. When both exist, the one with the later last write time
    /// wins, and a tie goes to primary. When only secondary exists it is returned; otherwise
    /// primary is returned even if it does not exist.
    /// </summary>
    string GetMostRecentSave(string primary, string secondary)
    {
        bool fileExists = File.Exists( primary );
        bool secondaryExists = File.Exists( secondary );

        if (fileExists && secondaryExists)
        {
            DateTime date = File.GetLastWriteTime( primary );
            DateTime secondaryDate = File.GetLastWriteTime( secondary );
            return date.CompareTo( secondaryDate ) >= 0 ? primary : secondary;		
        }
        else if (secondaryExists)
        {
            return secondary;
        }
        return primary;
    }

    bool LoadInternal ()
	{
		// Replacing the data first means a failed load leaves a blank PlayerDataRaw rather than
		// part of the previous game.
		m_ConfigData = new PlayerDataRaw();

        string savePath = SaveLoad.MainPlayerSaveLocation;
        string saveSecondaryPath = SaveLoad.SecondaryPlayerSaveLocation;

        // Always loads the newer of the two slots, which is the slot SaveInternal keeps.
        string fileName = GetMostRecentSave(savePath, saveSecondaryPath);
        
        bool success = false;
        if( File.Exists(fileName) )
		{
			BinaryReader inStream = null;
			try
			{
				inStream = new BinaryReader(File.OpenRead(fileName));

				// This is the Int32 header written by SaveInternal; it is then available through
				// LoadingSaveVersion while PlayerDataRaw.Load runs.
				g_LoadingSaveVersion = inStream.ReadInt32();
				if (g_LoadingSaveVersion == 0)
				{
					//We didn't have this save for version before 29, so default them to that version!
					g_LoadingSaveVersion = 29;
				}

				m_ConfigData.Load(ref inStream);

				inStream.Close();

				success = true;
			}
			catch( Exception e )
			{
				// If ReadInt32 itself threw, g_LoadingSaveVersion still holds its value from any
				// earlier load, and that value seeds the retry.
				Utils.DumpException( e );
				if( inStream != null )
				{
					inStream.Close();
				}
				
				// Retries the same file from its stated version downward. For example, a file
				// stating 30 whose load fails is retried as 30, 29, 28, 27 and 26 before giving
				// up.
				success = AttemptLoadFallback(ref fileName, g_LoadingSaveVersion);

                if( !success )
                {
                    // Make a quarantine save copy!
                    string quarantineFile = QuarantineSaveFile(fileName);

                    // Give the player a bit of help, if we can
                    string otherSavePath = (fileName == savePath) ? saveSecondaryPath : savePath;
                    // When the move succeeds, the other slot is the one the next load would pick,
                    // so its path and whether it exists are passed to the message.
                    bool   haveOtherFile = File.Exists(otherSavePath);

                    SaveProblemMessageModal.Show("SaveDataCorruptSaveQuery", "SaveDataCorruptSaveQueryNoEmail", quarantineFile, otherSavePath, haveOtherFile);
                }
			}
		}

		// Only a successful load runs PostLoadFixup and opens the main screen; the main screen is
		// refreshed in either case.
		if( success )
        {
            PostLoadFixup();

            Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.MAIN );
		}
		
		Singleton<ScreenFlowManager>.Instance.RefreshMainScreen();

		return success;
	}

	/// <summary>
	/// Reloads filename as if its data were in format save_version, recursing one version lower on
	/// each failure. Versions above CURRENT_SAVE_VERSION are clamped to it. Anything below
	/// MIN_SAVE_VERSION returns false, so a version of 0 fails at once.
	/// </summary>
	bool AttemptLoadFallback( ref String filename, int save_version )
	{
		if ( save_version < MIN_SAVE_VERSION )
		{
			return false;
		}
		if ( save_version > CURRENT_SAVE_VERSION )
		{
			save_version = CURRENT_SAVE_VERSION;
		}
		
		// Each attempt starts from a fresh PlayerDataRaw, so no fields from a failed attempt carry
		// over.
		m_ConfigData = new PlayerDataRaw();
		
		bool success = false;
		if( File.Exists(filename) )
		{
			BinaryReader inStream = null;
			try
			{
				inStream = new BinaryReader(File.OpenRead(filename));
				
				// The stored header is read only to move the stream past it; the next line
				// replaces it with the version being tried.
				g_LoadingSaveVersion = inStream.ReadInt32();

				g_LoadingSaveVersion = save_version;

				m_ConfigData.Load(ref inStream);
				
				inStream.Close();
				
				success = true;
			}
			catch( Exception e )
			{
				Utils.DumpException( e );
				if( inStream != null )
				{
					inStream.Close();
				}
				// Each level of recursion opens the file anew. At most CURRENT_SAVE_VERSION minus
				// MIN_SAVE_VERSION plus one attempts are made, which is ten with the current
				// constants.
				success = AttemptLoadFallback( ref filename, save_version - 1 );
			}
		}
		
		return success;
	}

	/// <summary>
	/// Loads a save from a chosen path with the same header handling, fallback and quarantine as
	/// LoadInternal, then opens the main screen on success.
	/// </summary>
	public void LoadBackupFile(String fileName)
	{
		bool success = false;
		
		if( File.Exists(fileName) )
		{
			BinaryReader inStream = null;
			try
			{
				inStream = new BinaryReader(File.OpenRead(fileName));
				
				g_LoadingSaveVersion = inStream.ReadInt32();
				if (g_LoadingSaveVersion == 0)
				{
					//We didn't have this save for version before 29, so default them to that version!
					g_LoadingSaveVersion = 29;
				}
				
				// Loads into the PlayerDataRaw already held in m_ConfigData; only the fallback
				// path swaps in a new one.
				m_ConfigData.Load(ref inStream);
				
				inStream.Close();
				
				success = true;
			}
			catch( Exception e )
			{
				Utils.DumpException( e );
				if( inStream != null )
				{
					inStream.Close();
				}
				
				success = AttemptLoadFallback(ref fileName, g_LoadingSaveVersion);

                if( !success )
                {
                    // Make a quarantine save copy!
                    string quarantineFile = QuarantineSaveFile(fileName);

                    // A chosen file has no paired slot, so the other path is empty and the
                    // have-other-file flag is false.
                    SaveProblemMessageModal.Show("SaveDataCorruptBackupSaveMsg", "SaveDataCorruptBackupSaveMsgNoEmail", quarantineFile, string.Empty, false);
                }
			}
		}
		
		if( success )
        {
            PostLoadFixup();

            Singleton<ScreenFlowManager>.Instance.ShowScreen( EScreen.MAIN );
		}
		
		Singleton<ScreenFlowManager>.Instance.RefreshMainScreen();	
	}
	
	// returns the new file name if the file name copy was successful
	string QuarantineSaveFile( string fileName )
	{
		// Moves the file (rather than copying it) into the quarantine folder under a name ending
		// in the current time, and returns the new path. An empty or missing name, or a failed
		// move, returns the original name unchanged.
		if (fileName != string.Empty && File.Exists( fileName ))
		{
			System.DateTime current = System.DateTime.Now;
			// The time suffix is appended to QuarantineSaveLocation, not to the original file
			// name.
			string dateText 	    = current.ToString(QuarantineDateFormat);
			string quarantineFile   = SaveLoad.QuarantineSaveLocation + dateText;
						
			try
			{
				Utils.CreateFolderIfRequired( SaveLoad.QuarantineSavePath );
                File.Move(fileName, quarantineFile);

                return quarantineFile;
			}
			catch( Exception e )
			{ 
				Utils.DumpException( e );
			}
		}

        return fileName;
	}
	
	
	/// <summary>
	/// Only opens the player start screen; no file is deleted here, as ClearExistingGame does that.
	/// </summary>
	public void ClearSave()
	{
		Singleton<ScreenFlowManager>.Instance.ShowPlayerStartScreen( 0 );		
	}

	/// <summary>
	/// Skipped when no data object exists.
	/// </summary>
	public static void EndOfMonth()
	{
		if( Singleton<PlayerData>.Instance.m_ConfigData != null ) { Singleton<PlayerData>.Instance.m_ConfigData.EndOfMonth(); }
	}
	/// <summary>
	/// Clears the event fights in every league of the current data.
	/// </summary>
	public static void ClearSimulatedFights()
	{
		if( Singleton<PlayerData>.Instance.m_ConfigData.Leagues.Length > 0 )
		{
            PlayerDataRaw raw = Singleton<PlayerData>.Instance.m_ConfigData;

			for (int i = 0; i < raw.Leagues.Length; ++i)
			{
				raw.Leagues[i].ClearEventFights();
			}
		}
	}

	public static void GetEventDataForLeague(int league, ref List<EventDateAndLocation> event_data)
	{
        PlayerData pd = Singleton<PlayerData>.Instance;
        if( pd != null )
		{	
			pd.m_ConfigData.GetEventDataForLeague(league, ref event_data);
		}
	}

	public static PlayerFighterInfo GetFighterWithNoFightThatNeedsBooking()
	{
		if (Singleton<PlayerData>.Instance.m_ConfigData != null)
		{
			return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.GetFighterWithNoFightThatNeedsBooking();
		}
		return null;
	}

	public static bool HasFightThisMonth()
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			return pd.m_ConfigData.HasFightThisMonth();
		}
		return false;
	}

	// Returns the bout agreement for the fighter with the NEXT fight booked (even if they might not have one left)
	public static BoutAgreement GetNextFight()
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			return pd.m_ConfigData.GetNextFight();
		}
		return null;
	}

	// Returns a string showing WHEN the next booked fight is for the fighter supplied
	public static string GetDateOfNextFightForFighter(uint fighterID)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			// Scans BookedFights in list order and returns the date of the first agreement for
			// this fighter, with a short month name. If none matches, or there is no instance, the
			// literal string FighterNoFightBooked is returned.
			List<BoutAgreement> booked = pd.m_ConfigData.BookedFights;
			for (int i = 0; i < booked.Count; ++i)
			{
				if (booked[i].PlayersFighterID == fighterID)
				{
					return DateString( booked[i].DateMonth, booked[i].DateYear, true );
				}
			}
		}
		// No bout booked for this fighter
		return "FighterNoFightBooked";
	}

	// Note that GetNextFight will always get the top fight
	// If many fights scheduled for the same month, they are all getting cleared
	// IF MORE FUNCTIONALITY IS ADDED AND 
	// A SINGLE fight is popped
	// MORE CHANGES WILL BE NEEDED
	public static void PopBookedFight()
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			pd.m_ConfigData.PopBookedFight();
		}
	}
	public static List<BoutAgreement> GetAllBookedFights()
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			return pd.m_ConfigData.BookedFights;
		}
		return null;
	}

	public static bool HasBookedFights()
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			return pd.m_ConfigData.BookedFights.Count > 0;
		}
		return false;
	}

	public static List<BoutAgreement> GetBookedFightsForMonth()
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			return pd.m_ConfigData.GetBookedFightsForMonth();
		}
		return null;
	}
	public static BoutAgreement GetBookedFightForFighter(uint fighterID)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			return pd.m_ConfigData.GetBookedFightForFighter(fighterID);
		}
		return null;
	}

	public static void ClearActiveDilemma()
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			pd.m_ConfigData.EventManager.ClearDilemma();
		}
	}

	public static void AdjustRankingsPostFight(uint winner_id, uint loser_id, int league, WeightClassEnums weight_class)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			pd.m_ConfigData.AdjustRankingsPostFight(winner_id, loser_id, league, weight_class);
		}
	}
	
	public static int GetRank(uint fighter_id, int league, WeightClassEnums weight_class)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			return pd.m_ConfigData.GetRank(fighter_id, league, weight_class);
		}
		
		// -1 is returned when there is no instance.
		return -1;
	}
	
	public static bool DoesLeagueHaveInterimChampion(int league, WeightClassEnums weight_class)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			return pd.m_ConfigData.DoesLeagueHaveInterimChampion(league, weight_class);
		}
		
		return false;
	}
	
	public static void ClearLeagueHasInterimChampion(int league, WeightClassEnums weight_class)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			pd.m_ConfigData.ClearLeagueHasInterimChampion(league, weight_class);
		}
	}	

	public static bool StripTitleIfChamp(uint fighter_id, int league, WeightClassEnums weight_class)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			return pd.m_ConfigData.StripTitleIfChamp(fighter_id, league, weight_class);
		}
		
		return false;
	}

	public static void ReinstateChamp(uint fighter_id, int league, WeightClassEnums weight_class)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			pd.m_ConfigData.ReinstateChamp(fighter_id, league, weight_class);
		}
	}

	public static Fighter GetChampion(int league, WeightClassEnums weight_class)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
        if (pd != null)
        {
            return pd.m_ConfigData.GetChampion(league, weight_class);
        }

        return null;
	}	

	/// <summary>
	/// Holds an opponent for the session outside the save data; ClearTempLocalOpponent sets it back
	/// to null.
	/// </summary>
	public static void TempStoreLocalOpponent(Fighter fighter)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{	
			pd.m_LocalOpponent = fighter;
		}
	}
	public static void ClearTempLocalOpponent()
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_LocalOpponent = null;
		}
	}
	public static 	Fighter GetTempLocalOpponent()
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			return pd.m_LocalOpponent;
		}
		return null;
	}

	/// <summary>
	/// Looks up the row for the current gym level and requests that row's NumCorporateSponsors
	/// offers at that level. With no instance or no matching row, an empty list is returned.
	/// </summary>
	public static List<Pair<int, int>> GetAvailableCorporateSponsors()
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			GymLevel gl = BalanceDatabase.GymLevels.GetGymLevel(GymLevel);

			if (gl != null)
			{
				return BalanceDatabase.CorporateSponsors.GetAvailableSponsors(gl.NumCorporateSponsors, GymLevel);
			}
		}
		return new List<Pair<int, int>>();
	}

	public static void SetCorporateSponsor(int id, int length)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.SetSponsor(id, length);
		}
	}

	public static League GetLeague(int id)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			return pd.m_ConfigData.GetLeague(id);
		}
		
		return null;		
	}		
	
	public static void AddFighterReport(uint fighter_id, FROutcome fight_outcome)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.FighterReports.AddReport(fighter_id, fight_outcome);
		}
	}

	public static void AddFighterReport(uint fighter_id, FRStatChange stat_change)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.FighterReports.AddReport(fighter_id, stat_change);
		}
	}
	
	public static void AddFighterReport(uint fighter_id, FRBadgeEarned badge)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.FighterReports.AddReport(fighter_id, badge);
		}
	}

	public static void AddFighterReport(uint fighter_id, FRLeagueChange league_change)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.FighterReports.AddReport(fighter_id, league_change);
		}
	}
	
	public static void AddFighterReport(uint fighter_id, FRRankChange rank_change)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.FighterReports.AddReport(fighter_id, rank_change);
		}
	}

	public static void AddFighterReport(uint fighter_id, FRCantImproveWithCoach cant_improve)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.FighterReports.AddReport(fighter_id, cant_improve);
		}
	}
	
	public static void AddInjuryHealedReport(uint fighter_id)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.FighterReports.AddInjuryHealedReport(fighter_id);
		}		
	}
	
	// Looping over members is required to assign the correct name to the badge
	public static List<InProgressBadge> GetInProgressBadgesForFighter(uint id)
	{
		// Always returns a list, which is empty when there is no instance or no coach tracks this
		// fighter.
		List<InProgressBadge> progress_badges = new List<InProgressBadge>();
		
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			List<Coach> coaches = pd.m_ConfigData.GymSettings.Coaches;
			for (int i = 0; i < coaches.Count; ++i)
			{
				List<BadgeTracking> btrs = coaches[i].BadgeTracking;
				for (int j = 0; j < btrs.Count; ++j)
				{
					if (btrs[j] != null && btrs[j].FighterID == id)
					{
						// One entry is added per tracking record, so a fighter tracked by two
						// coaches gets two badges, each labelled with its coach's name.
						progress_badges.Add(new InProgressBadge(coaches[i].BadgeToPassOn, btrs[j].Progress, coaches[i].Name));
					}
				}
			}
		}
		
		return progress_badges;	
	}
	
	public static float GetGymReputation() 
	{ 
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			return pd.m_ConfigData.GymSettings.GetGymReputation(); 
		}
		return 0.0f;
	}
	public static void ModifyGymReputation(float rep) 
	{ 
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.ModifyGymReputation(rep);
		}
	}
	
	public static float GetLeagueReputation(int league) 
	{ 
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			return pd.m_ConfigData.GetLeagueReputation(league);
		}
		return 0.0f;
	}
	public static void ModifyLeagueReputation(int league, float rep_delta) 
	{ 
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.AdjustLeagueReputation(league, rep_delta);
		}
	}

	public static void ModifyAllPlayerFightersHappiness(float happiness_delta) 
	{ 
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.ModifyAllFightersHappiness(happiness_delta);
		}
	}
	public static void ModifyFighterHappiness(uint fighter_id, float happiness_delta) 
	{ 
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.ModifyFighterHappiness(fighter_id, happiness_delta);
		}
	}

	public static void StoreRetiredNonPlayerFighter(Fighter fighter)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.StoreRetiredNonPlayerFighter(fighter);
		}
	}

	//=================================//
	///        Objectives            -x
	//=================================//
	public static bool HasCompletedObjective(EObjective objective)
	{

        PlayerData pd = Singleton<PlayerData>.Instance;
        if( pd != null )
        {
            return pd.m_ConfigData.Objectives.HasCompletedObjective(objective);
        }

        return false;
	}
	
	public static void CompleteObjective(EObjective objective)
	{
        PlayerData pd = Singleton<PlayerData>.Instance;
        if( pd != null )
        {
            pd.m_ConfigData.Objectives.CompleteObjective(objective);
        }
	}

	public static void ModifyObjectiveProgress(EObjective objective, int delta)
	{
        PlayerData pd = Singleton<PlayerData>.Instance;
        if( pd != null )
        {
            pd.m_ConfigData.Objectives.ModifyObjectiveProgress(objective, delta);
        }
	}

	public static void ResetObjectiveProgress(EObjective objective)
	{
        PlayerData pd = Singleton<PlayerData>.Instance;
        if( pd != null )
        {
            pd.m_ConfigData.Objectives.ResetObjectiveProgress(objective);
        }
	}

	public static void ObjectivesUpgradedGym(int gym_level)
	{
        PlayerData pd = Singleton<PlayerData>.Instance;
        if( pd != null )
        {
            pd.m_ConfigData.Objectives.UpgradeGymToLevel(gym_level);
        }
	}

	public static void ObjectivesUnlockedTier(int tier)
	{
        PlayerData pd = Singleton<PlayerData>.Instance;
        if( pd != null )
        {
            pd.m_ConfigData.Objectives.UnlockTier(tier);
        }
	}

	public static void ObjectivesWonBelt(string league, WeightClassEnums weight_class, int tier)
	{
        PlayerData pd = Singleton<PlayerData>.Instance;
        if( pd != null )
        {
            pd.m_ConfigData.Objectives.WonBelt(league, weight_class, tier);
        }
	}

	public static void RecordEventFight(
		int league_id
		, Fighter winner
		, Fighter loser
		, ECardPlacement card_placement
		, WeightClassEnums weight_class
		, int winnerInitRank
		, int loserInitRank
		, EFightResult result
		)
	{
        PlayerData pd = Singleton<PlayerData>.Instance;
        if( pd != null )
        {
            pd.m_ConfigData.RecordEventFight(league_id
                                             , winner
                                             , loser
                                             , card_placement
                                             , weight_class
                                             , winnerInitRank
                                             , loserInitRank
                                             , result
                                             );
        }
	}

	public static void TakeOutLoan(int loan_amount, int monthly_payment)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.TakeOutLoan(loan_amount, monthly_payment);
		}
	}
//=================================//
///        Cross Training         -x
//=================================//

	public static bool IsCrossTrainingAtGym(int gymId)
	{
		// Reads the list through CurrentCrossTrainingOptions, which needs the instance. Null
		// entries are skipped, and the first GymID match returns true.
		List<CrossTrainingSelection> cts = CurrentCrossTrainingOptions;
		for (int i = 0; i < cts.Count; ++i)
		{
			CrossTrainingSelection ct = cts[i];
			if (ct != null && ct.GymID == gymId)
			{
				return true;
			}
		}
		return false;
	}

	public static int CountActiveFighters()
	{
		return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.CountActiveFighters();
	}

	public static FightTeamRecord TeamRecord { get { return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.TeamRecord; } }
	
	/// <summary>
	/// The same bootstrap also runs inside PostLoadFixup after every successful load.
	/// </summary>
	public static void BootstrapFightTeamRecord()
	{
		PlayerData pd = Singleton<PlayerData>.Instance;	
		if( pd != null )
		{	
			pd.m_ConfigData.GymSettings.BootstrapFightTeamRecord();
		}
	}
	
	public static void UpdateTeamRecord(int win_delta, int loss_delta, int draw_delta, int no_contest_delta)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;	
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.UpdateTeamRecord(win_delta, loss_delta, draw_delta, no_contest_delta);
		}
	}
	
	public static void TeamRecordWonBelt(PlayerFighterInfo fighter, bool interim_title = false)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.TeamRecordWonBelt(fighter, interim_title);
		}
	}

	public static void TeamRecordLostBelt(PlayerFighterInfo fighter)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.TeamRecordLostBelt(fighter);
		}
	}
	
	public static void TeamRecordRemoveTitleJustAwarded(PlayerFighterInfo fighter)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.TeamRecordRemoveTitleJustAwarded(fighter);
		}
	}
	
	public static void TeamRecordReinstateFightersTitle(PlayerFighterInfo fighter, bool was_interim_title)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.TeamRecordReinstateFightersTitle(fighter, was_interim_title);
		}
	}
	
	public static void AddFightTeamLeagueResult(uint player_fighter, uint opponent, EFightResult result, EFightOutcome outcome, int league_id)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.AddFightTeamLeagueResult(player_fighter, opponent, result, outcome, league_id);
		}
	}
	
	public static void ChangeFightOutcome(uint player_fighter, uint opponent, EFightOutcome outcome, int league_id)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.GymSettings.ChangeFightOutcome(player_fighter, opponent, outcome, league_id);
		}	
	}
	
	public static List<FighterHistoryEntry> GetHistoryForFighter(uint fighterID)
	{
		return Singleton<PlayerData>.Instance.m_ConfigData.GymSettings.GetHistoryForFighter(fighterID);
	}
	
	public static void ReplaceWeightClassWith(WeightClassEnums old_wc, WeightClassEnums new_wc)
	{
		PlayerData pd = Singleton<PlayerData>.Instance;
		if( pd != null )
		{
			pd.m_ConfigData.ReplaceWeightClassWith(old_wc, new_wc);
		}
	}

	/// <summary>
	/// Runs after each successful load in LoadInternal and LoadBackupFile, before the main screen
	/// is shown.
	/// </summary>
	public static void PostLoadFixup()
	{
		ValidateBouts();

        PlayerData pd = Singleton<PlayerData>.Instance;
        if( pd != null )
        {
            // The team record is bootstrapped before PlayerDataRaw's own fixup runs.
            pd.m_ConfigData.GymSettings.BootstrapFightTeamRecord();

			pd.m_ConfigData.PostLoadFixup();

            PlayerGymSettings gym_settings = pd.m_ConfigData.GymSettings;
            // A gym already above level 0 unlocks the gym upgrade tutorial flag; this method only
            // ever sets the flag to true and never clears it.
            if (gym_settings != null && gym_settings.GymLevel > 0)
            {
                TutorialManager.GymUpgradesUnlocked = true;
            }
        }
    }
}
