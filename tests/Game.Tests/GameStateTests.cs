using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each instance saves into its own folder, which is deleted on dispose.
/// </summary>
public class GameStateTests : IDisposable
{
	readonly string m_Folder;

	public GameStateTests()
	{
		// A fresh GUID per instance keeps the saves of different tests apart.
		m_Folder = TestScene.DataFolder("GameStateTests_" + Guid.NewGuid().ToString("N"));

		// Cleared first, so each test starts from a new game with the tutorial finished.
		PlayerData.ClearExistingGame();
		TutorialManager.Stage = TutorialStage.FINISHED;

		PlayerData.SetPlayerStartData("Iron Den", new WeightClassSet(), "NV");
	}

	public void Dispose()
	{
		Directory.Delete(m_Folder, true);
	}

	/// <summary>
	/// Returns null when the local league is the only one.
	/// </summary>
	static League FirstOtherLeague()
	{
		foreach (League league in PlayerData.Leagues)
		{
			if (league.FightLeagueID != BalanceDatabase.GetLocalLeagueID())
			{
				return league;
			}
		}
		return null;
	}

	static List<uint> RankedIDs(League league)
	{
		// The IDs of the first ranking, in rank order.
		return league.Rankings[0].FighterRankings.ConvertAll(item => item.FighterID);
	}

	[Fact]
	public void NewGymIsSavedAndComesBackFromTheFile()
	{
		Assert.True(PlayerData.HasExistingGame());

		int bank = PlayerData.BankBalance;
		List<string> prospects = PlayerData.Prospects.ConvertAll(item => item.NameFull);
		League league = FirstOtherLeague();
		List<uint> ranked = RankedIDs(league);
		string top_fighter = league.Rankings[0].FighterRankings[0].Fighter.NameFull;
		Assert.NotEmpty(prospects);
		Assert.NotEmpty(ranked);

		// Spoil the state held in memory: the load must bring back the saved one
		PlayerData.BankBalance = 1;
		PlayerData.Prospects.Clear();

		PlayerData.Load();

		Assert.Equal("Iron Den", PlayerData.GymName);
		Assert.Equal("NV", PlayerData.GymLocation);
		Assert.Equal(bank, PlayerData.BankBalance);
		Assert.Equal(prospects, PlayerData.Prospects.ConvertAll(item => item.NameFull));
		League loaded = PlayerData.GetLeague(league.FightLeagueID);
		Assert.Equal(ranked, RankedIDs(loaded));
		Assert.Equal(top_fighter, loaded.Rankings[0].FighterRankings[0].Fighter.NameFull);
	}

	[Fact]
	public void AdvancingAMonthPaysTheCostsAndTrainsTheFighters()
	{
		PlayerFighterInfo fighter = PlayerData.Prospects[0];
		PlayerData.RecruitFighter(fighter, 20);
		Coach coach = CoachGeneration.GenerateCoach(0, 1, 0);
		PlayerData.RecruitCoach(coach, 12, 1500);

		int month = PlayerData.Month;
		EFighterStats coached = coach.GetBestStatEnum();
		float coached_before = fighter.Fighter.GetStat(coached);
		int bank = PlayerData.BankBalance;

		PlayerData.EndOfMonth();

		Assert.Equal(month + 1, PlayerData.Month);

		// The gym and the coach's wages are paid, the income (as the finance screen shows it) comes in
		Assert.True(PlayerData.MonthlyCosts >= 1500);
		Assert.Equal(bank - PlayerData.MonthlyCosts + PlayerData.CorporateSponsorshipAmountAtMonthEnd + PlayerData.MonthlyGymTrainingIncome,
					 PlayerData.BankBalance);

		// The coach worked on their best stat with the fighter: it went up, or the report says the coach can teach no more
		bool improved = fighter.Fighter.GetStat(coached) > coached_before;
		bool reported = PlayerData.FighterReports.Exists(report => report.FighterID == fighter.Fighter.ID && report.HasChangesToReport());
		Assert.True(improved || reported);
	}

	[Fact]
	public void CorruptSaveIsPutAsideAndTheOtherSaveCanBeLoaded()
	{
		// A second save goes to the other file; make it the newer one and break it
		PlayerData.Save();
		// Back-dated so the secondary file is the newer one.
		File.SetLastWriteTime(SaveLoad.MainPlayerSaveLocation, DateTime.Now.AddMinutes(-5));
		string broken = SaveLoad.SecondaryPlayerSaveLocation;
		byte[] bytes = File.ReadAllBytes(broken);
		// Keeps half the bytes, so the file cannot be read under any version.
		File.WriteAllBytes(broken, bytes[..(bytes.Length / 2)]);

		int prospects = PlayerData.Prospects.Count;
		League last = PlayerData.Leagues[PlayerData.Leagues.Length - 1];
		List<uint> ranked = RankedIDs(last);

		ModalWindow modal = Singleton<ModalWindow>.Instance;
		// The button is created when the scene lacks one, so modals can be dismissed.
		if (modal.m_RHSButton == null)
		{
			modal.m_RHSButton = new GameObject("RHS").AddComponent<Button>();
		}
		// Open modals are cleared so that the one asserted after the load is the load's own.
		while (ModalWindow.Showing)
		{
			modal.m_RHSButton.onClick.Invoke();
		}

		PlayerData.Load();

		// Every older save version was tried and failed, so the file was moved to quarantine and the player told
		Assert.False(File.Exists(broken));
		Assert.Single(Directory.GetFiles(SaveLoad.QuarantineSavePath));
		Assert.True(ModalWindow.Showing);

		// The message's button loads the other save
		modal.m_RHSButton.onClick.Invoke();

		Assert.Equal("Iron Den", PlayerData.GymName);
		Assert.Equal(prospects, PlayerData.Prospects.Count);
		Assert.Equal(ranked, RankedIDs(PlayerData.GetLeague(last.FightLeagueID)));

		// A broken save whose version reads far past the current one is tried from the current version down
		PlayerData.Save();
		// Four bytes holding int.MaxValue, read as the save's version.
		File.WriteAllBytes(broken, BitConverter.GetBytes(int.MaxValue));
		while (ModalWindow.Showing)
		{
			modal.m_RHSButton.onClick.Invoke();
		}
		PlayerData.Load();

		Assert.True(ModalWindow.Showing);
	}
}
