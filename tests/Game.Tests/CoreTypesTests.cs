/*
 * Checks two things the save data and balance tables depend on. First, the hashed key tables must
 * line up with the enums' names and order. Second, WeightClassSet and FighterStats must read back
 * from a BinaryReader exactly what Save wrote to a BinaryWriter over one MemoryStream, which is
 * rewound between the two.
 */
using System.IO;
using Xunit;

public class CoreTypesTests
{
	[Fact]
	public void StringHashMatchesTheKeysInTheGameData()
	{
		// the game's key tables hold the hashes of the enum names, in the enums' order
		for (int i = 0; i < DataAccessHelper.WeightClassKeyNames.Length; ++i)
		{
			// Entry i must equal the hash of the name of enum value i, so renaming or reordering a
			// value breaks the match.
			Assert.Equal(DataAccessHelper.WeightClassKeyNames[i], NamedStrings.GetHashCode(((WeightClassEnums)i).ToString()));
		}
		for (int i = 0; i < DataAccessHelper.ObjectiveRewardNames.Length; ++i)
		{
			// Reward keys hash the enum name with the ObjectiveReward prefix in front.
			Assert.Equal(DataAccessHelper.ObjectiveRewardNames[i], NamedStrings.GetHashCode("ObjectiveReward" + ((EObjective)i).ToString()));
		}
	}

	[Fact]
	public void WeightClassSetSurvivesSaveAndLoad()
	{
		WeightClassSet saved = new WeightClassSet();
		saved.ReplaceWeightClass(WeightClassEnums.Welterweight, WeightClassEnums.Flyweight);

		MemoryStream stream = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(stream);
		saved.Save(ref bw);
		stream.Position = 0;
		BinaryReader br = new BinaryReader(stream);
		WeightClassSet loaded = new WeightClassSet();
		// Slot 0 is set to another class first, so the assertion also shows that Load overwrites
		// what the set already held.
		loaded[0] = WeightClassEnums.Heavyweight;
		loaded.Load(ref br);

		Assert.Equal(new[] { WeightClassEnums.Flyweight, WeightClassEnums.LightHeavyweight, WeightClassEnums.BantamweightWomens }, loaded.m_Classes);
		Assert.False(loaded.IsClassInSet(WeightClassEnums.Welterweight));
		Assert.True(WeightClassSet.IsWomensDivision(loaded[2]));
	}

	[Fact]
	public void FighterStatsSurviveSaveAndLoad()
	{
		FighterStats saved = new FighterStats(true);
		saved.SetStat(EFighterStats.StrikingOffensive, 0.4f);
		saved.SetStat(EFighterStats.WrestlingDefensive, 0.25f);
		saved.ImproveStat(EFighterStats.Fitness, 0.75f, 0.6f);

		MemoryStream stream = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(stream);
		saved.Save(ref bw);
		stream.Position = 0;
		BinaryReader br = new BinaryReader(stream);
		FighterStats loaded = new FighterStats();
		loaded.Load(ref br);

		Assert.Equal(0.4f, loaded.GetStatImpl(EFighterStats.StrikingOffensive));
		Assert.Equal(0.25f, loaded.GetStatImpl(EFighterStats.WrestlingDefensive));
		Assert.Equal(0.6f, loaded.GetStatImpl(EFighterStats.Fitness));
		string best;
		// The best stat comes back as a whole number, 0.6 giving 60, with its enum name through
		// the out parameter.
		Assert.Equal(60, loaded.GetBestStatImpl(out best));
		Assert.Equal("Fitness", best);
	}
}
