/*
 * Shows reputation sliders in the shared scroll list in two views: the gym (gym reputation, then
 * fighter averages and a per-fighter breakdown) and leagues (the player's reputation in each
 * non-local league). Show builds the gym view and selects the first tab. ShowGym and ShowLeagues
 * hide the shared list and rebuild it, since each Populate method opens the list with its own
 * title. Rows are created by AddReputationSlider and AddTitleLine.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

public class ReputationScreen : ScreenBaseComponent
{
    public GameObject m_ReputationSliderPrefab;
    public GameObject m_LineOfTextPrefab;

    public string m_TitleTag = "RepScreenTitle";
    public string m_LeaguesTag = "RepScreenLeaguesListTitle";
    public string m_GymButtonTag = "RepScreenGymButton";
    public string m_LeagueButtonTag = "RepScreenLeagueButton";

    public string m_LeaguesTitle = "RepScreenLeaguesTitle";
    public string m_GymTitle = "RepScreenGymTitle";
    public string m_FightersTitle = "RepScreenFighterRepTitle";
    public string m_FighterPopularityTitle = "RepScreenFighterPopularityTitle";
    public string m_HappinessTitle = "RepScreenHappinessTitle";
    public string m_PopularityTitle = "RepScreenPopularityTitle";

    public string m_PopularitySubTitle = "Popularity";
    public string m_HappinessSubTitle = "Happiness";

    public string m_FighterBreakdownTitle = "RepScreenFighterBreakdownTitle";

    /// <summary>
    /// Appended to a league's name to form its localisation term.
    /// </summary>
    const string LEAGUE_FORMAT_POSTFIX = "RepFormat";

    public TripleButtonOptionsContainer m_Tabs;

    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);

        PopulateGym();
        if (m_Tabs != null)
        {
            m_Tabs.SelectButton(0);
        }
    }

    void PopulateGym()
    {
        SharedScrollListManager.Show(m_TitleTag, false, EScrollRectConfig.ReputationScreen, true);
        AddReputationSlider(m_GymTitle, PlayerData.GetGymReputation());
        // Average and per-fighter sliders are skipped when the player has no fighters, leaving
        // only the gym slider.
        if (PlayerData.Fighters.Count > 0)
        {
            AddReputationSlider(m_FightersTitle, PlayerData.AverageFighterHappiness);
            AddReputationSlider(m_FighterPopularityTitle, PlayerData.AverageFighterPopularity);
            AddTitleLine(m_FighterBreakdownTitle);

            List<PlayerFighterInfo> fighters = PlayerData.Fighters;
            for (int i = 0; i < fighters.Count; i++)
            {
                // Each fighter adds a name line, then a happiness slider and a popularity slider,
                // in that order.
                AddTitleLine(fighters[i].NameFull);
                AddReputationSlider(m_HappinessSubTitle, fighters[i].Happiness);
                AddReputationSlider(m_PopularitySubTitle, fighters[i].Popularity);
            }
        }
    }

    void PopulateLeagues()
    {
        SharedScrollListManager.Show(m_LeaguesTitle, false, EScrollRectConfig.ReputationScreen, true);
        foreach (var leaguePair in BalanceDatabase.FightLeagues.Leagues)
        {
            // The local league is skipped, as is any league the player has no League record for.
            if (leaguePair.Key != BalanceDatabase.FightLeagues.GetLocalLeagueID())
            {
                League league = PlayerData.GetLeague(leaguePair.Key);
                if (league != null)
                {
                    AddReputationSlider(leaguePair.Value.Name + LEAGUE_FORMAT_POSTFIX, league.Reputation);
                }
            }
        }
    }

    /// <summary>
    /// A row is skipped when the prefab or list holder is missing, and left unfilled when the new
    /// entry has no ReputationSlider.
    /// </summary>
    void AddReputationSlider(string title, float zeroToOneValue)
    {
        if (null != m_ReputationSliderPrefab &&
            null != SharedScrollListManager.ContentHolder)
        {
            GameObject newEntry = SharedScrollListManager.AddNewEntryToList(ref m_ReputationSliderPrefab, "slider", true);
            if (null != newEntry)
            {
                ReputationSlider slider = newEntry.GetComponent<ReputationSlider>();
                if (null != slider)
                {
                    slider.SetValues(title, zeroToOneValue);
                }
            }
        }
    }

    void AddTitleLine(string titleTerm)
    {
        if (null != m_LineOfTextPrefab &&
            null != SharedScrollListManager.ContentHolder)
        {
            GameObject newEntry = SharedScrollListManager.AddNewEntryToList(ref m_LineOfTextPrefab, "title", true);
            if (null != newEntry)
            {
                LineOfTextEntry entry = newEntry.GetComponent<LineOfTextEntry>();
                if (null != entry)
                {
                    entry.SetText(titleTerm);
                }
            }
        }
    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);

        SharedScrollListManager.Hide(true);
    }

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetLHSButtonFull("Back", Exit, ColourPaletteType.NEGATIVE_BUTTON);
    }

    public void ShowLeagues()
    {
        SharedScrollListManager.Hide(true);
        PopulateLeagues();
    }

    /// <summary>
    /// Unlike ShowLeagues, this also re-applies the footer buttons.
    /// </summary>
    public void ShowGym()
    {
        SharedScrollListManager.Hide(true);
        PopulateGym();
        SetupFooterButtons();
    }

    void Exit()
    {
        Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MAIN);
    }
}
