/*
 * Loads every balance table from one binary resource and serves them through static properties.
 * LoadData reads the tables one after another from a single stream, so each table's Load must
 * consume exactly its own bytes and the order here must match the file. Every static accessor goes
 * through Data, which loads on first use, so the tables are available even before Awake runs. The
 * league name helpers turn league IDs into localisation terms and translated names.
 */
using System.IO;
using I2.Loc;
using UnityEngine;

public class BalanceDatabase : Singleton<BalanceDatabase>
{
	/// <summary>
	/// Resource name, turned into a full path by DataFileLoader.GetFullDataPath.
	/// </summary>
	private const string BALANCE_FILE = "Balance";
	private const string UNSIGNED_LEAGUE = "LeagueUnsigned";
	private const string SHORT_POSTFIX = "Short";

	/// <summary>
	/// This is set only after the last table loads, so a load that throws partway leaves it false
	/// and the next access tries again.
	/// </summary>
	private bool m_Loaded = false;

	private MiscBalance m_MiscBalance;
	private GymLevels m_GymLevels;
	private GymIncomes m_GymIncomes;
	private Dorms m_DormLevels;
	private TierBalance m_TierBalance;
	private WeightClassBalance m_WeightClassBalance;
	private FighterArchetypes m_FighterArchetypes;
	private RivalGyms m_RivalGyms;
	private Regions m_Regions;
	private FightLeagues m_FightLeagues;
	private TravelData m_TravelData;
	private Perks m_Perks;
	private Sponsors m_Sponsors;
	private CorporateSponsors m_CorporateSponsors;
	private CrossTrainingGyms m_CrossTrainingGyms;
	private GymEquipment m_GymEquipment;
	private ScoutingData m_ScoutingData;
	private Injuries m_Injuries;
	private Dilemmas m_Dilemmas;
	private Tweets m_Tweets;
	private FightCommentary m_Commentary;
	private AvailableTechniques m_Techniques;
	private FightActionSequences m_ActionSequences;
	private FightChunks m_FightChunks;
	private FightEvents m_FightEvents;
	private FightSystemData m_FightSystemData;
	private Badges m_Badges;
	private BadgePools m_BadgePools;
	private CareerGoals m_CareerGoals;

	protected BalanceDatabase() {}

	/// <summary>
	/// Awake and Data both check m_Loaded, so whichever runs first does the load and the other does
	/// nothing.
	/// </summary>
	void Awake()
	{
		if (!m_Loaded)
		{
			LoadData();
		}
	}

	public bool Loaded { get { return m_Loaded; } }

	/// <summary> Reads every table from the balance binary, in the order the data builder writes them </summary>
	public void LoadData()
	{
		// If the resource cannot be loaded as a TextAsset, asset is null and reading its bytes on
		// the next line throws.
		TextAsset asset = Resources.Load(DataFileLoader.GetFullDataPath(BALANCE_FILE)) as TextAsset;
		BinaryReader br = new BinaryReader(new MemoryStream(asset.bytes));

		// Swapping any two reads here would hand each table the other's bytes and misread every
		// table after them.
		m_MiscBalance = new MiscBalance();
		m_MiscBalance.Load(ref br);
		m_GymLevels = new GymLevels();
		m_GymLevels.Load(ref br);
		m_GymIncomes = new GymIncomes();
		m_GymIncomes.Load(ref br);
		m_DormLevels = new Dorms();
		m_DormLevels.Load(ref br);
		m_TierBalance = new TierBalance();
		m_TierBalance.Load(ref br);
		m_WeightClassBalance = new WeightClassBalance();
		m_WeightClassBalance.Load(ref br);
		m_FighterArchetypes = new FighterArchetypes();
		m_FighterArchetypes.Load(ref br);
		m_RivalGyms = new RivalGyms();
		m_RivalGyms.Load(ref br);
		m_Regions = new Regions();
		m_Regions.Load(ref br);
		m_FightLeagues = new FightLeagues();
		m_FightLeagues.Load(ref br);
		m_TravelData = new TravelData();
		m_TravelData.Load(ref br);
		m_Perks = new Perks();
		m_Perks.Load(ref br);
		m_Sponsors = new Sponsors();
		m_Sponsors.Load(ref br);
		m_CorporateSponsors = new CorporateSponsors();
		m_CorporateSponsors.Load(ref br);
		m_CrossTrainingGyms = new CrossTrainingGyms();
		m_CrossTrainingGyms.Load(ref br);
		m_GymEquipment = new GymEquipment();
		m_GymEquipment.Load(ref br);
		m_ScoutingData = new ScoutingData();
		m_ScoutingData.Load(ref br);
		m_Injuries = new Injuries();
		m_Injuries.Load(ref br);
		m_Dilemmas = new Dilemmas();
		m_Dilemmas.Load(ref br);
		m_Tweets = new Tweets();
		m_Tweets.Load(ref br);
		m_Commentary = new FightCommentary();
		m_Commentary.Load(ref br);
		m_Techniques = new AvailableTechniques();
		m_Techniques.Load(ref br);
		m_ActionSequences = new FightActionSequences();
		m_ActionSequences.Load(ref br);
		m_FightChunks = new FightChunks();
		m_FightChunks.Load(ref br);
		m_FightEvents = new FightEvents();
		m_FightEvents.Load(ref br);
		m_FightSystemData = new FightSystemData();
		m_FightSystemData.Load(ref br);
		m_Badges = new Badges();
		m_Badges.Load(ref br);
		m_BadgePools = new BadgePools();
		m_BadgePools.Load(ref br);
		m_CareerGoals = new CareerGoals();
		m_CareerGoals.Load(ref br);

		// Closing the reader also closes the memory stream beneath it.
		br.Close();
		m_Loaded = true;
	}

