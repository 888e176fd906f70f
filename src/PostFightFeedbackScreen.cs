/*
 * Shows the post-fight feedback screen and applies the fight's consequences. SetupScreen must run
 * first: it changes the fighter's happiness, the gym's reputation and the league's reputation, and
 * records one EffectsToShow entry per change. SetupLeagueFeedback and SetupFighterFeedback then
 * turn those lists into coloured effect lines and a randomly picked localised blurb. The stored
 * agreement and fighter info are kept so that the Confirm button's ProgressToNextScreen can route
 * to the drug-test, injury or cleanup flow. Hide clears the stored agreement and fighter info.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using I2.Loc;

public class PostFightFeedbackScreen : ScreenBaseComponent {
    /// <summary>
    /// Substituted as-is for the {event} placeholder when the fighter is in the local league,
    /// instead of "league name + event number".
    /// </summary>
    private const string LOCAL_EVENT_NAME = "LocalEventName";
    /// <summary>
    /// Serializable so that the widget references of each panel can be assigned in the Unity
    /// inspector; the same shape is used for both the league panel and the fighter panel.
    /// </summary>
    [System.Serializable]
    public class DisplayArea
    {
        public Image m_Portrait;
        public Portrait m_FighterPortrait;
        public TextMeshProUGUI m_Name;
        public TextMeshProUGUI m_Blurb;
        public TextMeshProUGUI m_EffectsText;
        public TextMeshProUGUI m_EffectsText2;

        /// <summary>
        /// Every widget is optional, so each null reference is skipped rather than throwing.
        /// </summary>
        public void SetVisible(bool b)
        {
            if (m_Portrait != null)
                m_Portrait.enabled = b;
            if (m_FighterPortrait != null)
                m_FighterPortrait.gameObject.SetActive(b);
            if (m_Name != null)
                m_Name.enabled = b;
            if (m_Blurb != null)
                m_Blurb.enabled = b;
            if (m_EffectsText != null)
                m_EffectsText.enabled = b;
        }
    }

    public class EffectsToShow
    {
        /// <summary>
        /// For example, a value of -0.5 gives m_Positive false and m_Valid true, while 0.0 gives
        /// m_Positive true but m_Valid false. SetEffectsOnEffectEntries then drops the zero entry
        /// from the displayed text.
        /// </summary>
        public EffectsToShow(TweetHelpers.EffectType effectType, float value)
        {
            m_Text = TweetHelpers.GetFormattedTweetEffect(effectType, value);
            m_Positive = (value >= 0.0f);
            m_Valid = !MathExtensions.AlmostEquals(value, 0.0f);
            m_EffectType = effectType;
        }

        public string m_Text;
        public bool m_Positive;
        public TweetHelpers.EffectType m_EffectType;
        public bool m_Valid;
    }

    public PalleteSwapComponent m_ColourReference;
    public DisplayArea m_League;
    public DisplayArea m_Fighter;

    public ColourPaletteType m_PositiveTextColour = ColourPaletteType.POSITIVE_TEXT;
    public ColourPaletteType m_NegativeTextColour = ColourPaletteType.NEGATIVE_TEXT;

    /// <summary>
    /// Set by SetupScreen and read later by the feedback helpers and by ProgressToNextScreen; Hide
    /// sets m_Agreement and m_FighterInfo back to null.
    /// </summary>
    BoutAgreement   m_Agreement;
    bool            m_WonFight;
    EFightResult    m_ResultType;
    PlayerFighterInfo m_FighterInfo;
    int             m_PerformanceBonusValue;

    /// <summary>
    /// Target width for the league logo; the height is derived from the sprite's aspect ratio in
    /// SetupLeagueFeedback.
    /// </summary>
    public Vector2	m_LeagueLogoSize	= new Vector2(100, 100);

    public override bool SubMenu {
        get { return true; }
    }

    public override bool ShowDefaultScreenHeader
    {
        get { return false; }
    }

    /// <summary>
    /// Applies happiness changes immediately through ModifyHappiness, but totals reputation changes
    /// and applies them once near the end. Calling this twice for the same fight applies every
    /// change twice. It must run before Show's content is meaningful and before
    /// ProgressToNextScreen.
    /// </summary>
    public void SetupScreen(BoutAgreement agreement, bool wonFight, EFightResult resultType, int performanceBonus, float fighterPopChange)
    {
        m_Agreement = agreement;
        m_WonFight = wonFight;
        m_ResultType = resultType;
        m_FighterInfo = PlayerData.GetFighter(m_Agreement.PlayersFighterID);
        m_PerformanceBonusValue = performanceBonus;

        List<EffectsToShow> leagueFightResults = new List<EffectsToShow>();
        List<EffectsToShow> gymFightResults = new List<EffectsToShow>();
        List<EffectsToShow> fighterFightResults = new List<EffectsToShow>();


        int fightersLeague = m_FighterInfo.CurrentLeague;
        float leagueRepChange = 0.0f;
        float gymRepChange = 0.0f;
        // A win adds one entry to each of the three lists. The displayed gym and league values are
        // the base amounts only; any performance bonus is added to the totals and listed as a
        // separate entry below.
        if (wonFight)
        {
            gymRepChange = BalanceDatabase.GetMiscBalanceFloat(1344348026, 0.5f);
            leagueRepChange = BalanceDatabase.GetMiscBalanceFloat(683928878, 0.5f);

            float oppHappinessChange = BalanceDatabase.GetMiscBalanceFloat(1541196117, 0.5f);
            m_FighterInfo.ModifyHappiness(oppHappinessChange);

            gymFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectWin, gymRepChange));
            leagueFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectWin, leagueRepChange));
            fighterFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectWin, oppHappinessChange));
        }
        else
        {
            // On a loss, gym reputation takes one of two amounts, depending on whether the fight
            // went to a judges' decision.
            if ((resultType == EFightResult.UnanimousDecision) || (resultType == EFightResult.SplitDecision))
            {
                gymRepChange = BalanceDatabase.GetMiscBalanceFloat(1126917697, -0.5f);
            }
            else
            {
                gymRepChange = BalanceDatabase.GetMiscBalanceFloat(-1275205819, -0.5f);
            }

            leagueRepChange = BalanceDatabase.GetMiscBalanceFloat(-273362927, -0.5f);

            float oppHappinessChange = BalanceDatabase.GetMiscBalanceFloat(532117706, -0.5f);
            m_FighterInfo.ModifyHappiness(oppHappinessChange);

            // For a decision loss, the league entry shows the combined value (base plus decision
            // modifier). The fighter entry likewise shows both happiness changes summed, even
            // though they are applied as two separate ModifyHappiness calls.
            if ((resultType == EFightResult.UnanimousDecision) || (resultType == EFightResult.SplitDecision))
            {
                float decisionLossLeagueMod = BalanceDatabase.GetMiscBalanceFloat(-32501302, -0.5f);
                leagueRepChange += decisionLossLeagueMod;
                leagueFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectLossDecision, leagueRepChange));

                float decisionLossOppHapMod = BalanceDatabase.GetMiscBalanceFloat(-1498565117, -0.5f);
                m_FighterInfo.ModifyHappiness(decisionLossOppHapMod);
                fighterFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectLossDecision, oppHappinessChange + decisionLossOppHapMod));
            }
            else
            {
                fighterFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectLoss, oppHappinessChange));
                leagueFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectLoss, leagueRepChange));
            }
            gymFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectLoss, gymRepChange));
        }

        // A performance bonus adds to both reputation totals and to happiness, and shows up as its
        // own entry in each list.
        bool performanceBonusApplied = (performanceBonus > 0);
        if (performanceBonusApplied)
        {
            float gymPerfBonusMod = BalanceDatabase.GetMiscBalanceFloat(-885914563, 0.3f);
            gymRepChange += gymPerfBonusMod;
            gymFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectPerfBonus, gymPerfBonusMod));

            float leaguePerfBonusMod = BalanceDatabase.GetMiscBalanceFloat(106444017, 0.5f);
            leagueRepChange += leaguePerfBonusMod;
            leagueFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectPerfBonus, leaguePerfBonusMod));

            float fighterPerfBonusMod = BalanceDatabase.GetMiscBalanceFloat(487906963, 0.5f);
            m_FighterInfo.ModifyHappiness(fighterPerfBonusMod);
            fighterFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectPerfBonus, fighterPerfBonusMod));
        }

        // A sponsor value of 0 is treated as having no sponsor, which costs happiness.
        if (m_FighterInfo.Sponsor == 0)
        {
            float noSponsorUnhappinessValue = BalanceDatabase.GetMiscBalanceFloat(-975613742, -0.5f);
            m_FighterInfo.ModifyHappiness(noSponsorUnhappinessValue);

            fighterFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectFighterHappinessNoSponsor, noSponsorUnhappinessValue));
        }

        // Travel happiness depends on the agreement's distance, travel option and accommodation
        // option. It is skipped when no travel data matches the distance.
        TravelDataItem travelData = BalanceDatabase.TravelData.GetTravelData(m_Agreement.TravelDistance);
        if (travelData != null)
        {
            float travelHappiness = travelData.GetHappiness(m_Agreement.TravelOption, m_Agreement.AccomodationOption);

            m_FighterInfo.ModifyHappiness(travelHappiness);
            fighterFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectFighterHappinessTravel, travelHappiness));
        }

        // IsHappyWithContractPercentage returns the happiness change through its out parameter,
        // and that change is applied only when the fighter is not happy.
        float pctHappinessChange = 0.0f;
        if (!m_FighterInfo.IsHappyWithContractPercentage(out pctHappinessChange))
        {
            m_FighterInfo.ModifyHappiness(pctHappinessChange);
            fighterFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectFighterHappinessContract, pctHappinessChange));
        }

        // Popularity is only displayed here, not applied; near-zero changes are skipped.
        if (!MathExtensions.AlmostEquals(0.0f, fighterPopChange))
        {
            fighterFightResults.Add(new EffectsToShow(TweetHelpers.EffectType.TweetEffectFighterPopularity, fighterPopChange));
        }

        // The reputation totals, including any performance bonus, are committed in one step each.
        // The league is read at the start so that the change targets the fighter's league at fight
        // time.
        PlayerData.ModifyGymReputation(gymRepChange);
        PlayerData.ModifyLeagueReputation(fightersLeague, leagueRepChange);

        SetupLeagueFeedback(leagueFightResults, gymFightResults);
        SetupFighterFeedback(fighterFightResults);

        // Runs last, after all feedback is built.
        PlayerData.ClearTempLocalOpponent();
    }

    /// <summary>
    /// Fills the league panel: its name, a logo scaled to a fixed width, a blurb chosen from the
    /// fight circumstances, and two effect blocks (league reputation, then gym reputation).
    /// </summary>
    void SetupLeagueFeedback(List<EffectsToShow> leagueRepEffects, List<EffectsToShow> gymRepEffects)
    {
        if (m_League != null)
        {
            string leaguename = BalanceDatabase.GetLeagueName(m_FighterInfo.CurrentLeague, false);

            LocUtils.SetTranslatedStringOnUI(m_League.m_Name, leaguename, false, false);

            if (m_League.m_Portrait != null)
            {
				// The logo sprite is looked up using the untranslated league name as the key.
				TweetWindow.MediaSprite media = Singleton<TweetWindow>.Instance.GetMediaSprite(leaguename);
				if(media != null)
				{
					media.ApplyTo(m_League.m_Portrait, 1.0f);
                    RectTransform rt = m_League.m_Portrait.GetComponent<RectTransform>();
                    if (rt != null)
                    {
                        // Width is fixed to m_LeagueLogoSize.x and height scales with it. For
                        // example, a 200x100 sprite gives scaleX = 100/200 = 0.5 and a sizeDelta
                        // of 100x50.
                        float scaleX = m_LeagueLogoSize.x / media.m_Size.x;
                        rt.sizeDelta = scaleX * media.m_Size; // retain the image's aspect ratio
                    }

				}

            } // if

            int fightTypeModID = 0;

            int leagueTier = BalanceDatabase.FightLeagues.GetTierForLeague(m_FighterInfo.CurrentLeague);
            bool isLocal = (m_FighterInfo.CurrentLeague == BalanceDatabase.GetLocalLeagueID());

            // The blurb is chosen by first match in this order: the losing-streak case (tier above
            // 1, no league fights remaining, streak at or above the balance threshold), then a
            // missed weight cut, then a performance bonus, then a decision, then any other result.
            // Within each case, local versus non-local and win versus loss select the tweet ID.
            if ((leagueTier > 1) &&
                    (m_FighterInfo.NumLeagueFightsRemaining == 0) &&
                    m_FighterInfo.History.LeagueLossStreak >= BalanceDatabase.GetMiscBalanceInt(1497725933, 2))
            {
                fightTypeModID = -1267525340;
            }
            else if (m_Agreement.PlayerFighterMissesWeight)
            {
                fightTypeModID = m_WonFight ? 1111441740 : 43907521;
            }
            else if (m_PerformanceBonusValue > 0)
            {
                if (isLocal)
                {
                    fightTypeModID = m_WonFight ? 1283103268 : -136806641;
                }
                else
                {
                    fightTypeModID = m_WonFight ? 1352208856 : 1037288195;
                }
            }
            else if ((m_ResultType == EFightResult.UnanimousDecision) || (m_ResultType == EFightResult.SplitDecision))
            {
                if (isLocal)
                {
                    fightTypeModID = m_WonFight ? -1135954145 : -243645304;
                }
                else 
                {
                    fightTypeModID = m_WonFight ? -233486573 : -243645304;
                }
            }
            else
            {
                if (isLocal)
                {
                    fightTypeModID = m_WonFight ? -1034609092 : 2087752305;
                }
                else
                {
                    fightTypeModID = m_WonFight ? -850491408 : -850491419;
                }
            }

            if (fightTypeModID != 0)
                SetTermOnBlurb(m_League.m_Blurb, fightTypeModID, false);

            SetEffectsOnEffectEntries(m_League.m_EffectsText, leagueRepEffects);
            SetEffectsOnEffectEntries(m_League.m_EffectsText2, gymRepEffects);
        } // if
    }

    /// <summary>
    /// Joins the valid entries with newlines, so a zero-valued entry leaves no blank line. For
    /// example, entries of +0.5, 0 and -0.3 give two lines: the first in the positive colour, the
    /// second in the negative colour. An empty or all-invalid list sets an empty string.
    /// </summary>
    void SetEffectsOnEffectEntries(TextMeshProUGUI effectsArea, List<EffectsToShow> effects)
    {
        if (effectsArea != null)
        {
            string effectsTextToShow = string.Empty;
            int numValidEffects = 0;
            for (int i = 0; i < effects.Count; ++i)
            {
                if (i < effects.Count)
                {
                    var effectToShow = effects[i];
                    if (effectToShow != null && effectToShow.m_Valid)
                    {
                        // A separator is added only before the second and later valid entries, so
                        // there is no trailing newline.
                        if (numValidEffects > 0)
                            effectsTextToShow += "\n";

                        string rawString = effectToShow.m_Text;
                        // Without a palette reference, the text is shown uncoloured.
                        if (m_ColourReference != null)
                        {
                            Color c = m_ColourReference.GetColour(effectToShow.m_Positive ? m_PositiveTextColour : m_NegativeTextColour);
                            rawString = rawString.WrapTextWithColorTags(c);
                        }

                        effectsTextToShow += rawString;
                        ++numValidEffects;
                    }
                }
            }

            LocUtils.SetTranslatedStringOnUI(effectsArea, effectsTextToShow);
        }
    }

    /// <summary>
    /// Picks at most one fighter-reaction blurb, by priority: missed weight, then unhappy contract,
    /// then no sponsor, then travel. Find only checks whether an entry exists, so an entry that was
    /// added with a zero value still selects its blurb. If none applies, the ID stays 0 and the
    /// whole panel is hidden.
    /// </summary>
    void SetupFighterFeedback(List<EffectsToShow> effects)
    {
        if (m_Fighter != null)
        {
            int fightTypeModID = 0;
            if (m_Agreement != null && m_Agreement.PlayerFighterMissesWeight)
            {
                fightTypeModID = 1455836397;
            }
            else
            {
                EffectsToShow unhappyContract = effects.Find(item => item.m_EffectType == TweetHelpers.EffectType.TweetEffectFighterHappinessContract);
                if (unhappyContract != null)
                {
                    fightTypeModID = 137869427;
                }
                else
                {
                    EffectsToShow noSponsor = effects.Find(item => item.m_EffectType == TweetHelpers.EffectType.TweetEffectFighterHappinessNoSponsor);
                    if (noSponsor != null)
                    {
                        fightTypeModID = -886649835;
                    }
                    else
                    {
                        EffectsToShow travelReaction = effects.Find(item => item.m_EffectType == TweetHelpers.EffectType.TweetEffectFighterHappinessTravel);

                        if (travelReaction != null)
                        {
                            bool isLocal = (m_FighterInfo.CurrentLeague == BalanceDatabase.GetLocalLeagueID());
                            if (travelReaction.m_Positive)
                            {
                                fightTypeModID = isLocal ? -1135708160 : -1397783372;
                            }
                            else
                            {
                                // For a negative travel reaction, cheap travel with cheap
                                // accommodation picks one of the two complaint sets at random
                                // (50/50). Cheap travel alone always uses the first set, and any
                                // other combination uses the second.
                                if (m_Agreement.TravelOption == ETravelCost.Cheap && m_Agreement.AccomodationOption == ETravelCost.Cheap)
                                {
                                    if (Random.value < 0.5f)
                                        fightTypeModID = (isLocal) ? -357296441 : 71926971;
                                    else
                                        fightTypeModID = (isLocal) ? 249988877 : 437199233;
                                }
                                else if (m_Agreement.TravelOption == ETravelCost.Cheap)
                                {
                                    fightTypeModID = (isLocal) ? -357296441 : 71926971;
                                }
                                else
                                {
                                    fightTypeModID = (isLocal) ? 249988877 : 437199233;
                                }
                            }
                        }
                    }
                }
            }

            // Visibility is set before filling, so a panel with no reaction stays hidden and keeps
            // no stale text.
            m_Fighter.SetVisible(fightTypeModID != 0);
            if (fightTypeModID != 0)
            {
                SetTermOnBlurb(m_Fighter.m_Blurb, fightTypeModID, true);
                SetEffectsOnEffectEntries(m_Fighter.m_EffectsText, effects);

                LocUtils.SetTranslatedStringOnUI(m_Fighter.m_Name, m_FighterInfo.NameFull);

                // The portrait is optional in the panel layout.
                if (m_Fighter.m_FighterPortrait != null)
                    m_Fighter.m_FighterPortrait.SetPortrait(m_FighterInfo.Fighter.GetPortraitData());
            }
        } // if
    }

    /// <summary>
    /// Builds the term key as a folder prefix plus a random tag for the tweet ID. It then fills
    /// placeholders from the current gym, league and fighter, and translates with the fighter's
    /// gender.
    /// </summary>
    void SetTermOnBlurb(TextMeshProUGUI blurb, int baseTerm, bool is_fighter)
    {
        if (blurb != null && baseTerm != 0)
        {
            string blurbTerm = ((is_fighter) ? ("TweetsFighters/") : ("TweetsLeagues/")) + BalanceDatabase.Tweets.GetRandomTextTagForTweet(baseTerm);
            if (blurbTerm != string.Empty)
            {
                var parameters = new List<Pair<string, string>>();
                parameters.Add(new Pair<string, string>("{gymName}", PlayerData.GymName));
                string leagueName = BalanceDatabase.GetLeagueNameTranslated(m_FighterInfo.CurrentLeague);
                parameters.Add(new Pair<string, string>("{leagueName}", leagueName));
                parameters.Add(new Pair<string, string>("{weightClass}", WeightClassNames.GetName(m_FighterInfo.Fighter.WeightClass)));
                parameters.Add(new Pair<string, string>("{fighterName}", m_FighterInfo.NameFull));
                // Local league events use the fixed LOCAL_EVENT_NAME; any other league uses its
                // translated name followed by the agreement's event number.
                if (BalanceDatabase.GetLocalLeagueID() == m_FighterInfo.CurrentLeague) // local
                {
                    parameters.Add(new Pair<string, string>("{event}", LOCAL_EVENT_NAME));
                }
                else
                {
                    parameters.Add(new Pair<string, string>("{event}", leagueName + " " + m_Agreement.EventNumber.ToString()));
                }

                // Uses the champion of the fighter's own league and weight class when there is
                // one. Otherwise it scans every non-local league and adds a {champion} pair for
                // each champion found in that weight class.
                Fighter champion = PlayerData.GetChampion(m_FighterInfo.CurrentLeague, m_FighterInfo.Fighter.WeightClass);
                if (champion != null)
                {
                    parameters.Add(new Pair<string, string>("{champion}", champion.NameFull));
                }
                else
                {
                    List<int> leagueIDs = BalanceDatabase.FightLeagues.Leagues.Keys.ToList();
                    foreach (int leagueID in leagueIDs)
                    {
                        if (leagueID != BalanceDatabase.FightLeagues.GetLocalLeagueID())
                        {
                            champion = PlayerData.GetChampion(leagueID, m_FighterInfo.Fighter.WeightClass);
                            if (champion != null)
                            {
                                parameters.Add(new Pair<string, string>("{champion}", champion.NameFull));
                            } // if found
                        } // if non local
                    } // foreach league
                } // if no champion

                string localisedText = LocUtils.GetTermTranslationWithParameters(blurbTerm, parameters, m_FighterInfo.IsFemaleFighter());
                LocUtils.SetTranslatedStringOnUI(blurb, localisedText);
            }
        } // if
    }

    public override void Show( EScreen screenReplacing ) {
        base.Show( screenReplacing );
    }

    /// <summary>
    /// Clears the opponent's generated Stats, then drops the stored references. It reads
    /// m_Agreement and m_FighterInfo first, so SetupScreen must have run before Hide.
    /// </summary>
    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);

        Fighter opponent = PlayerData.GetNonPlayerFighter(m_Agreement.OpponentID, m_FighterInfo.CurrentLeague, m_FighterInfo.Fighter.WeightClass);
        if (opponent != null)
        {
            opponent.Stats = null;
        }

        m_Agreement = null;
        m_FighterInfo = null;
    }

    /// <summary>
    /// Runs when Confirm is pressed. The player's own failed drug test takes precedence. Otherwise,
    /// the opponent may be caught; if so, that screen is shown and the method returns early, which
    /// skips the injury roll and cleanup. Otherwise, an injury either shows the injury screen or
    /// the flow goes straight to post-fight cleanup.
    /// </summary>
    void ProgressToNextScreen()
    {
        // Decremented on every path, before any branching.
        m_FighterInfo.DecrementNumSponsorFightsRemaining();

        if (m_Agreement.PlayerFighterFailedDrugTest)
        {
            Singleton<ScreenFlowManager>.Instance.ShowFailedDrugTestScreen(m_FighterInfo, m_Agreement, m_WonFight);
        }
        else
        {
            int leagueTier = BalanceDatabase.FightLeagues.GetTierForLeague(m_Agreement.LeagueID);

            TierBalanceData tierBalance = BalanceDatabase.TierBalance.GetTierBalanceData(leagueTier);

            // Rolled only against the tier's chance and never for tier 0. With a chance of 0.1,
            // for example, a roll of 0.07 catches the opponent and a roll of 0.5 does not.
            float onDrugsProb = Random.value;
            if (leagueTier > 0 && tierBalance != null && onDrugsProb <= tierBalance.ChanceOfOpponentBeingCaughtForPEDS)
            {
                Fighter opp = PlayerData.GetNonPlayerFighter(m_Agreement.OpponentID, m_Agreement.LeagueID, m_FighterInfo.Fighter.WeightClass);
                if (opp != null)
                {
                    // The opponent is wrapped in a PlayerFighterInfo so that the drug-test screen
                    // can show them. Stats are generated for the league's tier if Hide had cleared
                    // them.
                    PlayerFighterInfo oppFighterInfo = new PlayerFighterInfo(opp, 10);
                    oppFighterInfo.CurrentLeague = m_Agreement.LeagueID;
                    if (opp.Stats == null) opp.GenerateStats(BalanceDatabase.FightLeagues.GetTierForLeague(m_Agreement.LeagueID));

                    Singleton<ScreenFlowManager>.Instance.ShowFailedDrugTestScreen(oppFighterInfo, m_Agreement, m_WonFight);
                    return;
                }
            }

            // Minimum means no injury. A fighter who cannot be injured keeps Minimum and instead
            // uses up one fight of their protection counter.
            EInjuryBand injuryBand = EInjuryBand.Minimum;
            if (tierBalance != null && m_FighterInfo.CanBeInjured)
            {
                injuryBand = tierBalance.GetRandomInjuryForThisTier();
            }

            if (!m_FighterInfo.CanBeInjured)
            {
                m_FighterInfo.FightsCantBeInjured--;
            }

            // An injury resets the protection counter from balance data, so the following fights
            // cannot injure the fighter again until it runs down.
            if (injuryBand != EInjuryBand.Minimum)
            {
                m_FighterInfo.FightsCantBeInjured = BalanceDatabase.GetMiscBalanceInt(870584712, 1);

                Singleton<ScreenFlowManager>.Instance.ShowInjuryScreen(m_Agreement, injuryBand);
            }
            else
            {
                DoPostFightCleanupSteps(m_FighterInfo);
            }
        } // if valid
    }

    public override void SetupFooterButtons()
    {
        // Confirm is the only footer action; it drives all onward navigation through
        // ProgressToNextScreen.
        FooterButtonsControl.SetRHSButtonFull("Confirm", ProgressToNextScreen, ColourPaletteType.POSITIVE_BUTTON);
    }
}
