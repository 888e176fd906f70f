/*
 * StartGame registers BuildMainScene as the loader for MainSceneName and creates the splash
 * object; RunFrames and RunFor advance EngineLoop in fixed steps. BuildMainScene creates one root
 * per class in the tables, then fills every null serialized reference by reflection. Fill,
 * FillFields and FillField walk the fields, and MakeBlank picks a scene root, an existing
 * component, a new child, a prefab under an inactive holder or a cached asset. Wiring and layout
 * steps then add buttons, listeners, labels and slider ranges, and HideModals runs last.
 * g_SceneObjects, g_Assets, g_ClaimedButtons and g_PrefabHolder are shared state, reset at each
 * build.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    // The engine's part of a Unity scene: builds the splash scene and the "MainScreen" scene the game's code expects,
    // with every serialized reference filled as a saved scene holds it, and runs frames at a fixed step.
    public static class SceneBuilder
    {
        /// <summary>
        /// RunFor rounds a duration up to whole steps of this length, so game time advances by
        /// exactly this much per EngineLoop.Step.
        /// </summary>
        public const float FrameStep = 1f / 30f;
        public const string MainSceneName = "MainScreen";

        /// <summary>
        /// Bounds the recursion through nested components and plain classes, so types that refer to
        /// each other cannot recurse without end. Objects made at depth 3 are created, but their
        /// own fields are not filled.
        /// </summary>
        const int MaxFillDepth = 3;
        /// <summary>
        /// DeclaredOnly because FillFields walks the base types itself. Without it, an inherited
        /// public field would be filled once per level, and a private base field is reached only
        /// through that walk.
        /// </summary>
        const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// The game's assembly, found through one of its classes. Only its types are recursed into,
        /// matched against scene roots or found by GameType.
        /// </summary>
        static readonly Assembly g_Game = typeof(PlayerStartScreen).Assembly;

        // EScreen -> the screen class that the scene holds for it.
        static readonly Dictionary<EScreen, string> g_Screens = new Dictionary<EScreen, string>
        {
            { EScreen.MAIN, "MainScreen" },
            { EScreen.OPTIONS_SCREEN, "OptionsScreen" },
            { EScreen.INVESTMENT_SCREEN, "InvestmentScreen" },
            { EScreen.FIGHTER_DETAILS, "FighterDetailsScreen" },
            { EScreen.FIGHTER_CONTRACTS, "FighterSalaryNegotiationScreen" },
            { EScreen.SKILLS_LIST, "SkillsListScreen" },
            { EScreen.SPONSORS, "SponsorsListScreen" },
            { EScreen.CHANGE_NICKNAME, "ChangeFighterNicknameScreen" },
            { EScreen.FIGHTER_HISTORY, "FighterHistoryScreen" },
            { EScreen.PROSPECT_LIST, "ProspectsScreen" },
            { EScreen.SCOUTING_SPEND_SCREEN, "ScoutingSpendScreen" },
            { EScreen.GYM_DORMS_UPGRADE, "GymDormsScreen" },
            { EScreen.CHANGE_WEIGHTCLASSES, "ChangeWeightClassesScreen" },
            { EScreen.GYM, "GymScreen" },
            { EScreen.GYM_UPGRADE, "GymUpgradeScreen" },
            { EScreen.TEAM_HISTORY, "TeamHistoryScreen" },
            { EScreen.COACH_DETAILS, "CoachDetailsScreen" },
            { EScreen.AVAILABLE_COACHES_LIST, "HireCoachesScreen" },
            { EScreen.CROSS_TRAINING_SLOTS, "CrossTrainingScreen" },
            { EScreen.CROSS_TRAINING_SELECTION, "CrossTrainingChoiceScreen" },
            { EScreen.FIGHT_GAME_PLAN, "GamePlanScreen" },
            { EScreen.FIGHT_IN_ROUND, "RoundScreen" },
            { EScreen.FIGHT_POST_FIGHT, "PostFightScreen" },
            { EScreen.LEAGUE_CONTRACT, "LeagueContractOffersScreen" },
            { EScreen.MONTH_END_MAIN_SCREEN, "MonthEndMainScreen" },
            { EScreen.END_OF_MONTH, "MonthlyFinance" },
            { EScreen.MONTH_END_BULLET_POINTS, "MonthEndFighterSummary" },
            { EScreen.TEAM_COMMUNICATIONS, "TeamCommunicationScreen" },
            { EScreen.OBJECTIVES, "ObjectivesScreen" },
            { EScreen.SIMULATED_FIGHTS, "SimulatedFightsScreen" },
            { EScreen.FIGHTERS_LIST, "FightersScreen" },
            { EScreen.COACHES_LIST, "CoachesScreen" },
            { EScreen.LEAGUE_RANKINGS, "LeagueRankings" },
            { EScreen.REPUTATION, "ReputationScreen" },
            { EScreen.UPCOMING_EVENTS, "UpcomingEventsScreen" },
            { EScreen.MONTHLY_COSTS, "MonthlyCostsScreen" },
            { EScreen.CREDITS, "CreditsScreen" },
            { EScreen.LOAN, "LoanScreen" },
            { EScreen.GAME_OVER, "GameOverScreen" },
            { EScreen.END_GAME_WARNING, "EndGameWarningScreen" },
            { EScreen.DILEMMA, "DilemmaScreen" },
            { EScreen.EVENT_POSTER, "EventPosterScreen" },
            { EScreen.FIGHT_MISSED_WEIGHT, "MissedWeightScreen" },
            { EScreen.FIGHT_TALE_OF_THE_TAPE, "TaleOfTheTapeScreen" },
            { EScreen.FIGHT_POST_FIGHT_FEEDBACK, "PostFightFeedbackScreen" },
            { EScreen.FIGHT_INJURY, "InjuryScreen" },
            { EScreen.FAILED_DRUG_TEST, "FailedDrugTestScreen" },
            { EScreen.FIGHT_TRAVEL, "TravelScreen" },
            { EScreen.LEAGUE_CONTRACT_NEGOTIATION, "LeagueContractOfferScreen" },
            { EScreen.COACH_CONTRACTS, "CoachSalaryNegotiationScreen" },
            { EScreen.SCOUTING_RESULTS, "ScoutingResultsScreen" },
            { EScreen.CROSS_TRAINING_OPTIONS, "CrossTrainingOptionsScreen" },
            { EScreen.FIGHT_OFFERS, "FightOffersScreen" },
        };

        // Scene singletons without a canvas of their own.
        static readonly string[] g_Managers =
        {
            "ScreenFlowManager", "PlayerData", "BalanceDatabase", "TutorialManager", "SoomlaStartup", "PortraitGeneration",
            "NameData", "LogosManager", "MusicManager", "SFXManager", "FemaleLines", "SaveProblemMessageModal",
        };

        // Overlays and modal windows: each on its own canvas. The modals start hidden, as the saved scene holds them.
        static readonly string[] g_Overlays =
        {
            "FooterButtonsControl", "ScreenHeaderControl", "SharedScrollListManager", "HelpButtonControl", "ScreenshotButtonVisibility",
            "TakeAndShareScreenShotsAndroid", "TutorialHeader", "TutorialPointerControl",
        };

        /// <summary>
        /// Each gets a canvas, like an overlay. HideModals disables these canvases, except
        /// ObjectiveCompleteModal's, which hides its m_ModalObject instead. ShortLivedBacking is
        /// built and hidden here but is not in Modals, the list of pop-ups the player shows.
        /// </summary>
        static readonly string[] g_Modals =
        {
            "ModalWindow", "TweetWindow", "RatingModal", "UpdateNotesModal", "ObjectiveCompleteModal", "ShortLivedBacking",
        };

        // The round screen's modals are its children and show by activating themselves.
        static readonly string[] g_RoundModals =
        {
            "FightResultModal", "RoundEventModal", "RoundFeedbackModal", "RoundRecapModal",
        };

        // What the player shows as a pop-up when it is visible.
        public static readonly string[] Modals =
        {
            "ModalWindow", "TweetWindow", "RatingModal", "UpdateNotesModal", "ObjectiveCompleteModal",
            "FightResultModal", "RoundEventModal", "RoundFeedbackModal", "RoundRecapModal",
        };

        // Prefab field (owner class.field) -> the list-entry component its prefab carries.
        static readonly Dictionary<string, string> g_PrefabEntries = new Dictionary<string, string>
        {
            { "ChangeWeightClassesScreen.m_PrefabForFightersLosing", "FighterLosingEntry" },
            { "ChangeWeightClassesScreen.m_WeightClassPrefab", "WeightClassSetDescriptor" },
            { "PlayerStartScreen.m_WeightClassPrefab", "WeightClassSetDescriptor" },
            { "CoachesScreen.m_CoachPrefab", "CoachInfoListEntry" },
            { "CrossTrainingChoiceScreen.m_CrossTrainingPrefab", "CrossTrainingInfoListEntry" },
            { "CrossTrainingScreen.m_CrossTrainingPrefab", "CrossTrainingInfoListEntry" },
            { "FightOffersScreen.m_OfferPrefab", "FightOfferEntry" },
            { "FighterHistoryScreen.m_FightPrefab", "FighterHistoricalFight" },
            { "FighterReportsScreen.m_FighterReportsPrefab", "FighterReportEntry" },
            { "FightersHorizontalList.m_FighterPrefab", "SmallFighterListEntry" },
            { "CoachesHorizontalList.m_FighterPrefab", "SmallCoachListEntry" },
            { "FightersScreen.m_FighterPrefab", "FighterInfoListEntry" },
            { "GamePlanScreen.m_TechniquePrefab", "GamePlanListEntry" },
            { "GymScreen.m_EquipmentOptionPrefab", "EquipmentListEntry" },
            { "HireCoachesScreen.m_CoachPrefab", "CoachInfoHiringListEntry" },
            { "LeagueContractOfferScreen.m_PerkListEntryPrefab", "PerkDescriptionEntry" },
            { "LeagueContractOffersScreen.m_OfferPrefab", "LeagueContractOfferEntry" },
            { "LeagueRankings.m_RankingPrefab", "RankingEntry" },
            { "MonthEndFighterSummary.m_LinePrefab", "FighterSummaryBulletPointEntry" },
            { "ObjectivesScreen.m_ObjectivePrefab", "ObjectiveListEntry" },
            { "ProspectsScreen.m_FighterPrefab", "ProspectInfoListEntry" },
            { "ProspectsScreen.m_ReturneePrefab", "ProspectInfoListEntry" },
            { "ReputationScreen.m_ReputationSliderPrefab", "ReputationSlider" },
            { "ReputationScreen.m_LineOfTextPrefab", "LineOfTextEntry" },
            { "ScoutingResultsScreen.m_FighterPrefab", "ProspectInfoListEntry" },
            { "SharedScrollListManager.m_LineOfTextPrefab", "LineOfTextEntry" },
            { "SimulatedFightsScreen.m_FightPrefab", "SimulatedFightEntry" },
            { "SkillsListScreen.m_EntryPrefab", "BadgeInfoListEntry" },
            { "SkillsListScreen.m_LineOfTextPrefab", "LineOfTextEntry" },
            { "SkillsListScreen.m_InProgressPrefab", "InProgressBadgeEntry" },
            { "SkillsListScreen.m_CoachSkillFightersCanLearnPrefab", "BadgeInfoListEntry" },
            { "SponsorsListScreen.m_EntryPrefab", "SponsorListEntry" },
            { "SponsorsListScreen.m_CorporateEntryPrefab", "CorporateSponsorListEntry" },
            { "TeamCommunicationScreen.m_CommunicationPrefab", "TeamCommunicationEntry" },
            { "TeamHistoryScreen.m_TitleWonPrefab", "TitleWinEntry" },
            { "TweetWindow.m_TweetPrefab", "TweetInfo" },
            { "TweetWindow.m_EmailPrefab", "TweetInfo" },
            { "UpcomingEventsScreen.m_EventPrefab", "UpcomingEventEntry" },
            { "UpcomingEventsScreen.m_NoEventsPrefab", "LineOfTextEntry" },
            { "*.m_PaddingPrefab", "ListEntryPaddingAnim" },
            { "EventPosterScreen.m_Posters", "EventPosterLayout" },
            { "MonthlyFinance.m_LayoutObject", "FinanceLayoutDisplay" },
        };

        // Option buttons whose m_CallBack the scene wires to a handler of the screen holding them (owner class.field -> handler).
        static readonly Dictionary<string, string> g_OptionCallbacks = new Dictionary<string, string>
        {
            { "LoanScreen.m_LoanAmountButtons", "RefreshCurrentTotalsAndEndPoint" },
            { "LoanScreen.m_PaymentPeriodButtons", "RefreshCurrentTotalsAndEndPoint" },
            { "FighterDetailsScreen.m_Tabs", "TabClicked" },
            { "CrossTrainingOptionsScreen.m_TripleOptionsContainer", "RefreshCostOption" },
            { "LeagueRankings.m_WeightClassOptions", "SelectWeightClass" },
            { "GamePlanScreen.m_Tabs", "RefreshTabSelection" },
            { "GamePlanScreen.m_Buttons", "RefreshSelectedButtons" },
            { "GamePlanScreen.m_FightLocationButtons", "RefreshFightLocationDescription" },
            { "GamePlanScreen.m_PreferredTechniqueButtons", "ShowTechniquesList" },
            { "GamePlanScreen.m_TechniqueTypesControl", "RefreshActiveTechniques" },
            { "RoundScreen.m_IntensityOptions", "ChangeIntensity" },
            { "RoundScreen.m_PlaySpeedTabs", "UpdatePlaySpeed" },
            { "ScoutingSpendScreen.m_Buttons", "RefreshTextFromButtons" },
            { "TravelScreen.m_Options", "RefreshCostings" },
            { "InjuryScreen.m_TreatmentOptions", "UpdateReducedTime" },
            { "InjuryScreen.m_TreatmentOptionsTwoOnly", "UpdateReducedTime" },
        };

        // Arrays the code indexes by position: the length the scene gives them (other empty arrays stay empty, as Unity loads them).
        static readonly Dictionary<string, int> g_ArrayLengths = new Dictionary<string, int>
        {
            { "PlayerStartScreen.m_CountriesLists", 8 },
            { "TripleButtonOptionsContainer.m_ButtonText", 3 },
            { "TripleButtonOptionsContainer.m_ButtonColourComponents", 3 },
            { "TripleButtonOptionsContainer.m_ButtonImageComponents", 3 },
            { "TravelScreen.m_Options", 3 },
            { "DilemmaScreen.m_Buttons", 3 },
            { "SponsorListEntry.m_Amounts", 3 },
        };

        // Texts and objects that the code shows and hides with a holder beside them (class.field -> the holder field).
        static readonly Dictionary<string, string> g_HeldBy = new Dictionary<string, string>
        {
            { "CrossTrainingInfoListEntry.m_GymName", "m_FilledSlotInfoHolder" },
            { "CrossTrainingInfoListEntry.m_GymStatTrained", "m_FilledSlotInfoHolder" },
            { "CrossTrainingInfoListEntry.m_Cost", "m_FilledSlotInfoHolder" },
            { "CrossTrainingInfoListEntry.m_ImprovementRate", "m_FilledSlotInfoHolder" },
            { "GymScreen.m_SponsorText", "m_SponsorButtonLine" },
            { "GymScreen.m_SponsorName", "m_SponsorIncomeLine" },
            { "GymScreen.m_SponsorIncome", "m_SponsorIncomeLine" },
            { "GymScreen.m_SponsorshipMonthsLeft", "m_SponsorIncomeLine" },
            { "FightResultModal.m_PerformanceBonusText", "m_PerformanceBonus" },
            { "LeagueContractOfferScreen.m_CounterOfferResponse", "m_TweetHolder" },
            { "PerkSetup.m_Text", "m_Button" },
            { "FighterDetailsScreen.m_StreakInfo", "m_StreakHolder" },
            { "FighterDetailsScreen.m_StreakInfoValue", "m_StreakHolder" },
            { "FighterHeader.m_NextFight", "m_NextFightHolder" },
            { "FighterHeader.m_NextFightHolder", "m_ImportantInfoBacking" },
            { "FighterHeader.m_InjuryStatus", "m_ImportantInfoBacking" },
            { "PostFightScreen.m_FighterCanCoverCosts", "m_FighterCanCoverCostsHolder" },
            { "PostFightScreen.m_FighterCannotCoverCosts", "m_FighterCannotCoverCostsHolder" },
        };

        // Roots whose content sits under one object that the code shows and hides.
        static readonly Dictionary<string, string> g_ContentHolders = new Dictionary<string, string>
        {
            { "ScreenHeaderControl", "m_HeaderGameObject" },
            { "TutorialHeader", "m_Holder" },
            { "ObjectiveCompleteModal", "m_ModalObject" },
        };

        /// <summary>
        /// Inactive parent of every prefab MakePrefab builds, which keeps entries out of the live
        /// scene. LayOutListEntries and SetSliderRanges search under it, inactive objects included,
        /// for prefab components to set up.
        /// </summary>
        static GameObject g_PrefabHolder;
        /// <summary>
        /// Owners' Buttons already handed to a field: only the first Button field filled on a
        /// component gets the Button on its own object, and later ones get new children.
        /// </summary>
        static readonly HashSet<Button> g_ClaimedButtons = new HashSet<Button>();
        /// <summary>
        /// One component per root class, keyed by its exact type. MakeBlank hands it to any field
        /// of a game type it satisfies, and SceneObject&lt;T&gt; finds it only by that exact type.
        /// </summary>
        static readonly Dictionary<Type, Component> g_SceneObjects = new Dictionary<Type, Component>();
        /// <summary>
        /// One asset per type, null included when it cannot be made. Every field of a type shares
        /// the same instance, and a type that failed is not tried again.
        /// </summary>
        static readonly Dictionary<Type, Object> g_Assets = new Dictionary<Type, Object>();

        /// <summary>
        /// Null when the game has no type of that full name; AddRoot logs it and HideModals skips
        /// it.
        /// </summary>
        public static Type GameType(string name)
        {
            return g_Game.GetType(name);
        }

        // The game's start: the splash scene, which asks for "MainScreen" through Application.LoadLevelAdditiveAsync.
        public static void StartGame()
        {
            // Registered first, so the splash's later request for MainSceneName runs
            // BuildMainScene.
            Application.RegisterSceneLoader(MainSceneName, BuildMainScene);
            EngineLoop.BeginScene();
            GameObject splash = new GameObject("Splash");
            splash.AddComponent<SplashScreen>();
            EngineLoop.EndScene();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; ++i)
            {
                EngineLoop.Step(FrameStep);
            }
        }

        public static void RunFor(float seconds)
        {
            // Rounds up and runs at least one step: wait 0 still runs one frame, and 0.05 s (1.5
            // steps) runs two.
            RunFrames(Mathf.Max(1, Mathf.CeilToInt(seconds / FrameStep)));
        }

        /// <summary>
        /// Order matters: all roots exist before any is filled, so a field may receive any root,
        /// and every root is filled before the wiring reads the fields. WireScene gives option
        /// containers their Buttons before WireTabs looks them up. LayOutFightScreens clears
        /// m_UseZeroToHundred before SetSliderRanges reads it, and HideModals comes last.
        /// </summary>
        public static void BuildMainScene()
        {
            // Cleared so that a later build does not hand out objects, assets or claimed buttons
            // left from an earlier scene.
            g_SceneObjects.Clear();
            g_Assets.Clear();
            g_ClaimedButtons.Clear();
            EngineLoop.BeginScene();

            // Inactive from the start, so every prefab entry built under it stays inactive.
            g_PrefabHolder = new GameObject("Prefabs");
            g_PrefabHolder.SetActive(false);

            List<Component> roots = new List<Component>();
            foreach (string name in g_Managers)
            {
                AddRoot(roots, name, false);
            }
            foreach (string name in g_Overlays)
            {
                AddRoot(roots, name, true);
            }
            foreach (string name in g_Modals)
            {
                AddRoot(roots, name, true);
            }
            foreach (KeyValuePair<EScreen, string> screen in g_Screens)
            {
                // A class that is missing, or is not a ScreenBaseComponent, gets no screen type.
                ScreenBaseComponent s = AddRoot(roots, screen.Value, true) as ScreenBaseComponent;
                if (s != null)
                {
                    s.m_ScreenType = screen.Key;
                }
            }
            // A missing PlayerStartScreen class gives null, which LayOutPlayerStartScreen accepts.
            PlayerStartScreen start = (PlayerStartScreen)AddRoot(roots, "PlayerStartScreen", true);

            foreach (Component root in roots)
            {
                // Child 0 is the Panel that AddRoot made, so created children go under it.
                // GatherContent must follow Fill, because Fill makes the holder that GatherContent
                // moves content into.
                Fill(root, root.transform.GetChild(0).gameObject, 0);
                GatherContent(root);
            }

            LayOutPlayerStartScreen(start);
            WireFooter(SceneObject<FooterButtonsControl>());
            foreach (Component root in roots)
            {
                WireScene(root.gameObject);
            }
            SetTutorialData();
            WireOverlayButtons();
            WireEventButtons();
            WireInvestmentButtons();
            LayOutFightScreens();
            LayOutListEntries();
            WireTabs();
            WireOptionsScreen();
            WireSliders();
            SetSliderRanges();
            SetFemalePortraitData();
            HideModals();

            EngineLoop.EndScene();
        }

        /// <summary>
        /// For a root listed in g_ContentHolders, moves every panel child except the holder into
        /// the holder object the table names. Showing and hiding that one object then shows and
        /// hides the root's whole content. The holder field must be public and already filled.
        /// </summary>
        static void GatherContent(Component root)
        {
            string fieldName;
            if (!g_ContentHolders.TryGetValue(root.GetType().Name, out fieldName))
            {
                return;
            }
            GameObject holder = (GameObject)root.GetType().GetField(fieldName).GetValue(root);
            Transform panel = root.transform.GetChild(0);
            // Backwards, because each move takes a child off the panel; counting up would skip the
            // child that slides into the freed index.
            for (int i = panel.childCount - 1; i >= 0; --i)
            {
                Transform child = panel.GetChild(i);
                // The holder is itself a panel child and stays where it is rather than being
                // parented under itself.
                if (child != holder.transform)
                {
                    child.SetParent(holder.transform, false);
                }
            }
        }

        /// <summary>
        /// Each root is an object named after its class, with a Canvas when onCanvas is set, a
        /// Panel child at index 0 that later steps use as the parent for created objects, and the
        /// component added last. A class missing from the game is logged and skipped, and the build
        /// goes on without it. Registering by exact type replaces any earlier root of the same
        /// class.
        /// </summary>
        static Component AddRoot(List<Component> roots, string typeName, bool onCanvas)
        {
            Type type = GameType(typeName);
            if (type == null)
            {
                Console.Error.WriteLine("scene: no class " + typeName + " in the game");
                return null;
            }
            GameObject go = new GameObject(typeName);
            if (onCanvas)
            {
                go.AddComponent<Canvas>();
            }
            new GameObject("Panel").transform.SetParent(go.transform, false);
            Component c = go.AddComponent(type);
            g_SceneObjects[type] = c;
            roots.Add(c);
            return c;
        }

        // Fills the null serialized references of a game component; new children go under 'holder'.
        static void Fill(Component owner, GameObject holder, int depth)
        {
            FillFields(owner, owner.GetType(), owner, holder, depth);
        }

        /// <summary>
        /// target is the object whose fields are set (the component, a nested plain object or an
        /// asset), while owner names the table keys and supplies its own Button, Canvas and
        /// ancestors. The walk climbs base classes only while they belong to the game, so the
        /// fields of engine base classes are left alone.
        /// </summary>
        static void FillFields(object target, Type type, Component owner, GameObject holder, int depth)
        {
            for (Type t = type; t != null && t.Assembly == g_Game; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(FieldFlags))
                {
                    if (IsSerialized(f))
                    {
                        FillField(target, f, owner, holder, depth);
                    }
                }
            }
        }

        /// <summary>
        /// Follows Unity's rule for serialized fields: public or marked SerializeField, and not
        /// static, readonly or NonSerialized. Other fields stay as the constructor left them.
        /// </summary>
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        /// <summary>
        /// Dispatches on the field type. Engine objects, arrays, List&lt;&gt;, string,
        /// AnimationCurve and plain serializable classes each get the default a loaded scene would
        /// give; numbers, enums and structs are left untouched. Existing non-null values are kept,
        /// except empty arrays listed in g_ArrayLengths. The table key always names the owning
        /// component's class, even when target is a nested plain object.
        /// </summary>
        static void FillField(object target, FieldInfo f, Component owner, GameObject holder, int depth)
        {
            Type ft = f.FieldType;
            object value = f.GetValue(target);
            string key = owner.GetType().Name + "." + f.Name;

            if (typeof(Object).IsAssignableFrom(ft))
            {
                // The cast uses Unity's overloaded null test, so a destroyed object also counts as
                // missing.
                if ((Object)value == null)
                {
                    f.SetValue(target, MakeBlank(ft, owner, holder, f.Name, depth));
                    // finance rows and the purse breakdown's amounts (PostFight/<field> terms) show a label; a title holds its own
                    string label = (target is FinanceLayoutDisplay ? "Finance/" : "PostFight/") + f.Name.Substring(2);
                    // Substring(2) drops the m_ prefix, so a field m_Rent on a
                    // FinanceLayoutDisplay gets the term Finance/Rent. Every FinanceLayoutDisplay
                    // field is labelled, but a PostFightScreen field only when its PostFight/ term
                    // exists. Labelling happens only on the fill that created the object.
                    if (target is FinanceLayoutDisplay || (target is PostFightScreen && I2.Loc.LocalizationManager.HasTerm(label)))
                    {
                        // A field whose name ends in Title is itself the text and takes the term.
                        // Any other field gets a separate label placed before it, which needs the
                        // new object to have a parent; the holder gives it one.
                        if (f.Name.EndsWith("Title"))
                        {
                            I2.Loc.LocUtils.SetTranslatedStringOnUI((TextMeshProUGUI)f.GetValue(target), label);
                        }
                        else
                        {
                            LabelBefore((Component)f.GetValue(target), label);
                        }
                    }
                }
            }
            else if (ft.IsArray)
            {
                Type et = ft.GetElementType();
                Array array = (Array)value;
                // A null array is always replaced, but an empty one only when g_ArrayLengths lists
                // it. For an unlisted key, TryGetValue leaves length at 0, so a null array becomes
                // empty. An empty TravelScreen.m_Options, for example, becomes three slots, each
                // then made by MakeBlank.
                if (array == null || (array.Length == 0 && g_ArrayLengths.ContainsKey(key)))
                {
                    int length;
                    g_ArrayLengths.TryGetValue(key, out length);
                    array = Array.CreateInstance(et, length);
                    f.SetValue(target, array);
                }
                for (int i = 0; i < array.Length; ++i)
                {
                    object element = array.GetValue(i);
                    if (typeof(Object).IsAssignableFrom(et))
                    {
                        if ((Object)element == null)
                        {
                            // Element names carry the index: m_Buttons gives children named
                            // Buttons0, Buttons1 and so on.
                            array.SetValue(MakeBlank(et, owner, holder, f.Name + i, depth), i);
                        }
                    }
                    else if (IsPlainSerializable(et))
                    {
                        if (element == null)
                        {
                            // nonPublic true lets a private parameterless constructor be used,
                            // which IsPlainSerializable accepts. Elements that are neither engine
                            // objects nor plain classes, such as structs, are left as they are.
                            element = Activator.CreateInstance(et, true);
                            array.SetValue(element, i);
                        }
                        if (depth < MaxFillDepth)
                        {
                            FillFields(element, et, owner, holder, depth + 1);
                        }
                    }
                }
            }
            else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (value == null)
                {
                    value = Activator.CreateInstance(ft);
                    f.SetValue(target, value);
                }
                // Only a FinanceLayoutDisplay list gets content, and only while it is empty; every
                // other list is created empty.
                if (target is FinanceLayoutDisplay && ((IList)value).Count == 0)
                {
                    AddFinanceRows((IList)value, ft.GetGenericArguments()[0], holder);
                }
            }
            else if (ft == typeof(string))
            {
                // Unity loads a serialized string as "" when the scene has none.
                if (value == null)
                {
                    f.SetValue(target, string.Empty);
                }
            }
            else if (ft == typeof(AnimationCurve))
            {
                // A curve the scene would have drawn: the plainest working one is linear 0 -> 1.
                AnimationCurve curve = (AnimationCurve)value;
                // curve.length counts the keys, so a curve with no keys is replaced too.
                if (curve == null || curve.length == 0)
                {
                    f.SetValue(target, AnimationCurve.Linear(0f, 0f, 1f, 1f));
                }
            }
            else if (IsPlainSerializable(ft))
            {
                if (value == null)
                {
                    value = Activator.CreateInstance(ft, true);
                    f.SetValue(target, value);
                }
                // A plain class from outside the game is created but not filled; a nested game
                // class is filled one level deeper.
                if (depth < MaxFillDepth && ft.Assembly == g_Game)
                {
                    FillFields(value, ft, owner, holder, depth + 1);
                }
            }
        }

        // The finance sheet's optional outgoings and income sources: one row (an object with its cost text) per reason.
        static void AddFinanceRows(IList rows, Type rowType, GameObject holder)
        {
            // The row type needs a public enum field, m_Object and m_CostText, and the first
            // public enum field found gives the reasons. Each reason gets a child named after it
            // under holder, labelled Finance/<value>, with a Cost text, and a row pointing at
            // both.
            FieldInfo reason = Array.Find(rowType.GetFields(), f => f.FieldType.IsEnum);
            foreach (object value in Enum.GetValues(reason.FieldType))
            {
                // The enum value 0 gets no row.
                if ((int)value == 0)
                {
                    continue;
                }
                object row = Activator.CreateInstance(rowType);
                GameObject line = NewChild(holder, value.ToString());
                AddLabel(line, "Finance/" + value);
                reason.SetValue(row, value);
                rowType.GetField("m_Object").SetValue(row, line);
                rowType.GetField("m_CostText").SetValue(row, NewChild(line, "Cost").AddComponent<TextMeshProUGUI>());
                rows.Add(row);
            }
        }

        /// <summary>
        /// Class types only, so structs fall outside. SerializableAttribute is checked without
        /// inheritance, so a subclass needs its own. A parameterless constructor, public or not, is
        /// required because the Activator calls use it.
        /// </summary>
        static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && t != typeof(string)
                && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        /// <summary>
        /// Picks a value for a missing engine object of the given type. A GameObject becomes a
        /// prefab or a new child. A component is, in this order: a scene root of a matching game
        /// type, the owner's own Button once, the owner's Canvas, a game component on the owner or
        /// an ancestor, or a new child of a concrete type, filled when depth allows. Any other
        /// object type becomes one cached asset per type. A null return leaves the field null.
        /// </summary>
        static Object MakeBlank(Type type, Component owner, GameObject holder, string fieldName, int depth)
        {
            // m_Icon gives a child named Icon; a name without m_ is used as it is.
            string childName = fieldName.StartsWith("m_") ? fieldName.Substring(2) : fieldName;

            if (type == typeof(GameObject))
            {
                // Any GameObject field with Prefab in its name, or listed in g_PrefabEntries
                // (MonthlyFinance.m_LayoutObject), becomes a prefab under the inactive holder
                // rather than a live child.
                if (fieldName.Contains("Prefab") || g_PrefabEntries.ContainsKey(owner.GetType().Name + "." + fieldName))
                {
                    return MakePrefab(owner.GetType().Name, fieldName);
                }
                return NewChild(holder, childName);
            }

            if (typeof(Component).IsAssignableFrom(type))
            {
                // Only game types match, so Button, Canvas or text fields never receive a root.
                // When several roots fit, the dictionary's enumeration decides which one is
                // returned.
                foreach (KeyValuePair<Type, Component> pair in g_SceneObjects)
                {
                    if (type.Assembly == g_Game && type.IsAssignableFrom(pair.Key))
                    {
                        return pair.Value;
                    }
                }
                if (type == typeof(Button))
                {
                    Button own = owner.GetComponent<Button>();
                    // HashSet.Add returns false for a Button already claimed, so a second Button
                    // field on the same owner falls through to a new child.
                    if (own != null && g_ClaimedButtons.Add(own))
                    {
                        return own;
                    }
                }
                if (type == typeof(Canvas))
                {
                    Canvas own = owner.GetComponent<Canvas>();
                    if (own != null)
                    {
                        return own;
                    }
                }
                if (type.Assembly == g_Game)
                {
                    // Starts at the owner's own object, so a field of the owner's own type can get
                    // the owner, and a nested entry reaches the game component it sits under.
                    for (Transform t = owner.transform; t != null; t = t.parent)
                    {
                        Component ancestor = t.gameObject.GetComponent(type);
                        if (ancestor != null)
                        {
                            return ancestor;
                        }
                    }
                }
                // Abstract or bare base types with no mapping give null, and the field stays
                // empty.
                Type concrete = ConcreteComponent(type);
                if (concrete == null)
                {
                    return null;
                }
                GameObject child = NewChild(holder, childName);
                // A Transform field gets the new child's own transform, since a second Transform
                // cannot be added.
                if (typeof(Transform).IsAssignableFrom(concrete))
                {
                    return child.transform;
                }
                Component c = child.AddComponent(concrete);
                // The new component's own fields are filled with the child as holder, one level
                // deeper; at depth 3 they stay as constructed.
                if (concrete.Assembly == g_Game && depth < MaxFillDepth)
                {
                    Fill(c, child, depth + 1);
                }
                return c;
            }

            Object asset;
            // The cache is checked first, so a type that failed once has null stored and is not
            // created again.
            if (!g_Assets.TryGetValue(type, out asset))
            {
                if (typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    asset = ScriptableObject.CreateInstance(type);
                    if (type.Assembly == g_Game)
                    {
                        // Filled at MaxFillDepth: its references are created under the holder of
                        // the field that first asked for the asset, but nothing inside them is
                        // filled further.
                        FillFields(asset, type, owner, holder, MaxFillDepth);
                    }
                    if (asset is PortraitDataScriptableObject)
                    {
                        FillPortraitParts((PortraitDataScriptableObject)asset, owner, holder);
                    }
                }
                else if (!type.IsAbstract)
                {
                    try
                    {
                        // A type with no usable constructor throws MissingMethodException and is
                        // cached as null.
                        asset = (Object)Activator.CreateInstance(type, true);
                    }
                    catch (MissingMethodException)
                    {
                        asset = null;
                    }
                }
                if (asset != null)
                {
                    // Named after its type, so the one shared asset of a type carries the type's
                    // name.
                    asset.name = type.Name;
                }
                g_Assets[type] = asset;
            }
            return asset;
        }

        // Portraits index their part lists: the plainest working set is one blank sprite and one colour per part, and the
        // 16 skin tones that old saves' portraits may use.
        static void FillPortraitParts(PortraitDataScriptableObject data, Component owner, GameObject holder)
        {
            // Made through MakeBlank, so the sprite is the one cached Sprite asset, shared with
            // every other Sprite field.
            Sprite blank = (Sprite)MakeBlank(typeof(Sprite), owner, holder, "m_Sprite", 0);
            foreach (FieldInfo f in typeof(PortraitDataScriptableObject).GetFields())
            {
                // Relies on FillFields, run just before for a game type, having replaced null
                // lists. A list that already has entries is left as it is.
                if (f.FieldType == typeof(List<Sprite>) && ((List<Sprite>)f.GetValue(data)).Count == 0)
                {
                    ((List<Sprite>)f.GetValue(data)).Add(blank);
                }
                else if (f.FieldType == typeof(List<Color>) && ((List<Color>)f.GetValue(data)).Count == 0)
                {
                    ((List<Color>)f.GetValue(data)).Add(Color.white);
                }
            }
            // Tops the skin tones up with white until there are 16; a longer list is kept.
            while (data.m_SkinTones.Count < 16)
            {
                data.m_SkinTones.Add(Color.white);
            }
        }

        /// <summary>
        /// Maps abstract UI bases to a component that can be added: TMP_Text to TextMeshProUGUI,
        /// Graphic and MaskableGraphic to Image, and Selectable to Button. Other abstract types and
        /// the bare Component, Behaviour and MonoBehaviour give null; any other type is used as it
        /// is.
        /// </summary>
        static Type ConcreteComponent(Type type)
        {
            if (type == typeof(TMP_Text))
            {
                return typeof(TextMeshProUGUI);
            }
            if (type == typeof(Graphic) || type == typeof(MaskableGraphic))
            {
                return typeof(Image);
            }
            if (type == typeof(Selectable))
            {
                return typeof(Button);
            }
            if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
            {
                return null;
            }
            return type;
        }

        static GameObject NewChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            // false keeps the local position, rotation and scale instead of the world placement.
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        // A prefab asset: kept under an inactive holder, out of the live scene, with a Button and a label as list entries have.
        static GameObject MakePrefab(string ownerType, string fieldName)
        {
            string entryName;
            // The owner's own entry wins; the *.field wildcard, used only for m_PaddingPrefab, is
            // the fallback.
            if (!g_PrefabEntries.TryGetValue(ownerType + "." + fieldName, out entryName))
            {
                g_PrefabEntries.TryGetValue("*." + fieldName, out entryName);
            }
            // Named after the entry class, or else after the field without m_ and Prefab: an
            // unlisted m_OfferPrefab would give Offer. Each call builds a new prefab, even for
            // fields that name the same entry class.
            GameObject prefab = new GameObject(entryName ?? fieldName.Substring(2).Replace("Prefab", ""));
            prefab.transform.SetParent(g_PrefabHolder.transform, false);
            NewChild(prefab, "Label").AddComponent<TextMeshProUGUI>();
            prefab.AddComponent<Button>();
            Type entryType = entryName != null ? GameType(entryName) : null;
            if (entryType != null)
            {
                // The entry is filled at depth 1 with the prefab as holder. Then every game
                // component in the prefab, inactive ones included, has its held texts moved into
                // their holders.
                Component entry = prefab.AddComponent(entryType);
                Fill(entry, prefab, 1);
                foreach (MonoBehaviour part in prefab.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    if (part.GetType().Assembly == g_Game)
                    {
                        PutInHolders(part);
                    }
                }
            }
            return prefab;
        }

        // Scene wiring that the saved scene holds: button labels under their buttons, option buttons calling their container.
        static void WireScene(GameObject root)
        {
            // Visits every game component under the root, active or not, in three passes: move
            // held parts into their holders, put Button labels under their buttons, and connect
            // the listed option containers. Containers themselves also get WireOptions.
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb.GetType().Assembly != g_Game)
                {
                    continue;
                }
                PutInHolders(mb);
                foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.FieldType != typeof(Button))
                    {
                        continue;
                    }
                    Button button = (Button)f.GetValue(mb);
                    foreach (string suffix in new[] { "Text", "Label" })
                    {
                        // A Button field m_X pairs with a component field m_XText or m_XLabel,
                        // public or private. The label's transform moves under the button unless
                        // it is already there.
                        FieldInfo label = mb.GetType().GetField(f.Name + suffix, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (button != null && label != null && typeof(Component).IsAssignableFrom(label.FieldType))
                        {
                            Component text = (Component)label.GetValue(mb);
                            if (text != null && text.transform.parent != button.transform)
                            {
                                text.transform.SetParent(button.transform, false);
                            }
                        }
                    }
                }
                // Only public fields are checked here, so g_OptionCallbacks can name only public
                // container fields.
                foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    string handler;
                    // One container or an array of them (TravelScreen.m_Options)
                    TripleButtonOptionsContainer[] containers = f.GetValue(mb) as TripleButtonOptionsContainer[]
                        ?? new[] { f.GetValue(mb) as TripleButtonOptionsContainer };
                    // For a field that is neither kind, the single-element array holds null and is
                    // skipped.
                    foreach (TripleButtonOptionsContainer container in containers)
                    {
                        if (container != null && g_OptionCallbacks.TryGetValue(mb.GetType().Name + "." + f.Name, out handler))
                        {
                            // A handler taking an int is given the option picked (GamePlanScreen.ShowTechniquesList)
                            MethodInfo method = mb.GetType().GetMethod(handler, Type.EmptyTypes) ?? mb.GetType().GetMethod(handler, new[] { typeof(int) });
                            // screen and the foreach variable container are fresh in each
                            // iteration. Each listener therefore invokes its own screen's handler
                            // with its own container's m_CurrentSelected, read at click time.
                            MonoBehaviour screen = mb;
                            container.m_CallBack.AddListener(() => method.Invoke(screen, method.GetParameters().Length == 0 ? null : new object[] { container.m_CurrentSelected }));
                        }
                    }
                }
                TripleButtonOptionsContainer options = mb as TripleButtonOptionsContainer;
                if (options != null)
                {
                    WireOptions(options);
                }
            }
        }

        // Moves the texts and objects of g_HeldBy into their holders, in the owner and in its arrays of plain classes (PerkSetup).
        static void PutInHolders(object owner)
        {
            // Only public fields are read. A listed field moves under its holder's transform, and
            // a Component[] value moves element by element. Chains hold because a move carries the
            // whole subtree: FighterHeader.m_NextFight goes into m_NextFightHolder, which itself
            // goes into m_ImportantInfoBacking.
            foreach (FieldInfo f in owner.GetType().GetFields())
            {
                string holderName;
                object value = f.GetValue(owner);
                if (g_HeldBy.TryGetValue(owner.GetType().Name + "." + f.Name, out holderName))
                {
                    Transform to = TransformOf(owner.GetType().GetField(holderName).GetValue(owner));
                    foreach (object part in value as Component[] ?? new[] { value })
                    {
                        TransformOf(part).SetParent(to, false);
                    }
                }
                else if (value is Array && IsPlainSerializable(f.FieldType.GetElementType()))
                {
                    foreach (object element in (Array)value)
                    {
                        PutInHolders(element);
                    }
                }
            }
        }

        /// <summary>
        /// Accepts a GameObject or a component, since a holder field may be either.
        /// </summary>
        static Transform TransformOf(object o)
        {
            return o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
        }

        /// <summary>
        /// Turns each colour component's object into an option button, reusing a Button already
        /// there, and names it "&lt;container&gt; option N", counting from 1. A click calls
        /// SelectButton with the option's index, and the text at the same index, when present,
        /// moves onto the button.
        /// </summary>
        static void WireOptions(TripleButtonOptionsContainer options)
        {
            for (int i = 0; i < options.m_ButtonColourComponents.Length; ++i)
            {
                GameObject go = options.m_ButtonColourComponents[i].gameObject;
                go.name = options.name + " option " + (i + 1);
                Button button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
                // A copy per iteration: the lambda would otherwise capture the one loop variable
                // i, and every option would select the final index.
                int index = i;
                button.onClick.AddListener(() => options.SelectButton(index));
                if (i < options.m_ButtonText.Length && options.m_ButtonText[i] != null)
                {
                    options.m_ButtonText[i].transform.SetParent(go.transform, false);
                }
            }
        }

        // The tutorial's scene data: a pop-up (term Tutorial/<Stage>) and a header (Tutorial/Header_<Stage>) for every stage,
        // the pointer where the code sets its target, and the help text tag of each screen (ScreenHelp/<ScreenClass>).
        static readonly KeyValuePair<TutorialStage, EScreen>[] g_StagePointers =
        {
            new KeyValuePair<TutorialStage, EScreen>(TutorialStage.Start, EScreen.MAIN),
            new KeyValuePair<TutorialStage, EScreen>(TutorialStage.Recruit_Screen, EScreen.PROSPECT_LIST),
            new KeyValuePair<TutorialStage, EScreen>(TutorialStage.Travel, EScreen.FIGHT_OFFERS),
            new KeyValuePair<TutorialStage, EScreen>(TutorialStage.HireCoach_Main, EScreen.MAIN),
            new KeyValuePair<TutorialStage, EScreen>(TutorialStage.CoachList, EScreen.AVAILABLE_COACHES_LIST),
            new KeyValuePair<TutorialStage, EScreen>(TutorialStage.RecruitSecondFighter_Main, EScreen.MAIN),
            new KeyValuePair<TutorialStage, EScreen>(TutorialStage.RecruitSecondFighter_LeagueOffersScreen, EScreen.LEAGUE_CONTRACT),
            new KeyValuePair<TutorialStage, EScreen>(TutorialStage.RecruitSecondFighter_Travel, EScreen.FIGHT_OFFERS),
            new KeyValuePair<TutorialStage, EScreen>(TutorialStage.SponsorFighter_Main, EScreen.MAIN),
            new KeyValuePair<TutorialStage, EScreen>(TutorialStage.SponsorFighter_Sponsors, EScreen.SPONSORS),
        };

        /// <summary>
        /// Fills the tutorial tables the code reads, the pointer arrows, each screen's help tag,
        /// the credits' terms and the game plan's help tags. It runs after Fill, so the credits
        /// array and its entries already exist.
        /// </summary>
        static void SetTutorialData()
        {
            TutorialManager tutorial = SceneObject<TutorialManager>();
            List<TutorialManager.StageTextTags> modals = new List<TutorialManager.StageTextTags>();
            List<TutorialManager.StageHeaderTag> headers = new List<TutorialManager.StageHeaderTag>();
            // Covers every stage from Intro up to but not including FINISHED: Travel gets the
            // modal tag Travel and the header tag Header_Travel.
            for (TutorialStage stage = TutorialStage.Intro; stage < TutorialStage.FINISHED; ++stage)
            {
                modals.Add(new TutorialManager.StageTextTags { m_MinStage = stage, m_ModalTag = stage.ToString() });
                headers.Add(new TutorialManager.StageHeaderTag { m_Stage = stage, m_TitleTag = "HeaderTitle", m_Tag = "Header_" + stage });
            }
            tutorial.m_StageModalInfo = modals.ToArray();
            tutorial.m_StageHeaders = headers.ToArray();

            List<TutorialManager.StagePointer> pointers = new List<TutorialManager.StagePointer>();
            foreach (KeyValuePair<TutorialStage, EScreen> pair in g_StagePointers)
            {
                // Every listed stage points Down, on the one screen its pair names.
                pointers.Add(new TutorialManager.StagePointer { m_Pointer = TutorialPointer.Down, m_Stage = pair.Key, m_ScreenValidOn = pair.Value });
            }
            tutorial.m_StagePointers = pointers.ToArray();

            // One arrow per TutorialPointer direction, hidden until the tutorial points with it
            TutorialPointerControl pointerControl = SceneObject<TutorialPointerControl>();
            // One arrow per TutorialPointer value, at index i cast to the enum, so the arrow for
            // Down is named PointerDown when Down's value is its index.
            pointerControl.m_Pointers = new TutorialPointerControl.PointerInfo[Enum.GetValues(typeof(TutorialPointer)).Length];
            for (int i = 0; i < pointerControl.m_Pointers.Length; ++i)
            {
                GameObject arrow = NewChild(pointerControl.transform.GetChild(0).gameObject, "Pointer" + (TutorialPointer)i);
                arrow.SetActive(false);
                pointerControl.m_Pointers[i] = new TutorialPointerControl.PointerInfo { m_Object = arrow, m_Transform = (RectTransform)arrow.transform };
            }

            foreach (KeyValuePair<Type, Component> pair in g_SceneObjects)
            {
                ScreenBaseComponent screen = pair.Value as ScreenBaseComponent;
                if (screen != null)
                {
                    // The tag is the screen's class name: the GymScreen root gets GymScreen.
                    screen.m_HelpTextTag = pair.Key.Name;
                }
            }
            // The credits' two entries (terms Credits/Name<N>, Credits/Twitter<N>)
            CreditsScreen credits = SceneObject<CreditsScreen>();
            for (int i = 0; i < credits.m_Credits.Length; ++i)
            {
                // Index 0 gets Credits/Name1 and Credits/Twitter1.
                credits.m_Credits[i].m_Name = "Credits/Name" + (i + 1);
                credits.m_Credits[i].m_Twitter = "Credits/Twitter" + (i + 1);
            }
            GamePlanScreen gamePlan = SceneObject<GamePlanScreen>();
            gamePlan.m_HelpText = new[] { "GamePlanScreen_Intensity", "GamePlanScreen_Style", "GamePlanScreen_Techniques" };
        }

        // The buttons over every screen: help ("i"), share, and the tutorial header's "+" that shows the stage's message again.
        static void WireOverlayButtons()
        {
            HelpButtonControl help = SceneObject<HelpButtonControl>();
            help.m_Button.name = "HelpButton";
            // m_Button is a plain GameObject, so a Button is added to it. ScreenFlowManager's
            // instance is looked up at click time, not when wiring.
            help.m_Button.AddComponent<Button>().onClick.AddListener(() => Singleton<ScreenFlowManager>.Instance.ShowHelp());

            ScreenshotButtonVisibility share = SceneObject<ScreenshotButtonVisibility>();
            TakeAndShareScreenShotsBase shots = SceneObject<TakeAndShareScreenShotsAndroid>();
            // The share button is a new child of the share control's Panel and calls the
            // screenshot root through its base type.
            NewChild(share.transform.GetChild(0).gameObject, "ShareButton").AddComponent<Button>().onClick.AddListener(shots.RequestScreenShot);

            // The rating window: its store address, message and three answers
            RatingModal rating = SceneObject<RatingModal>();
            rating.m_GoogleAppAddress = "https://play.google.com/store/apps/details?id=com.quarerex.mmamanager";
            GameObject ratingPanel = rating.transform.GetChild(0).gameObject;
            I2.Loc.LocUtils.SetTranslatedStringOnUI(NewChild(ratingPanel, "Message").AddComponent<TextMeshProUGUI>(), "RatingModalMessage");
            // Each answer is a button named after its term and labelled with it.
            LabelledButton(ratingPanel, "RatingModalRateNow", rating.RateNow);
            LabelledButton(ratingPanel, "RatingModalLater", rating.RateLater);
            LabelledButton(ratingPanel, "RatingModalNever", rating.RateNever);

            // The update notes: their text, page buttons and close
            UpdateNotesModal notes = SceneObject<UpdateNotesModal>();
            I2.Loc.LocUtils.SetTranslatedStringOnUI(notes.m_UpdateText, "UpdateNotesText");
            notes.m_PreviousPageButton.AddComponent<Button>().onClick.AddListener(notes.PrevPage);
            notes.m_NextPageButton.AddComponent<Button>().onClick.AddListener(notes.NextPage);
            // The close button sits on the notes' Panel and hides the window.
            LabelledButton(notes.transform.GetChild(0).gameObject, "Confirm", notes.Hide);

            // The objective-complete window closes with its button
            ObjectiveCompleteModal objective = SceneObject<ObjectiveCompleteModal>();
            // Under m_ModalObject, which GatherContent filled and HideModals deactivates, so the
            // button shows and hides with the window.
            LabelledButton(objective.m_ModalObject, "Confirm", objective.HideModal);

            // The header is saved hidden; TutorialHeader.Show activates it
            TutorialHeader header = SceneObject<TutorialHeader>();
            header.m_Holder.SetActive(false);
            // Reuses a Button already on the plus object; otherwise one is added.
            Button plus = header.m_PlusButton.GetComponent<Button>() ?? header.m_PlusButton.AddComponent<Button>();
            plus.onClick.AddListener(header.ShowInfoModal);
        }

        // The feed's one button, labelled by m_ButtonText ("Next" / "Confirm"), closes it; each dilemma option button picks its option.
        static void WireEventButtons()
        {
            TweetWindow tweets = SceneObject<TweetWindow>();
            // The button is made beside the text, then the text moves into it, so the label keeps
            // its place and sits on the button.
            GameObject button = NewChild(tweets.m_ButtonText.transform.parent.gameObject, "FeedButton");
            tweets.m_ButtonText.transform.SetParent(button.transform, false);
            button.AddComponent<Button>().onClick.AddListener(tweets.HideModal);

            DilemmaScreen dilemma = SceneObject<DilemmaScreen>();
            // The happiness slider shows only a fighter's dilemma (the code sets it for a fighter speaker alone)
            dilemma.m_FighterOnlyObjects = new[] { dilemma.m_HappinessSlider.gameObject };
            for (int i = 0; i < dilemma.m_Buttons.Length; ++i)
            {
                DilemmaScreen.ButtonData option = dilemma.m_Buttons[i];
                // Each option's label moves onto its button; the three options come from
                // g_ArrayLengths.
                option.m_Label.transform.SetParent(option.m_Button.transform, false);
                int index = i;
                // A copy per iteration, so option i calls SelectOption(i).
                option.m_Button.AddComponent<Button>().onClick.AddListener(() => dilemma.SelectOption(index));
            }
        }

        // The investment screen's loan button, and its two social buttons with their label and amount on them.
        static void WireInvestmentButtons()
        {
            InvestmentScreen investment = SceneObject<InvestmentScreen>();
            investment.m_LoanButton.onClick.AddListener(investment.ShowLoanScreen);
            // The three arrays are read side by side: the follow button gets its term and
            // FollowForCash, and the video button gets its term and WatchVideoForCash.
            SocialButton[] social = { investment.m_SocialFollow, investment.m_VideoWatch };
            string[] terms = { "InvestmentScreenSocialFollow", "InvestmentScreenVideoWatch" };
            UnityEngine.Events.UnityAction[] actions = { investment.FollowForCash, investment.WatchVideoForCash };
            for (int i = 0; i < social.Length; ++i)
            {
                social[i].m_Button.onClick.AddListener(actions[i]);
                AddLabel(social[i].m_Button.gameObject, terms[i]);
                social[i].m_Amount.transform.SetParent(social[i].m_Button.transform, false);
            }
        }

        // The fight night screens as the scene holds them: one poster, the tale of the tape's stat bars (the three
        // offence/defence pairs and fitness), the round screen's commentary lines and its 0..1 health and cardio bars,
        // and the round event options' labels on their buttons.
        static void LayOutFightScreens()
        {
            // One poster prefab, built through the m_Posters entry, which carries an
            // EventPosterLayout.
            SceneObject<EventPosterScreen>().m_Posters.Add(MakePrefab("EventPosterScreen", "m_Posters"));

            TaleOfTheTapeScreen tape = SceneObject<TaleOfTheTapeScreen>();
            GameObject panel = tape.transform.GetChild(0).gameObject;
            EFighterStats[] offence = { EFighterStats.StrikingOffensive, EFighterStats.WrestlingOffensive, EFighterStats.GrapplingOffensive };
            EFighterStats[] defence = { EFighterStats.StrikingDefensive, EFighterStats.WrestlingDefensive, EFighterStats.GrapplingDefensive };
            for (int i = 0; i < offence.Length; ++i)
            {
                // The arrays are paired by index: StrikingOffensive goes with StrikingDefensive in
                // a bar named StrikingOffensive, and wrestling and grappling follow likewise.
                tape.m_DoubleStatBars.Add(new DoubleStatsHolder { m_OffStat = offence[i], m_DefStat = defence[i], m_Bar = StatBar(panel, offence[i].ToString()) });
            }
            // Fitness is one bar of both fighters' values: it has no second slider (TaleOfTheTapeScreen gives that one zeros)
            StatComparisonSlider fitness = StatBar(panel, "Fitness");
            // Removes the slider and both value texts that Fill made for m_OffenseOpp; the field
            // is cleared after.
            foreach (Component part in new Component[] { fitness.m_OffenseOpp.m_Slider, fitness.m_OffenseOpp.m_ValuePF, fitness.m_OffenseOpp.m_ValueOpp })
            {
                Object.Destroy(part.gameObject);
            }
            fitness.m_OffenseOpp = null;
            tape.m_SingleStatBars.Add(new SingleStatsHolder { m_Stat = EFighterStats.Fitness, m_Bar = fitness });

            RoundScreen round = SceneObject<RoundScreen>();
            foreach (GameObject line in round.m_CommentatorObjects)
            {
                // Each commentator line gets an InRoundLine, filled at depth 1 with the line
                // itself as holder.
                Fill(line.AddComponent<InRoundLine>(), line, 1);
            }
            foreach (RoundScreen.FighterSetup fighter in round.m_FighterSetup)
            {
                // Cleared here, before SetSliderRanges runs, which gives m_MaxValue only to
                // sliders that still have the flag set.
                fighter.m_Health.m_UseZeroToHundred = false;
                fighter.m_Cardio.m_UseZeroToHundred = false;
            }
            foreach (RoundEventModal.ButtonData option in round.m_EventModal.m_Buttons)
            {
                // Each event option's label moves onto its button.
                option.m_Label.transform.SetParent(option.m_Button.transform, false);
            }
            // The event's timer runs down its full length (the balance data's seconds), however far it has to go
            round.m_EventModal.m_TimerSlider.m_ScaleDuration = false;
        }

        // List entries as their prefabs hold them: a sponsor's pay for each card placement, labelled; the label of an
        // empty cross-training slot; the reputation slider's number, written into its title's format; the perk list's.
        static void LayOutListEntries()
        {
            foreach (SponsorListEntry sponsor in g_PrefabHolder.GetComponentsInChildren<SponsorListEntry>(true))
            {
                for (int i = 0; i < sponsor.m_Amounts.Length; ++i)
                {
                    // Placement i is the enum value i: with the three amounts from g_ArrayLengths,
                    // amounts 0, 1 and 2 get placements 0, 1 and 2, each labelled with the
                    // placement's name.
                    sponsor.m_Amounts[i].m_CardPlacement = (ECardPlacement)i;
                    LabelBefore(sponsor.m_Amounts[i].m_Value, ((ECardPlacement)i).ToString());
                }
            }
            foreach (CrossTrainingInfoListEntry slot in g_PrefabHolder.GetComponentsInChildren<CrossTrainingInfoListEntry>(true))
            {
                AddLabel(slot.m_EmptySlotInfoHolder, "CrossTrainingEmptySlot");
            }
            foreach (ReputationSlider reputation in g_PrefabHolder.GetComponentsInChildren<ReputationSlider>(true))
            {
                NewChild(reputation.gameObject, "Number").AddComponent<UpdateNumberFromSlider>().m_Text = reputation.m_Title;
            }

            // A league offer's perk buttons open the perk list for their perk, whose first entry clears it
            LeagueContractOfferScreen offer = SceneObject<LeagueContractOfferScreen>();
            for (int i = 0; i < offer.m_PerkDisplay.Length; ++i)
            {
                int index = i;
                // A copy per iteration, so perk button i opens the list for perk i.
                offer.m_PerkDisplay[i].m_Button.onClick.AddListener(() => offer.OpenPerksButton(index));
            }
            // includeInactive true is needed because the prefab sits under the inactive holder;
            // the first text found, the prefab's Label, gets the no-perk term.
            I2.Loc.LocUtils.SetTranslatedStringOnUI(offer.m_RemovePerkListEntryPrefab.GetComponentInChildren<TextMeshProUGUI>(true), UI.ConstStrings.NO_PERK);
        }

        // Tabs whose buttons call the screen's handler for their tab, labelled with their terms; a screen with two tabs has no third.
        static void WireTabs()
        {
            ProspectsScreen prospects = SceneObject<ProspectsScreen>();
            // Tab finds the Button that WireOptions added during WireScene, so this must run after
            // that.
            Tab(prospects.m_Tabs, 0, "ProspectsScreenProspectsButton", prospects.PopulateProspects);
            Tab(prospects.m_Tabs, 1, "ProspectsScreenInjuredButton", prospects.PopulateInjured);
            ObjectivesScreen objectives = SceneObject<ObjectivesScreen>();
            Tab(objectives.m_Options, 0, "ObjectivesScreenCurrentButton", () => objectives.ShowCurrent(false));
            Tab(objectives.m_Options, 1, "ObjectivesScreenCompletedButton", objectives.ShowCompleted);
            ReputationScreen reputation = SceneObject<ReputationScreen>();
            Tab(reputation.m_Tabs, 0, reputation.m_GymButtonTag, reputation.ShowGym);
            Tab(reputation.m_Tabs, 1, reputation.m_LeagueButtonTag, reputation.ShowLeagues);
            // Index 2 exists when g_ArrayLengths gave the container's arrays length 3; objectives
            // and reputation hide it.
            objectives.m_Options.m_ButtonColourComponents[2].gameObject.SetActive(false);
            reputation.m_Tabs.m_ButtonColourComponents[2].gameObject.SetActive(false);

            // The fighter's Find sponsor button opens the sponsor list
            FighterDetailsScreen details = SceneObject<FighterDetailsScreen>();
            GameObject findSponsor = details.m_FindSponsorButton;
            // The find-sponsor object is a plain GameObject, so it gets a new Button and a label.
            findSponsor.AddComponent<Button>().onClick.AddListener(details.ShowSponsors);
            AddLabel(findSponsor, "FighterDetailsFindSponsor");
        }

        static void Tab(TripleButtonOptionsContainer tabs, int index, string term, UnityEngine.Events.UnityAction action)
        {
            tabs.m_ButtonColourComponents[index].GetComponent<Button>().onClick.AddListener(action);
            I2.Loc.LocUtils.SetTranslatedStringOnUI(tabs.m_ButtonText[index], term);
        }

        // The options' toggles: a touch flips one, which calls the screen's setter; each toggle and volume slider is labelled.
        static void WireOptionsScreen()
        {
            OptionsScreen options = SceneObject<OptionsScreen>();
            WireToggle(options.m_MetricToggle, "OptionsMetric", options.SetMetricMeasurement);
            WireToggle(options.m_EasyModeToggle, "OptionsEasyMode", options.SetEasyMode);
            WireToggle(options.m_ButtonSoundsToggle, "OptionsButtonSounds", options.SetButtonSounds);
            LabelBefore(options.m_MusicSlider, "OptionsMusic");
            LabelBefore(options.m_SFXSlider, "OptionsSFX");
        }

        static void WireToggle(Toggle toggle, string term, UnityEngine.Events.UnityAction<bool> setter)
        {
            // The setter receives the new isOn value.
            toggle.onValueChanged.AddListener(setter);
            // The added Button flips isOn, and a changed isOn raises onValueChanged, which calls
            // the setter.
            toggle.gameObject.AddComponent<Button>().onClick.AddListener(() => toggle.isOn = !toggle.isOn);
            AddLabel(toggle.gameObject, term);
        }

        // A label the scene shows just before a value the code sets.
        static void LabelBefore(Component value, string term)
        {
            TextMeshProUGUI label = NewChild(value.transform.parent.gameObject, "Label").AddComponent<TextMeshProUGUI>();
            // The label takes the value's index and pushes the value one place later: a value at
            // index 2 ends at 3, with its label at 2.
            label.transform.SetSiblingIndex(value.transform.GetSiblingIndex());
            I2.Loc.LocUtils.SetTranslatedStringOnUI(label, term);
        }

        // Sliders span the values the code gives them: stat bars 0..100 (GetStatForUI), a skill in progress 0..1000
        // (InProgressBadgeEntry), a reputation slider 0..m_MaxValue when it scales its 0..1 values up (the round screen's
        // health and cardio bars take 0..1 as they are).
        static void SetSliderRanges()
        {
            // The prefab holder and every scene root, searched with inactive objects included.
            List<GameObject> roots = new List<GameObject> { g_PrefabHolder };
            foreach (Component c in g_SceneObjects.Values)
            {
                roots.Add(c.gameObject);
            }
            foreach (GameObject root in roots)
            {
                List<Component> bars = new List<Component>(root.GetComponentsInChildren<StatSliderSingle>(true));
                bars.AddRange(root.GetComponentsInChildren<StatSliderDouble>(true));
                foreach (Component bar in bars)
                {
                    foreach (Slider slider in bar.GetComponentsInChildren<Slider>(true))
                    {
                        // Every Slider inside a single or double stat bar spans 0..100.
                        slider.maxValue = 100;
                    }
                }
                foreach (ReputationSlider slider in root.GetComponentsInChildren<ReputationSlider>(true))
                {
                    // Only sliders that scale up get m_MaxValue; a slider with the flag cleared
                    // keeps its range.
                    if (slider.m_UseZeroToHundred)
                    {
                        slider.MaxValue = slider.m_MaxValue;
                    }
                }
            }
            foreach (InProgressBadgeEntry skill in g_PrefabHolder.GetComponentsInChildren<InProgressBadgeEntry>(true))
            {
                // Only entries under the prefab holder are set here.
                skill.m_Slider.m_Slider.maxValue = 1000;
            }
        }

        // Sliders whose onValueChanged the scene wires to a handler of the screen holding them (a float handler gets the value).
        static readonly KeyValuePair<Type, string>[] g_SliderCallbacks =
        {
            new KeyValuePair<Type, string>(typeof(FighterSalaryNegotiationScreen), "m_Slider:UpdateFromSliderChange"),
            new KeyValuePair<Type, string>(typeof(LeagueContractOfferScreen), "m_FightsSlider:FightSliderMoved"),
            new KeyValuePair<Type, string>(typeof(LeagueContractOfferScreen), "m_MoneySlider:MoneySliderMoved"),
        };

        static void WireSliders()
        {
            foreach (KeyValuePair<Type, string> pair in g_SliderCallbacks)
            {
                // m_Slider:UpdateFromSliderChange splits into the slider field and the handler
                // method, both public and looked up on the screen class.
                string[] names = pair.Value.Split(':');
                // The screen must be a root, because the indexer throws when its class was not
                // built.
                Component screen = g_SceneObjects[pair.Key];
                Slider slider = (Slider)pair.Key.GetField(names[0]).GetValue(screen);
                MethodInfo method = pair.Key.GetMethod(names[1]);
                // The handler gets the slider's value only if it takes a parameter.
                slider.onValueChanged.AddListener(value => method.Invoke(screen, method.GetParameters().Length == 0 ? null : new object[] { value }));
            }
        }

        static StatComparisonSlider StatBar(GameObject parent, string name)
        {
            // The bar is a new child of parent, filled at depth 1 with its own object as holder.
            StatComparisonSlider bar = NewChild(parent, name).AddComponent<StatComparisonSlider>();
            Fill(bar, bar.gameObject, 1);
            return bar;
        }

        // The scene's own asset for female portraits, which always have hair (Portrait draws a female's hair unconditionally).
        static void SetFemalePortraitData()
        {
            PortraitGeneration portraits = SceneObject<PortraitGeneration>();
            // MakeBlank shares one cached PortraitDataScriptableObject among every field of that
            // type, so the change is made on a copy that is assigned back to the female field
            // alone.
            PortraitDataScriptableObject female = Object.Instantiate(portraits.m_FemalePortraitData);
            female.m_ChanceOfHair = 1f;
            portraits.m_FemalePortraitData = female;
        }

        static void LabelledButton(GameObject parent, string term, UnityEngine.Events.UnityAction action)
        {
            // The button object is named after its term.
            GameObject go = NewChild(parent, term);
            go.AddComponent<Button>().onClick.AddListener(action);
            AddLabel(go, term);
        }

        // A label on an object, showing a term's text.
        static void AddLabel(GameObject parent, string term)
        {
            I2.Loc.LocUtils.SetTranslatedStringOnUI(NewChild(parent, "Label").AddComponent<TextMeshProUGUI>(), term);
        }

        // The footer's labels sit on its buttons.
        static void WireFooter(FooterButtonsControl footer)
        {
            // Null when the FooterButtonsControl class was not built.
            if (footer == null)
            {
                return;
            }
            Button[] buttons = { footer.m_LHSButton, footer.m_LHSButtonFull, footer.m_RHSButton, footer.m_RHSButtonFull };
            List<FooterButtonsControl.ButtonToText> labels = new List<FooterButtonsControl.ButtonToText>();
            foreach (Button b in buttons)
            {
                // Null buttons are skipped, so m_ButtonToText may hold fewer than four pairs.
                if (b != null)
                {
                    FooterButtonsControl.ButtonToText item = new FooterButtonsControl.ButtonToText();
                    item.m_Button = b;
                    item.m_TextItem = NewChild(b.gameObject, "Label").AddComponent<TextMeshProUGUI>();
                    labels.Add(item);
                }
            }
            footer.m_ButtonToText = labels.ToArray();
        }

        // The new-gym screen's views, one per stage, as the scene lays them out.
        static void LayOutPlayerStartScreen(PlayerStartScreen start)
        {
            if (start == null)
            {
                return;
            }
            // The regions view has no field, so it is made here under the Panel and listed last
            // below.
            GameObject regionsView = NewChild(start.transform.GetChild(0).gameObject, "RegionsView");
            Parent(start.m_RegionsScrollListContentHolder, regionsView);
            Parent(start.m_ScrollListContentHolder, start.m_WeightClassView);
            Parent(start.m_CountriesScrollListContentHolder, start.m_CountriesView);
            // Eight lists from g_ArrayLengths, each in its own child CountriesScroll0 to
            // CountriesScroll7 of the countries view.
            for (int i = 0; i < start.m_CountriesLists.Length; ++i)
            {
                GameObject scrollRect = NewChild(start.m_CountriesView, "CountriesScroll" + i);
                Parent(start.m_CountriesLists[i], scrollRect);
            }
            Parent(start.m_StatesScrollListContentHolder, start.m_StatesView);
            Parent(start.m_StatesButtonHolder, start.m_MainView);
            Parent(start.m_GymNameField != null ? start.m_GymNameField.gameObject : null, start.m_MainView);
            Parent(start.m_SelectedCountryName != null ? start.m_SelectedCountryName.gameObject : null, start.m_MainView);
            Parent(start.m_SelectedStateName != null ? start.m_SelectedStateName.gameObject : null, start.m_StatesButtonHolder);
            // These arrays were filled earlier, a null one becoming empty, so the loops run only
            // over what Fill made.
            foreach (TextMeshProUGUI text in start.m_SelectedWeightClassName)
            {
                Parent(text.gameObject, start.m_MainView);
            }
            foreach (TextMeshProUGUI text in start.m_SelectedWeightClassDescription)
            {
                Parent(text.gameObject, start.m_MainView);
            }

            // views and stages are read side by side: WEIGHT_CLASS_SELECTION shows
            // m_WeightClassView and hides the main, countries, states and regions views.
            GameObject[] views = { start.m_MainView, start.m_WeightClassView, start.m_CountriesView, start.m_StatesView, regionsView };
            PlayerStartScreen.EScreenStage[] stages =
            {
                PlayerStartScreen.EScreenStage.GYM_NAME, PlayerStartScreen.EScreenStage.WEIGHT_CLASS_SELECTION,
                PlayerStartScreen.EScreenStage.COUNTRY_SELECTION, PlayerStartScreen.EScreenStage.STATE_SELECTION,
                PlayerStartScreen.EScreenStage.REGION_SELECTION,
            };
            start.m_StageVisibility = new PlayerStartScreen.VisibleForStage[views.Length];
            for (int i = 0; i < views.Length; ++i)
            {
                PlayerStartScreen.VisibleForStage vis = new PlayerStartScreen.VisibleForStage();
                vis.m_Stage = stages[i];
                vis.m_Visible = new[] { views[i] };
                List<GameObject> hidden = new List<GameObject>(views);
                // The copy without index i leaves the four other views to hide.
                hidden.RemoveAt(i);
                vis.m_Hidden = hidden.ToArray();
                start.m_StageVisibility[i] = vis;
            }
        }

        static void Parent(GameObject child, GameObject parent)
        {
            // A missing end makes the call do nothing, so absent fields do not stop the layout.
            if (child != null && parent != null)
            {
                child.transform.SetParent(parent.transform, false);
            }
        }

        // Modal windows are saved hidden: their canvas off, or their object inactive when they show by activating it.
        static void HideModals()
        {
            // The modals and the shared scroll list get their canvas disabled.
            // ObjectiveCompleteModal is taken out and hides its object instead, since
            // GatherContent moved its content into m_ModalObject.
            List<string> hidden = new List<string>(g_Modals);
            hidden.Add("SharedScrollListManager");
            hidden.Remove("ObjectiveCompleteModal");
            foreach (string name in hidden)
            {
                Type type = GameType(name);
                Component modal;
                if (type != null && g_SceneObjects.TryGetValue(type, out modal))
                {
                    // Each listed root was made with a canvas, as overlays and modals are.
                    modal.GetComponent<Canvas>().enabled = false;
                }
            }
            ObjectiveCompleteModal objective = SceneObject<ObjectiveCompleteModal>();
            if (objective != null && objective.m_ModalObject != null)
            {
                objective.m_ModalObject.SetActive(false);
            }
            foreach (string name in g_RoundModals)
            {
                Type type = GameType(name);
                if (type != null)
                {
                    // The round modals are not roots, so they are found by type among the built
                    // objects and deactivated.
                    foreach (Object modal in Object.FindObjectsOfType(type))
                    {
                        ((Component)modal).gameObject.SetActive(false);
                    }
                }
            }
        }

        static T SceneObject<T>() where T : Component
        {
            Component c;
            // Matches the exact type only, not a subclass; null when that class was not built.
            return g_SceneObjects.TryGetValue(typeof(T), out c) ? (T)c : null;
        }
    }
}
