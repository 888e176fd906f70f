/*
 * A screen that lists fight offers for one player fighter. SetFighter must run before Show: it
 * keeps the given offers or, if none are passed, asks PlayerData for a league-dependent number of
 * them. Show adds one scroll-list entry per offer, with each button bound to SelectOffer for its
 * index. SelectOffer books a BoutAgreement and passes it, with every offer, to the travel screen.
 * DeclineAll costs league reputation, sets a wait before the next offers, saves, and returns to
 * the main screen.
 */
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// The fights offered to one of the player's fighters; picking one books it and moves on to the travel options.

public class FightOffersScreen : ScreenBaseComponent
{
    /// <summary>
    /// Localisation terms for the scroll-list title and the decline-all footer button.
    /// </summary>
    public string m_TitleTag = "FightOffersTitle";
    public string m_DeclineAllTag = "FightOffersDeclineAll";

    public TextMeshProUGUI m_FighterName;
    public GameObject m_OfferPrefab;

    /// <summary>
    /// Null until SetFighter runs, and reset to null by DeclineAll.
    /// </summary>
    private PlayerFighterInfo m_Fighter;
    /// <summary>
    /// Never null once SetFighter has run, so Show and SelectOffer can read its Count directly.
    /// </summary>
    private List<FightOffer> m_Offers = new List<FightOffer>();

    public override bool SubMenu
    {
        get { return true; }
    }

    public override bool ShowDefaultScreenHeader
    {
        get { return false; }
    }

    public void SetFighter(PlayerFighterInfo fighter, List<FightOffer> existing)
    {
        m_Fighter = fighter;
        m_Offers = existing;

        // New offers are only generated when null is passed; a passed empty list is kept as it is.
        if (m_Fighter != null && m_Offers == null)
        {
            // The local league always offers one fight; other leagues use NumFightsToOffer, or 1
            // if the league is not found.
            int numFights = 1;
            if (m_Fighter.CurrentLeague != BalanceDatabase.GetLocalLeagueID())
            {
                FightLeague league = BalanceDatabase.FightLeagues.GetLeague(m_Fighter.CurrentLeague);
                if (league != null)
                {
                    numFights = league.NumFightsToOffer;
                }
            }

            m_Offers = PlayerData.GetFightOffers(m_Fighter, numFights);
        }

        if (m_Offers == null)
        {
            m_Offers = new List<FightOffer>();
        }
    }

    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);

        // Shows the shared scroll list under the title term, with the standard header layout.
        SharedScrollListManager.Show(m_TitleTag, false, EScrollRectConfig.WithStandardHeader, true);

        if (m_Fighter != null)
        {
            LocUtils.SetTranslatedStringOnUI(m_FighterName, m_Fighter.NameFull, true, false);

            // Entries are only added when a fighter is set.
            for (int i = 0; i < m_Offers.Count; ++i)
            {
                AddOfferEntry(i);
            }
        }

        // During the travel tutorial stages, the tutorial pointer aims down at the offer list.
        if (TutorialManager.Stage == TutorialStage.Travel || TutorialManager.Stage == TutorialStage.RecruitSecondFighter_Travel)
        {
            Singleton<TutorialPointerControl>.Instance.SetTargetForPointer(TutorialPointer.Down, SharedScrollListManager.ScrollRectTransform);
        }
    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);
        // The scroll list is shared, so it must be hidden along with this screen.
        SharedScrollListManager.Hide(true);
    }

    public override void SetupFooterButtons()
    {
        // Only a left-hand footer button is set up, and it runs DeclineAll.
        FooterButtonsControl.SetLHSButtonFull(m_DeclineAllTag, DeclineAll, ColourPaletteType.NEGATIVE_BUTTON);
    }

    private void AddOfferEntry(int index)
    {
        if (m_OfferPrefab != null && SharedScrollListManager.ContentHolder != null)
        {
            GameObject entryObj = SharedScrollListManager.AddNewEntryToList(ref m_OfferPrefab, "offer", true);
            if (entryObj != null)
            {
                FightOfferEntry entry = entryObj.GetComponent<FightOfferEntry>();
                if (entry != null)
                {
                    entry.SetFightOffer(m_Offers[index], m_Fighter);
                }

                Button button = entryObj.GetComponent<Button>();
                if (button != null)
                {
                    // Clears any listeners already on the button so that a click runs only this
                    // entry's SelectOffer.
                    button.onClick.RemoveAllListeners();
                    // The closure captures this call's own index parameter, so each entry selects
                    // its own offer.
                    button.onClick.AddListener(delegate
                    {
                        SelectOffer(index);
                    });
                }
            }
        }
    }

    public void SelectOffer(int index)
    {
        // Ignores stale or out-of-range indexes, and calls made before SetFighter.
        if (m_Fighter != null && index >= 0 && index < m_Offers.Count)
        {
            BoutAgreement agreement = new BoutAgreement(m_Fighter, m_Offers[index]);
            // The agreement is booked before the travel screen opens, and the travel screen is
            // given the whole offer list as well.
            PlayerData.AddBoutAgreement(agreement);

            TravelScreen travel = Singleton<ScreenFlowManager>.Instance.FindScreenBaseForScreen(EScreen.FIGHT_TRAVEL) as TravelScreen;
            if (travel != null)
            {
                travel.SetBoutAgreement(agreement, m_Offers);
            }
            Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.FIGHT_TRAVEL);
        }
    }

    public void DeclineAll()
    {
        if (m_Fighter != null && m_Offers.Count > 0)
        {
            // The default reputation change is -0.05 when the balance key is missing.
            PlayerData.ModifyLeagueReputation(m_Fighter.CurrentLeague,
                BalanceDatabase.GetMiscBalanceFloat(MiscBalanceKeyStrings.LEAGUE_REP_DECLINE_ALL_FIGHTS, -0.05f));

            // No more offers for this fighter for a while
            FightLeague league = BalanceDatabase.FightLeagues.GetLeague(m_Fighter.CurrentLeague);
            // Waits one month if the league is not found; otherwise the league decides.
            m_Fighter.MonthsToNextFightOffer = (league != null) ? league.GetMonthsToNextOffer() : 1;
            PlayerData.Save();
        }

        // The state is cleared even when nothing was declined, so the next Show lists no offers
        // until SetFighter runs again.
        m_Fighter = null;
        m_Offers = new List<FightOffer>();
        Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MAIN);
    }
}