	/// <summary>
	/// The singleton instance, loaded on demand; every public static accessor reads through it.
	/// </summary>
	private static BalanceDatabase Data
	{
		get
		{
			BalanceDatabase db = Instance;
			if (!db.m_Loaded)
			{
				db.LoadData();
			}
			return db;
		}
	}

	public static GymLevels GymLevels { get { return Data.m_GymLevels; } }
	public static Dorms DormLevels { get { return Data.m_DormLevels; } }
	public static TierBalance TierBalance { get { return Data.m_TierBalance; } }
	public static WeightClassBalance WeightClassBalance { get { return Data.m_WeightClassBalance; } }
	public static FighterArchetypes FighterArchetypes { get { return Data.m_FighterArchetypes; } }
	public static RivalGyms RivalGyms { get { return Data.m_RivalGyms; } }
	public static Regions Regions { get { return Data.m_Regions; } }
	public static FightLeagues FightLeagues { get { return Data.m_FightLeagues; } }
	public static TravelData TravelData { get { return Data.m_TravelData; } }
	public static Perks Perks { get { return Data.m_Perks; } }
	public static Sponsors Sponsors { get { return Data.m_Sponsors; } }
	public static CorporateSponsors CorporateSponsors { get { return Data.m_CorporateSponsors; } }
	public static CrossTrainingGyms CrossTrainingGyms { get { return Data.m_CrossTrainingGyms; } }
	public static GymEquipment GymEquipment { get { return Data.m_GymEquipment; } }
	public static ScoutingData ScoutingData { get { return Data.m_ScoutingData; } }
	public static Injuries Injuries { get { return Data.m_Injuries; } }
	public static Dilemmas Dilemmas { get { return Data.m_Dilemmas; } }
	public static Tweets Tweets { get { return Data.m_Tweets; } }
	public static FightCommentary Commentary { get { return Data.m_Commentary; } }
	public static AvailableTechniques Techniques { get { return Data.m_Techniques; } }
	public static FightActionSequences ActionSequences { get { return Data.m_ActionSequences; } }
	public static FightChunks FightChunks { get { return Data.m_FightChunks; } }
	public static FightEvents FightEvents { get { return Data.m_FightEvents; } }
	public static FightSystemData FightSystemData { get { return Data.m_FightSystemData; } }
	public static Badges Badges { get { return Data.m_Badges; } }
	public static BadgePools BadgePools { get { return Data.m_BadgePools; } }
	public static CareerGoals CareerGoals { get { return Data.m_CareerGoals; } }

	/// <summary>
	/// The misc table has no accessor of its own. Callers pass a key and a default, and both go
	/// straight to the table's lookup, as in InitPackFromBalance, which passes the pack's own
	/// amount as the default.
	/// </summary>
	public static int GetMiscBalanceInt(int key, int default_val)
	{
		return Data.m_MiscBalance.GetMiscBalanceInt(key, default_val);
	}

	public static float GetMiscBalanceFloat(int key, float default_val)
	{
		return Data.m_MiscBalance.GetMiscBalanceFloat(key, default_val);
	}

	public static int GetIncomeForGymRepAtLevel(int level, float rep)
	{
		return Data.m_GymIncomes.GetIncomeForGymRepAtLevel(level, rep);
	}

	/// <summary>
	/// This goes through the FightLeagues property, so it too loads the data on first use.
	/// </summary>
	public static int GetLocalLeagueID()
	{
		return FightLeagues.GetLocalLeagueID();
	}

	/// <summary> The league's name term; fighters not signed by the player show as unsigned while in the local league </summary>
	public static string GetLeagueName(int league_id, bool unsigned = false)
	{
		// Only the local league has an unsigned name. With unsigned set for any other league, that
		// league's normal name is returned.
		if (unsigned && league_id == GetLocalLeagueID())
		{
			return UNSIGNED_LEAGUE;
		}

		FightLeague league = FightLeagues.GetLeague(league_id);
		if (league != null)
		{
			return league.Name;
		}
		// An unknown league ID gives an empty term.
		return string.Empty;
	}

	public static string GetLeagueNameTranslated(int league_id)
	{
		return LocUtils.GetTranslationWithDefault(GetLeagueName(league_id));
	}

	/// <summary>
	/// The short term is the league's name term plus "Short", e.g. "LeagueA" becomes
	/// "LeagueAShort", which is then translated. An unknown ID gives an empty string with no
	/// translation.
	/// </summary>
	public static string GetLeagueNameShort(int league_id)
	{
		FightLeague league = FightLeagues.GetLeague(league_id);
		if (league != null)
		{
			return LocUtils.GetTranslationWithDefault(league.Name + SHORT_POSTFIX);
		}
		return string.Empty;
	}

	public static string GetLeagueNameShortTranslated(int league_id)
	{
		// GetLeagueNameShort already translates, so this returns the same value.
		return GetLeagueNameShort(league_id);
	}
}
