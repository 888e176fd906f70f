/*
 * Presents a dilemma about one fighter or coach and applies the option the player picks. Setup
 * must run first: it stores the dilemma and person IDs, then fills in the speaker area, the option
 * buttons and the body text from the dilemma's balance data. SelectOption later re-reads the same
 * dilemma and applies the happiness, reputation and training effects. It then sends a result
 * message through TweetHelpers from a coach or the fighter, performs any option-specific action,
 * and leaves for the main screen or a negotiation screen. m_PersonID holds a coach ID when
 * m_IsCoachDilemma is set and is looked up as a fighter otherwise.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using I2.Loc;
using UI;
using UI.Fighter;
using TMPro;
using UnityEngine.UI;

public class DilemmaScreen : ScreenBaseComponent
{
    public FighterHeader m_FighterHeader;
    public CoachHeader m_CoachHeader;

    public TextMeshProUGUI m_SpeakerName;
    public TextMeshProUGUI m_SpeakerType;

    public TextMeshProUGUI m_BodyText;

    public Portrait m_Portrait;
    public Image m_PortraitAlternative;

    public GameObject m_ReducedTrainingEffects;
    public TextMeshProUGUI m_TrainingEffectsText;

    public Color m_PositiveEffectColour = Color.green;
    public Color m_NegativeEffectColour = Color.red;

    public float m_MediaSpriteScale = 2.0f;

    /// <summary>
    /// One option button: its label and its button object. The array of these lines up by index
    /// with the dilemma's options.
    /// </summary>
    [System.Serializable]
    public class ButtonData
    {
        public TextMeshProUGUI m_Label;

        public GameObject m_Button;

        /// <summary>
        /// Translates the term with the supplied parameters, then replaces the {happiness} and
        /// {gymRep} placeholders with sign strings. Each sign is coloured with
        /// m_PositiveEffectColour for an effect of zero or more, and m_NegativeEffectColour below
        /// zero. An empty term skips the text and hides the button.
        /// </summary>
        public void SetLabel(DilemmaScreen screen, string lab, List<Pair<string, string>> textParams, float happinessEffect, float repEffect, bool effectsShowPercent)
        {
            if (lab != string.Empty)
            {
                string translation = I2.Loc.LocUtils.GetTermTranslationWithUntranslatedParameters(lab, textParams);

                string sign = TweetConstStrings.GetPlusOrMinus(happinessEffect);

                if (effectsShowPercent)
                {
                    // For percentage dilemmas, the happiness placeholder shows a percentage string
                    // of the effect instead of a plain sign. The reputation placeholder always
                    // shows a sign.
                    sign = I2.Loc.LocUtils.GetPercentageStringToOneDPFromZeroToOne(happinessEffect);
                }

                sign = Utils.WrapTextWithColorTags(sign, (happinessEffect >= 0) ? screen.m_PositiveEffectColour : screen.m_NegativeEffectColour);
                translation = translation.Replace("{happiness}", sign);

                sign = TweetConstStrings.GetPlusOrMinus(repEffect);
                sign = Utils.WrapTextWithColorTags(sign, (repEffect >= 0) ? screen.m_PositiveEffectColour : screen.m_NegativeEffectColour);
                translation = translation.Replace("{gymRep}", sign);

                I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Label, translation);
            }

            if (m_Button != null)
            {
                m_Button.SetActive(lab != string.Empty);
            }
        }
    }

    public ButtonData[] m_Buttons;

    /// <summary>
    /// An option term that marks its button slot as hidden.
    /// </summary>
    private const string HIDEBUTTON_STR = "HIDE_B";

    public ReputationSlider m_HappinessSlider;

    public GameObject[] m_FighterOnlyObjects; // Things that should only show when not a coach dialogue

    private int m_DilemmaID;
    private uint m_PersonID;
    /// <summary>
    /// The coach picked at random in SetupSpeakerInfo for a non-coach dilemma that needs a coach
    /// speaker. SelectOption reuses it so the result message comes from the same coach shown on
    /// screen.
    /// </summary>
    private uint m_RandomCoachID;
    private bool m_IsCoachDilemma;
    /// <summary>
    /// Passed to the body text and coach message lookups. It is only updated when a fighter is
    /// found for m_PersonID.
    /// </summary>
    private bool m_IsFemaleFighter;

    public override bool ShowDefaultScreenHeader { get { return false; } }

    /// <summary>
    /// A null dilemmaInfo leaves the screen unchanged. The IDs and flags are stored before the
    /// setup helpers run, because GetFighter, GetDilemma and GetCoach read them from the fields.
    /// </summary>
    public void Setup(EventManager.CurrentDilemma dilemmaInfo)
    {
        if (dilemmaInfo != null)
        {
            m_DilemmaID = dilemmaInfo.DilemmaID;
            m_PersonID = dilemmaInfo.PersonID;
            m_IsCoachDilemma = dilemmaInfo.CoachDilemma;

            PlayerFighterInfo fighter = GetFighter();
            if (fighter != null)
            {
                m_IsFemaleFighter = fighter.IsFemaleFighter();
            }
            
            Dilemma dil = GetDilemma();

            if (dil != null)
            {
                SetupSpeakerInfo(dil);
                SetupOptions(dil);
                SetupMainText(dil);
            }
        }
    }

    private Dilemma GetDilemma()
    {
        return BalanceDatabase.Dilemmas.GetDilemma(m_DilemmaID);
    }

    private PlayerFighterInfo GetFighter()
    {
        return PlayerData.GetFighter(m_PersonID);
    }

    /// <summary>
    /// A linear search of the player's coaches by ID; returns null when none matches.
    /// </summary>
    private Coach GetCoach(uint id)
    {
        List<Coach> coaches = PlayerData.Coaches;

        for (int i = 0; i < coaches.Count; i++)
        {
            if (coaches[i].ID == id)
            {
                return coaches[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Chooses one of three speaker layouts. If the dilemma needs a coach and the player has
    /// coaches, it shows a coach: the dilemma's own coach for coach dilemmas, otherwise a random
    /// one. If it needs a coach but there are none, it shows a random media outlet with its sprite.
    /// Otherwise it shows the fighter with the header and happiness slider. Fighter-only objects
    /// are visible only in the fighter case.
    /// </summary>
    private void SetupSpeakerInfo(Dilemma dil)
    {
        if (dil != null)
        {
            if (dil.RequireCoachSpeaker)
            {
                if (PlayerData.Coaches.Count > 0)
                {
                    Coach speaker = null;
                    if (m_IsCoachDilemma)
                    {
                        speaker = GetCoach(m_PersonID);
                    }
                    else
                    {
                        // The integer Random.Range excludes Count, so any existing coach can be
                        // chosen; its ID is kept for SelectOption.
                        speaker = PlayerData.Coaches[UnityEngine.Random.Range(0, PlayerData.Coaches.Count)];
                        if (speaker != null)
                        {
                            m_RandomCoachID = speaker.ID;
                        }
                    }

                    if (speaker != null)
                    {
                        SetPortraitData(speaker.GetPortraitData());

                        if (m_CoachHeader != null)
                        {
                            m_CoachHeader.SetCoach(speaker);
                        }

                        if (m_FighterHeader != null)
                        {
                            m_FighterHeader.SetActive(false);
                        }

                        LocUtils.SetTranslatedStringOnUI(m_SpeakerName, speaker.Name);
                        LocUtils.SetTranslatedStringOnUI(m_SpeakerType, "DilemmaCoach");
                    }
                }
                else
                {
                    if (m_CoachHeader != null)
                    {
                        m_CoachHeader.SetActive(false);
                    }

                    if (m_FighterHeader != null)
                    {
                        m_FighterHeader.SetActive(true);
                    }

                    // Passing null hides the portrait and shows the alternative image, which then
                    // receives the outlet sprite.
                    SetPortraitData(null);

                    string mediaOutlet = TweetHelpers.GetRandomMediaOutlet();

                    LocUtils.SetTranslatedStringOnUI(m_SpeakerName, mediaOutlet);

                    TweetWindow tweetWindow = Singleton<TweetWindow>.Instance;
                    if (m_PortraitAlternative != null && tweetWindow != null)
                    {
                        TweetWindow.MediaSprite mediaSprite = tweetWindow.GetMediaSprite(mediaOutlet);

                        if (mediaSprite != null)
                        {
                            mediaSprite.ApplyTo(m_PortraitAlternative, m_MediaSpriteScale);
                        }
                    }

                    if (m_SpeakerType != null)
                    {
                        m_SpeakerType.text = string.Empty;
                    }
                }

                SetFighterObjectsActive(false);
            }
            else
            {
                SetFighterObjectsActive(true);

                if (m_CoachHeader != null)
                {
                    m_CoachHeader.SetActive(false);
                }

                PlayerFighterInfo speaker = GetFighter();
                if (speaker != null)
                {
                    SetPortraitData(speaker.Fighter.GetPortraitData());

                    if (m_FighterHeader != null)
                    {
                        m_FighterHeader.SetFighter(speaker, true);
                    }

                    LocUtils.SetTranslatedStringOnUI(m_SpeakerName, speaker.NameFull);
                    LocUtils.SetTranslatedStringOnUI(m_SpeakerType, string.Empty);

                    if (m_HappinessSlider != null)
                    {
                        m_HappinessSlider.SetValues("RepScreenHappiness", speaker.Happiness);
                    }
                }
            }
        }
    }

    private void SetFighterObjectsActive(bool active)
    {
        if (m_FighterOnlyObjects != null)
        {
            for (int i = 0; i < m_FighterOnlyObjects.Length; i++)
            {
                m_FighterOnlyObjects[i].SetActive(active);
            }
        }
    }

    /// <summary>
    /// Exactly one of the two images is shown when both exist: the portrait when data is given, the
    /// alternative image when it is null.
    /// </summary>
    private void SetPortraitData(FighterPortraitData portrait)
    {
        if (m_Portrait != null)
        {
            if (portrait != null)
            {
                m_Portrait.SetPortrait(portrait, false);
            }

            m_Portrait.gameObject.SetActive(portrait != null);
        }

        if (m_PortraitAlternative != null)
        {
            m_PortraitAlternative.gameObject.SetActive(portrait == null);
        }
    }

    /// <summary>
    /// Collects named parameters for the gym, league, fighter and booked opponent. It then picks a
    /// random text tag from the dilemma's text category, prefixes it with the TweetsDilemmas folder
    /// and translates it. A missing fighter or booked fight simply leaves its parameters out.
    /// </summary>
    private void SetupMainText(Dilemma dil)
    {
        if (dil != null)
        {
            List<Pair<string, string>> textParams = new List<Pair<string, string>>();

            textParams.Add(new Pair<string, string>("gymName", PlayerData.GymName));

            PlayerFighterInfo fighter = GetFighter();
            if (fighter != null)
            {
                textParams.Add(new Pair<string, string>("leagueName", BalanceDatabase.GetLeagueName(fighter.CurrentLeague)));

                textParams.Add(new Pair<string, string>("fighterName", fighter.NameFull));
            }

            if (dil.RequireFightBooked)
            {
                BoutAgreement nextFight = PlayerData.GetBookedFightForFighter(m_PersonID);
                if (nextFight != null)
                {
                    textParams.Add(new Pair<string, string>("opponent", nextFight.GetOpponentName()));
                }
            }

            string textCategory = "TweetsDilemmas/" + BalanceDatabase.Tweets.GetRandomTextTagForTweet(dil.TextCategory);

            string bodyText = I2.Loc.LocUtils.GetTermTranslationWithParameters(textCategory, textParams, m_IsFemaleFighter);
            LocUtils.SetTranslatedStringOnUI(m_BodyText, bodyText);
        }
    }

    /// <summary>
    /// Returns a cost chosen by text category. Two specific categories each have their own balance
    /// entry. Any other category uses a third entry, or 0 when the fighter has the Nutritionist
    /// perk.
    /// </summary>
    private int GetOptionalCost(int textCat)
    {
        if (textCat == -1804891893)
        {
            return BalanceDatabase.GetMiscBalanceInt(962774441, 1000);
        }
        else if (textCat == 1692893843)
        {
            return BalanceDatabase.GetMiscBalanceInt(776746936, 5000);
        }
        else
        {
            PlayerFighterInfo info = GetFighter();

            if (info != null && info.HasPerk(EPerk.Nutritionist))
            {
                return 0;
            }

            return BalanceDatabase.GetMiscBalanceInt(-13115358, 1000);
        }
    }

    private void SetupOptions(Dilemma dil)
    {
        if (dil != null)
        {
            List<Pair<string, string>> textParams = new List<Pair<string, string>>();

            // The cost is filled in per dilemma so option labels can quote it through the
            // specialistCost parameter.
            textParams.Add(new Pair<string, string>("specialistCost", LocUtils.GetCostString(GetOptionalCost(dil.TextCategory))));
            textParams.Add(new Pair<string, string>("gymName", PlayerData.GymName));

            if (dil.RequireFightBooked)
            {
                BoutAgreement nextFight = PlayerData.GetBookedFightForFighter(m_PersonID);
                if (nextFight != null)
                {
                    textParams.Add(new Pair<string, string>("opponent", nextFight.GetOpponentName()));
                }
            }

            PlayerFighterInfo speaker = GetFighter();
            if(speaker != null)
            {
                textParams.Add(new Pair<string, string>("leagueName", BalanceDatabase.GetLeagueNameTranslated(speaker.CurrentLeague)));

               string nameString = speaker.Fighter.Name;

                // Random.Range(0, 6) returns 0 to 5. A result of 0 keeps the plain fighter name
                // and 1 to 5 pick another name form, so each of the six forms has an equal chance.
                switch (UnityEngine.Random.Range(0, 6))
                {
                    case 1:
                        nameString = speaker.Nickname;
                        break;
                    case 2:
                        nameString = speaker.NickNameAndLast;
                        break;
                    case 3:
                        nameString = speaker.NameFull;
                        break;
                    case 4:
                        nameString = speaker.Fighter.Forename;
                        break;
                    case 5:
                        nameString = speaker.Fighter.Surname;
                        break;
                }

                textParams.Add(new Pair<string, string>("fighterName", nameString));
            }

            // Only this category shows happiness as a percentage; it is also one of the two
            // categories with its own cost entry in GetOptionalCost.
            bool effectsShowsPercent = (dil.TextCategory == 1692893843);

            // Buttons beyond the dilemma's option count, or whose option is the hide term, get an
            // empty label and are hidden. For example, with 3 buttons and 2 options, the third
            // button is hidden.
            for (int i = 0; i < m_Buttons.Length; i++)
            {
                ButtonData data = m_Buttons[i];
                if (data != null)
                {
                    if (i < dil.Options.Length && dil.Options[i].m_Option != DilemmaScreen.HIDEBUTTON_STR)
                    {
                        if (dil.Options[i] != null)
                        {
                            data.SetLabel(this, dil.Options[i].m_Option, textParams, dil.Options[i].m_FighterHappinessEffect, dil.Options[i].m_RepEffect, effectsShowsPercent);
                        }
                    }
                    else
                    {
                        data.SetLabel(this, string.Empty, textParams, 0, 0, effectsShowsPercent);
                    }
                }
            }

            // For one text category, and only when a fighter is found, an extra panel names the
            // fighter whose training is reduced; every other dilemma hides the panel.
            if (dil.TextCategory == -74490940 && speaker != null)
            {
                Utils.SetObjectActive(m_ReducedTrainingEffects, true);

                List<Pair<string, string>> trainTextParams = new List<Pair<string, string>>();

                trainTextParams.Add(new Pair<string, string>("fighterName", speaker.NameFull));

                string trainingEffectsText = I2.Loc.LocUtils.GetTermTranslationWithParameters(m_TrainingEffectsFormat, trainTextParams, speaker.IsFemaleFighter());

                LocUtils.SetTranslatedStringOnUI(m_TrainingEffectsText, trainingEffectsText);
            }
            else
            {
                Utils.SetObjectActive(m_ReducedTrainingEffects, false);
            }
        }
    }

    /// <summary>
    /// The term for the reduced-training panel, translated with the fighterName parameter and the
    /// fighter's gender flag.
    /// </summary>
    public string m_TrainingEffectsFormat = "DilemmaReducedTrainingEffectsFormat";
    
    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);
    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);
    }

    public override void SetupFooterButtons()
    {
        // The footer is hidden, so the only way off this screen is to choose an option.
        FooterButtonsControl.Hide();
    }

    /// <summary>
    /// index is the button position, which matches the dilemma's option order. Steps run in this
    /// order: fighter effects, league reputation, the result message, then the option-specific
    /// action. The negotiation options return early and handle their own exit; everything else,
    /// including an out-of-range index, ends in Exit, which clears the active dilemma.
    /// </summary>
    public void SelectOption(int index)
    {
        Dilemma dil = GetDilemma();
        if (dil != null && dil.Options.Length > index)
        {
            Dilemma.OptionData option = dil.Options[index];
            if (option != null)
            {
                PlayerFighterInfo fighter = GetFighter();
                if (fighter != null)
                {
                    // For this dilemma, the option effect sets the happiness percentage directly
                    // instead of being added to it.
                    if (m_DilemmaID == EventManager.FIGHTER_UNHAPPY_DILEMMA)
                    {
                        fighter.RelationshipTracking.SetHappinessPercentage(option.m_FighterHappinessEffect);
                    }
                    else
                    {
                        fighter.ModifyHappiness(option.m_FighterHappinessEffect);
                    }

                    if (option.m_Option == ALLOW && dil.TextCategory == -74490940)
                    {
                        // For multiple fighters dilemmas, we can see this twice. So it should be cumulative
                        fighter.PercentReductionInTrainingEffectivenessThisMonth += BalanceDatabase.GetMiscBalanceFloat(1247021771, 0.1f);
                    }

                    // Agreeing to retire changes every player fighter's happiness by the option
                    // effect and then releases this fighter.
                    if (option.m_Option == RETIRAL_AGREE || option.m_Option == RETIRAL_SUGGESTED_AGREE)
                    {
                        PlayerData.ModifyAllPlayerFightersHappiness(option.m_FighterHappinessEffect);
                        PlayerData.ReleaseFighter(fighter);
                    }
                }

                // League reputation changes only when the dilemma asks for it and a fighter was
                // found; the change applies to that fighter's current league.
                if (dil.AffectLeagueRep && fighter != null)
                {
                    PlayerData.ModifyLeagueReputation(fighter.CurrentLeague, option.m_RepEffect);
                }

                // The result hash depends on the chosen option and selects the result message
                // text.
                int resultHash = dil.GetResultHash(index);

                if (m_IsCoachDilemma)
                {
                    Coach coach = GetCoach(m_PersonID);
                    if (coach != null)
                    {
                        string effectStr = string.Empty;
                        
                        // The effect string is left empty when the reputation effect is near zero.
                        if (!MathExtensions.AlmostEquals(option.m_RepEffect, 0.0f))
                        {
                            effectStr = TweetHelpers.GetFormattedTweetEffect(dil.AffectLeagueRep ? TweetHelpers.EffectType.TweetEffectLeagueRepGym : TweetHelpers.EffectType.TweetEffectTriggeredGym , option.m_RepEffect);
                        }

                        // A zero effect counts as positive.
                        bool isPositive = option.m_RepEffect >= 0;

                        TweetHelpers.CoachTweet(resultHash, coach, effectStr, isPositive, m_IsFemaleFighter);
                    }
                }
                else
                {
                   
                    string effectStr = string.Empty;

                    if (!MathExtensions.AlmostEquals(option.m_FighterHappinessEffect, 0.0f))
                    {
                        effectStr = TweetHelpers.GetFormattedTweetEffect(TweetHelpers.EffectType.TweetEffectFighterHappiness, option.m_FighterHappinessEffect);
                    }

                    bool isPositive = option.m_FighterHappinessEffect >= 0;

                    // A non-coach dilemma voiced by a coach replies from the coach picked in
                    // SetupSpeakerInfo, unless the dilemma asks for a fighter response. If that
                    // coach can no longer be found, no message is sent.
                    if (dil.RequireCoachSpeaker && !dil.FighterResponseTweet)
                    {
                        Coach coach = GetCoach(m_RandomCoachID);
                        if (coach != null)
                        {
                            TweetHelpers.CoachTweet(resultHash, coach, effectStr, isPositive, m_IsFemaleFighter);
                        }
                    }
                    else if (fighter != null)
                    {
                        TweetHelpers.FighterTweet(resultHash, fighter, effectStr, isPositive, null);
                    }
                }

                switch (option.m_Option)
                {
                    case "Specialist":
                        // Passing 0 as the category reaches the last branch of GetOptionalCost, so
                        // this charges that third entry, or nothing when the fighter has the
                        // Nutritionist perk.
                        PlayerData.Spend(EOutgoingsReason.FighterMedicalSpending, GetOptionalCost(0));

                        break;
                    case "CancelFight":
                        PlayerData.CancelNextFightForFighter(m_PersonID);
                        break;
                    case "ReleaseFighter":
                    case "LetFighterLeave":
                        PlayerData.ReleaseFighter(GetFighter());
                        break;
                    case IGNORE:
                        // Ignoring in this category rolls Random.value against a balance chance
                        // for the booked fight. The flag is only ever set to true here, never
                        // cleared.
                        if (dil.TextCategory == 305050294)
                        {
                            if (fighter != null)
                            {
                                BoutAgreement fight = PlayerData.GetBookedFightForFighter(m_PersonID);
                                if (fight != null)
                                {
                                    bool missesWeight = (UnityEngine.Random.value < BalanceDatabase.GetMiscBalanceFloat(1090149393, 1.0f));

                                    if (missesWeight)
                                    {
                                        fight.PlayerFighterMissesWeight = missesWeight;
                                    }
                                }
                            }
                        }
                        else if (dil.TextCategory == 65708660)
                        {
                            if (fighter != null)
                            {
                                BoutAgreement fight = PlayerData.GetBookedFightForFighter(m_PersonID);
                                if (fight != null)
                                {
                                    // The drug-test chance comes from the tier balance of the
                                    // booked fight's league.
                                    int tier = BalanceDatabase.FightLeagues.GetTierForLeague(fight.LeagueID);
                                    TierBalanceData balance = BalanceDatabase.TierBalance.GetTierBalanceData(tier);
                                    if (balance != null)
                                    {
                                        bool testFails = UnityEngine.Random.value < balance.ChanceOfBeingCaughtOnPEDs;

                                        if (testFails)
                                        {
                                            fight.PlayerFighterFailedDrugTest = testFails;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case "RetiralBribe":
                        PlayerData.Spend(EOutgoingsReason.FighterMedicalSpending, GetOptionalCost(dil.TextCategory));
                        break;
                    case "HappinessBribe":
                        // Uses the same balance entry as GetOptionalCost's percentage category,
                        // whatever category this dilemma has.
                        int bribeCost = BalanceDatabase.GetMiscBalanceInt(776746936, 5000);
                        PlayerData.Spend(EOutgoingsReason.FighterMedicalSpending, bribeCost);
                        break;
                    case "DilemmaNegotiate":
                        ExitForNegotiationScreen();
                        return;
                    case "DilemmaFighterNegotiateNoBonus":
                    case "DilemmaFighterNegotiate":
                        ExitForFighterNegotiationScreen();
                        return;
                    default:
                        break;
                }
            }
        }

        Exit();
    }

    /// <summary>
    /// Clears the active dilemma before changing screen.
    /// </summary>
    private void Exit()
    {
        PlayerData.ClearActiveDilemma();
        Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MAIN);
    }

    /// <summary>
    /// Re-checks coach dilemmas after adding this coach to the ignore list, then opens the coach
    /// negotiation screen. It falls back to the main screen when the coach is not found.
    /// </summary>
    private void ExitForNegotiationScreen()
    {
        PlayerData.ClearActiveDilemma();
        PlayerData.EventManager.CoachesToIgnore.Add(m_PersonID); // Make sure we only see it once!
        PlayerData.EventManager.CheckForCoachDilemmas();
        Coach coach = GetCoach(m_PersonID);
        if (coach != null)
        {
            Singleton<ScreenFlowManager>.Instance.ShowCoachNegotiationScreen(coach, true, true);
        }
        else
        {
            Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MAIN);
        }
    }

    /// <summary>
    /// Re-checks contract dilemmas, then opens the fighter negotiation screen. There is no screen
    /// change in this method when the fighter is not found.
    /// </summary>
    private void ExitForFighterNegotiationScreen()
    {
        PlayerData.ClearActiveDilemma();
        PlayerData.EventManager.CheckForContractDilemmas();
        PlayerFighterInfo info = GetFighter();
        if (info != null)
        {
            Singleton<ScreenFlowManager>.Instance.ShowFighterNegotiationScreen(info, true);
        }
    }

    /// <summary>
    /// These option terms are compared in SelectOption. IGNORE also serves as a switch case label,
    /// which requires a constant.
    /// </summary>
    private const string IGNORE = "Ignore";
    private const string ALLOW = "Allow";
    private const string RETIRAL_AGREE = "RetiralAgree";
    private const string RETIRAL_SUGGESTED_AGREE = "RetiralSuggestedAgree";
}
