/*
 * Lets the player pick cheap, medium or expensive tiers for travel, accommodation and cornermen on
 * a signed bout, shows the total against the fighter's show fee, and charges the chosen costs on
 * confirm. SetBoutAgreement must run before Show because it resolves the distance and travel data
 * that the option setups read; without that data those setups do nothing. Travel and accommodation
 * costs are cached per tier and looked up by each container's current selection, and the cornermen
 * cost is derived from their sum. Fighters with the travel perk are offered the top tiers at no
 * charge.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using I2.Loc;

public class TravelScreen : ScreenBaseComponent
{
    /// <summary>
    /// Each value's integer is used as the index into m_Options, so the containers there are
    /// expected in this order.
    /// </summary>
    private enum UITravelOptions
    {
        TravelCosts,
        AccomodationCosts,
        CoachingStaffCosts
    };

    public TextMeshProUGUI m_Title;
    public TextMeshProUGUI m_Location;
    public TextMeshProUGUI m_CurrentCost;
    public TextMeshProUGUI m_PerPerson;
    public TextMeshProUGUI m_FightFee;

    public TripleButtonOptionsContainer[] m_Options;

    public string m_ConfirmationTag = "TravelScreenConfirmButton";
    public string m_TravelCostTitle = "TravelCostTitle";
    public List<string> m_TravelCostFormatTags = new List<string>() { "TravelCostCheap", "TravelCostMedium", "TravelCostExpensive" };

    public string m_AccomodationCostTitle = "TravelAccomodationCostTitle";
    public List<string> m_AccomodationCostFormatTags = new List<string>() { "TravelAccomodationCostCheap", "TravelAccomodationCostMedium", "TravelAccomodationCostExpensive" };

    public string m_CornermenCostTitle = string.Empty;
    public List<string> m_CornermenCostFormatTags = new List<string>() { "TravelCornermenCostCheap", "TravelCornermenCostMedium", "TravelCornermenCostExpensive" };

    public string m_PerkLeagueTravelCost = "PerkLeagueTravelCost";

    public ColourPaletteType m_ProfitableCostColour = ColourPaletteType.SLIDER_FOREGROUND_POSITIVE;
    public ColourPaletteType m_UnprofitableCostColour = ColourPaletteType.SLIDER_FOREGROUND_NEGATIVE;

    /// <summary>
    /// Per-tier costs filled by the setup methods, indexed by a container's selected button, where
    /// index 0 holds the Cheap tier.
    /// </summary>
    private int[] m_TravelCosts = new int[3];
    private int[] m_AccomodationCosts = new int[3];
    private int[] m_CornermenCosts = new int[3];

    /// <summary>
    /// Set by SetBoutAgreement and cleared by Cleanup at the end of Back and Progress.
    /// </summary>
    private BoutAgreement m_Agreement;
    private TravelDataItem m_TravelData;
    private ETravelDistance m_Dist;
    private List<FightOffer> m_ExistingOffers;

    public override bool SubMenu
    {
        get { return true; }
    }

    /// <summary>
    /// Returns null when m_Options is too short for the option's index, and every caller skips its
    /// work on null.
    /// </summary>
    private TripleButtonOptionsContainer GetContainerForOption(UITravelOptions option)
    {
        int index = (int)option;
        if (m_Options.Length > index)
        {
            return m_Options[index];
        }

        return null;
    }

    /// <summary>
    /// Stores the agreement and the offer list that Back returns to, then resolves the distance
    /// from the agreement's location and region and the matching travel data. A null agreement
    /// leaves the previous distance and travel data in place.
    /// </summary>
    public void SetBoutAgreement(BoutAgreement agreement, List<FightOffer> offers)
    {
        m_Agreement = agreement;
        m_ExistingOffers = offers;

        if (m_Agreement != null)
        {
            string loc = m_Agreement.Location;
            // A property cannot be passed by ref, so the location is copied into a local first;
            // any change the lookup makes stays in that local.
            m_Dist = BalanceDatabase.Regions.GetDistanceToLocation(ref loc, m_Agreement.Region);
            m_TravelData = BalanceDatabase.TravelData.GetTravelData(m_Dist);
        }
    }

    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);

        SetLocationText();
        SetupTravelOptions();
        SetupAccomodationOptions();
        // Cornermen tiers are built from the current travel and accommodation costs, so those two
        // tables must be filled first.
        SetupCornermenOptions(true);

        // Totals and fee are written once all three containers hold data; CheckForTravelPerk runs
        // last because it changes selections and may open a modal on top.
        RefreshCostText();
        SetFightFee();
        CheckForTravelPerk();
    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);
        // Leaving the screen by any route advances the tutorial when it is at either travel stage.
        if ((TutorialManager.Stage == TutorialStage.Travel) ||
            (TutorialManager.Stage == TutorialStage.RecruitSecondFighter_Travel))
        {
            TutorialManager.Advance();
        }
    }

    private void Cleanup()
    {
        m_Agreement = null;
        m_ExistingOffers = null;
    }

    /// <summary>
    /// Returns to the same fighter's offer list and cancels the pending fight; Cleanup comes last
    /// because both calls still read m_Agreement.
    /// </summary>
    private void Back()
    {
        ScreenFlowManager.Instance.ShowFightOffers(m_Agreement.PlayersFighter, m_ExistingOffers);

        PlayerData.CancelNextFightForFighter(m_Agreement.PlayersFighterID);
        Cleanup();
    }

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetDoubleButtons("Back", m_ConfirmationTag, Back, Progress, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
    }

    private void SetLocationText()
    {
        if (m_Agreement != null)
        {
            LocUtils.SetTranslatedStringOnUI(m_Location, LocUtils.GetLocationString(m_Agreement.Location), true, false);
        }
    }

    /// <summary>
    /// With travel 100, accommodation 50 and the third cornermen tier, this is 100 + 50 + 450 =
    /// 600; the per-person figure below leaves out cornermen, giving 150.
    /// </summary>
    private int GetCurrentCost()
    {
        return GetCurrentTravelCosts() + GetCurrentHousingCosts() + GetCurrentCoachingCost();
    }

    private int GetCurrentCostPerPerson()
    {
        return GetCurrentTravelCosts() + GetCurrentHousingCosts();
    }

    /// <summary>
    /// Cornermen cost is (accommodation + travel) times the selected index plus one, so with 100
    /// and 50 the tiers cost 150, 300 and 450. A missing container or out-of-range selection
    /// returns the plain sum, the same as the first tier.
    /// </summary>
    private int GetCurrentCoachingCost()
    {
        int cost = GetCurrentHousingCosts() + GetCurrentTravelCosts();
        var container = GetContainerForOption(UITravelOptions.CoachingStaffCosts);
        if(container != null)
        {
            if(container.m_CurrentSelected < m_TravelCosts.Length)
            {
                cost = cost * (container.m_CurrentSelected + 1);
            }
        }

        return cost;
    }

    /// <summary>
    /// Looks up the cached cost for the selected tier; 0 when the container is missing or the
    /// selection is past the cached tiers. GetCurrentHousingCosts does the same for accommodation.
    /// </summary>
    private int GetCurrentTravelCosts()
    {
        int cost = 0;
        var container = GetContainerForOption(UITravelOptions.TravelCosts);
        if(container != null)
        {
            if(container.m_CurrentSelected < m_TravelCosts.Length)
            {
                cost += m_TravelCosts[container.m_CurrentSelected];
            }
        }

        return cost;
    }

    private int GetCurrentHousingCosts()
    {
        int cost = 0;
        var container = GetContainerForOption(UITravelOptions.AccomodationCosts);
        if(container != null)
        {
            if (container.m_CurrentSelected < m_AccomodationCosts.Length)
            {
                cost += m_AccomodationCosts[container.m_CurrentSelected];
            }
        }

        return cost;
    }

    /// <summary>
    /// Casts the selected index straight to ETravelCost; anything above 2 or a missing container
    /// falls back to Cheap.
    /// </summary>
    private ETravelCost GetSelectedOption(UITravelOptions travel_option)
    {
        var costs = ETravelCost.Cheap;
        var container = GetContainerForOption(travel_option);
        if (container != null)
        {
            if(container.m_CurrentSelected <= 2)
            {
                costs = (ETravelCost)container.m_CurrentSelected;
            }
        }

        return costs;
    }

    private void RefreshCostText()
    {
        int cost = GetCurrentCost();
        string cost_string = LocUtils.GetCostString(cost);
        if (m_CurrentCost != null)
        {
            var pallete_comp = m_CurrentCost.GetComponent<PalleteSwapComponent>();
            if (pallete_comp)
            {
                // The profitable colour needs the fee to be strictly greater than the cost, so a
                // fee of 600 against a cost of 600 shows the unprofitable colour. Without a
                // PalleteSwapComponent the text stays untinted.
                Color cost_col = pallete_comp.GetColour(GetFightFee() > cost ? m_ProfitableCostColour : m_UnprofitableCostColour);
                cost_string = Utils.WrapTextWithColorTags(cost_string, cost_col);
            }
        }

        LocUtils.SetTranslatedStringOnUI(m_CurrentCost, cost_string, true, false);
        LocUtils.SetTranslatedStringOnUI(m_PerPerson, LocUtils.GetCostString(GetCurrentCostPerPerson()), true, false);
    }

    private void SetFightFee()
    {
        LocUtils.SetTranslatedStringOnUI(m_FightFee, LocUtils.GetCostString(GetFightFee()), true, false);
    }

    /// <summary>
    /// Show fee for the fighter's card placement; 0 with no agreement or no matching fighter, which
    /// makes any non-negative cost show as unprofitable.
    /// </summary>
    private int GetFightFee()
    {
        if(m_Agreement != null)
        {
            var fighter = PlayerData.GetFighter(m_Agreement.PlayersFighterID);
            if(fighter != null)
            {
                return fighter.GetShowFee(m_Agreement.CardPlacement);
            }
        }
        return 0;
    }

    /// <summary>
    /// Builds one label per format tag with the tier's cost as its parameter, tier i being
    /// ETravelCost.Cheap plus i, and caches that cost at index i for the selection lookups. The
    /// accommodation setup below mirrors this.
    /// </summary>
    private void SetupTravelOptions()
    {
        var container = GetContainerForOption(UITravelOptions.TravelCosts);
        if(container != null && m_TravelData != null)
        {
            var data = new List<string>();
            for (int i = 0; i < m_TravelCostFormatTags.Count; ++i)
            {
                int cost = m_TravelData.GetTravelCost((ETravelCost)((int)ETravelCost.Cheap + i));

                string option_string = LocUtils.GetTermTranslationWithParameters(m_TravelCostFormatTags[i], new List<string>() { cost.ToString() });

                data.Add(option_string);
                m_TravelCosts[i] = cost;
            }

            container.SetData(m_TravelCostTitle, data);
        }
    }

    private void SetupAccomodationOptions()
    {
        var container = GetContainerForOption(UITravelOptions.AccomodationCosts);
        if (container != null && m_TravelData != null)
        {
            var data = new List<string>();

            for (int i = 0; i < m_AccomodationCostFormatTags.Count; ++i)
            {
                int cost = m_TravelData.GetAccommodationCost((ETravelCost)((int)ETravelCost.Cheap + i));

                string option_string = LocUtils.GetTermTranslationWithParameters(m_AccomodationCostFormatTags[i], new List<string>() { cost.ToString() });

                data.Add(option_string);
                m_AccomodationCosts[i] = cost;
            }

            container.SetData(m_AccomodationCostTitle, data);
        }
    }

    /// <summary>
    /// Cornermen labels are the raw format tags with no cost parameter; tier i costs the current
    /// travel plus accommodation total times i + 1. Show passes reset as true, RefreshCostings as
    /// false.
    /// </summary>
    private void SetupCornermenOptions(bool reset)
    {
        var container = GetContainerForOption(UITravelOptions.CoachingStaffCosts);
        if (container != null && m_TravelData != null)
        {
            var data = new List<string>();

            int cost = GetCurrentHousingCosts() + GetCurrentTravelCosts();

            for (int i = 0; i < m_TravelCostFormatTags.Count; ++i)
            {
                int option_cost = cost * (i + 1);

                data.Add(m_CornermenCostFormatTags[i]);
                m_CornermenCosts[i] = option_cost;
            }

            container.SetData(m_CornermenCostTitle, data, reset);
        }
    }

    /// <summary>
    /// Recomputes the totals and rebuilds the cornermen tiers from the current travel and
    /// accommodation selections.
    /// </summary>
    public void RefreshCostings()
    {
        RefreshCostText();
        SetupCornermenOptions(false);
    }

    /// <summary>
    /// Costs and tiers are written onto the agreement first, so each Spend charges exactly what the
    /// agreement records; Cleanup runs last because everything before it reads m_Agreement.
    /// </summary>
    private void Progress()
    {
        m_Agreement.AccomodationCost = GetCurrentHousingCosts();
        m_Agreement.CoachesCost = GetCurrentCoachingCost();
        m_Agreement.TravelCost = GetCurrentTravelCosts();

        m_Agreement.TravelOption = GetSelectedOption(UITravelOptions.TravelCosts);
        m_Agreement.AccomodationOption = GetSelectedOption(UITravelOptions.AccomodationCosts);
        m_Agreement.CoachesOption = GetSelectedOption(UITravelOptions.CoachingStaffCosts);
        m_Agreement.TravelDistance = m_Dist;

        PlayerData.Spend(EOutgoingsReason.TravelCost, m_Agreement.TravelCost);
        PlayerData.Spend(EOutgoingsReason.AccomodationCost, m_Agreement.AccomodationCost);
        PlayerData.Spend(EOutgoingsReason.ExtraCoachesCost, m_Agreement.CoachesCost);

        PlayerData.Save();
        TweetHelpers.TweetAboutSignedFight(m_Agreement);
        ScreenFlowManager.Instance.ShowScreen(EScreen.MAIN);

        Cleanup();
    }

    /// <summary>
    /// Records zero costs with every tier set to Expensive and spends nothing, then saves, tweets
    /// and returns to the main screen like Progress.
    /// </summary>
    public void ProgressFreeTravel()
    {
        m_Agreement.AccomodationCost = 0;
        m_Agreement.CoachesCost = 0;
        m_Agreement.TravelCost = 0;
        m_Agreement.TravelOption = ETravelCost.Expensive;
        m_Agreement.AccomodationOption = ETravelCost.Expensive;
        m_Agreement.CoachesOption = ETravelCost.Expensive;
        m_Agreement.TravelDistance = m_Dist;
        PlayerData.Save();
        TweetHelpers.TweetAboutSignedFight(m_Agreement);
        ScreenFlowManager.Instance.ShowScreen(EScreen.MAIN);
    }

    /// <summary>
    /// When the fighter has the travel perk, selects the third button in each container and
    /// refreshes, then shows a message naming the league, the fighter and the full top-tier cost;
    /// confirming calls ProgressFreeTravel.
    /// </summary>
    private void CheckForTravelPerk()
    {
        if (m_Agreement != null)
        {
            var fighter = PlayerData.GetFighter(m_Agreement.PlayersFighterID);
            if (fighter != null)
            {
                if (fighter.HasPerk(EPerk.Travel))
                {
                    var container = GetContainerForOption(UITravelOptions.AccomodationCosts);
                    if (container != null)
                    {
                        container.SelectButton(2);
                    }

                    container = GetContainerForOption(UITravelOptions.TravelCosts);
                    if (container != null)
                    {
                        container.SelectButton(2);
                    }

                    container = GetContainerForOption(UITravelOptions.CoachingStaffCosts);
                    if (container != null)
                    {
                        container.SelectButton(2);
                    }

                    RefreshCostings();

                    // Taken after RefreshCostings, so it reflects the top tiers just selected.
                    int cost = GetCurrentHousingCosts() + GetCurrentCoachingCost() + GetCurrentTravelCosts();

                    var replacements = new List<string>();
                    replacements.Add(BalanceDatabase.GetLeagueNameTranslated(m_Agreement.LeagueID));
                    replacements.Add(fighter.NameFull);
                    replacements.Add(cost.ToString());

                    var msgTerm = LocUtils.GetTermTranslationWithParameters(m_PerkLeagueTravelCost, replacements);
                    ModalWindow.ShowMessage(msgTerm, "Confirm", ProgressFreeTravel, false);
                }
            }
        }
    }
}
