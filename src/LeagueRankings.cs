/*
 * Shows the fighter rankings of one non-local league and weight class at a time, with prev/next
 * buttons stepping through leagues and a three-way option choosing the weight class. Show rebuilds
 * the league list sorted by descending SortOrder, records the largest NumFighters, resets both
 * indices and draws the first league. Ranking rows are created once, enough for the largest
 * league, and SetupDisplayedLeague refills them for each selection and hides rows beyond the shown
 * league's size. Hide empties the league and row lists so the next Show rebuilds them.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class LeagueRankings : ScreenBaseComponent
{
    public TMPro.TextMeshProUGUI m_LeagueName;
    public Button m_PrevButton;
    public Button m_NextButton;
    public TripleButtonOptionsContainer m_WeightClassOptions;
    public GameObject m_RankingPrefab;

    /// <summary>
    /// Leagues in display order; index 0 has the highest SortOrder.
    /// </summary>
    private List<Pair<int, FightLeague>> m_Leagues = new List<Pair<int, FightLeague>>();
    private List<RankingEntry> m_RankingEntries = new List<RankingEntry>();
    private int m_LeagueIndex;
    /// <summary>
    /// Row count needed for the largest league; rows are created once at this size.
    /// </summary>
    private int m_HighestNumFighters;

    /// <summary>
    /// The first three entries of PlayerData.WeightClasses, used for the option labels;
    /// m_WeightClassIndex itself indexes each league's Rankings directly.
    /// </summary>
    private WeightClassEnums[] m_WeightClasses = new WeightClassEnums[3];
    private int m_WeightClassIndex;

    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);
        foreach(KeyValuePair<int, FightLeague> league in BalanceDatabase.FightLeagues.Leagues)
        {
            if (league.Key != BalanceDatabase.GetLocalLeagueID())
            {
                m_Leagues.Add(new Pair<int, FightLeague>(league.Key, league.Value));

                //store our highest number of fighters
                if (league.Value.NumFighters > m_HighestNumFighters)
                {
                    m_HighestNumFighters = league.Value.NumFighters;
                }
            }
        }

        m_Leagues.Sort(
            (Pair<int,FightLeague> x, Pair<int,FightLeague>y)=>
            {
                // Descending order, because y is compared with x.
                return y.Second.SortOrder.CompareTo(x.Second.SortOrder);
            }
            );

        //Init Scrollview
        SharedScrollListManager.Show(string.Empty, false, EScrollRectConfig.LeagueRankings,true);

        List<string> weightClassList = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            m_WeightClasses[i] = PlayerData.WeightClasses[i];
            // Each label is the weight class name with Abbr appended, passed on to the option
            // container.
            weightClassList.Add(WeightClassNames.GetName(m_WeightClasses[i]) + "Abbr");
        }
        if(m_WeightClassOptions != null)
        {
            m_WeightClassOptions.m_CurrentSelected = 0;
            m_WeightClassOptions.SetData(string.Empty, weightClassList, true);
        }

        m_WeightClassIndex = 0;

        m_LeagueIndex = 0;

        // Index 0 disables prev; next stays enabled only when more than one league exists.
        RefreshButtons();
        SetupDisplayedLeague();
    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);
        m_Leagues.Clear();
        m_RankingEntries.Clear();
        SharedScrollListManager.Hide();
    }

    private void RefreshButtons()
    {
        SetButtonInteractable(m_PrevButton, (m_LeagueIndex > 0));
        SetButtonInteractable(m_NextButton, m_Leagues.Count > 0 && m_LeagueIndex < m_Leagues.Count - 1);
    }

    /// <summary>
    /// Stops at the last league, so calls past the end change nothing.
    /// </summary>
    public void AdvanceLeague()
    {
        if(m_LeagueIndex < m_Leagues.Count - 1)
        {
            m_LeagueIndex++;
            RefreshButtons();
            SetupDisplayedLeague();
        }
    }

    public void DecreaseLeague()
    {
        if(m_LeagueIndex > 0)
        {
            m_LeagueIndex--;
            RefreshButtons();
            SetupDisplayedLeague();
        }
    }

    /// <summary>
    /// Reads the option container's selection; the list is scrolled to the top and redrawn only
    /// when it differs from the weight class already shown.
    /// </summary>
    public void SelectWeightClass()
    {
        if(m_WeightClassOptions != null)
        {
            int option = m_WeightClassOptions.m_CurrentSelected;
            if(m_WeightClassIndex != option)
            {
                m_WeightClassIndex = option;
                SharedScrollListManager.ScrollToTop();
                //reload the rankings for the league
                SetupDisplayedLeague();
            }
        }
    }

    /// <summary>
    /// Creates m_HighestNumFighters rows; only rows carrying a RankingEntry are kept, so the list
    /// can end up shorter than that count. Even rows get PANEL_BACK and odd rows LIGHT_GRAY, e.g.
    /// rows 0, 1, 2 give PANEL_BACK, LIGHT_GRAY, PANEL_BACK.
    /// </summary>
    private void PopulateRankingEntries()
    {
        if(m_RankingPrefab != null && SharedScrollListManager.ContentHolder != null)
        {
            for(int i = 0; i < m_HighestNumFighters; i++)
            {
                GameObject go = SharedScrollListManager.AddNewEntryToList(ref m_RankingPrefab, "Ranking", true);
                if(go != null)
                {
                    RankingEntry entry = go.GetComponent<RankingEntry>();
                    if (entry != null)
                    {
                        m_RankingEntries.Add(entry);

                        //Alternate the colors to make easier to view them
                        PalleteSwapComponent palleteHolder = go.GetComponent<PalleteSwapComponent>();
                        if (palleteHolder != null)
                        {
                            palleteHolder.SetPaletteType(i % 2 == 1 ? ColourPaletteType.LIGHT_GRAY : ColourPaletteType.PANEL_BACK, false);
                        }
                    }
                }
            }
        }
    }

    private void SetupDisplayedLeague()
    {
        // Rows are built on the first draw after Show, since Hide empties the list.
        if(m_RankingEntries.Count == 0)
        {
            //Populate items
            PopulateRankingEntries();
        }

        Pair<int, FightLeague> league = m_Leagues[m_LeagueIndex];
        if(league != null)
        {
            League actualLeague = PlayerData.GetLeague(league.First);
            if(actualLeague != null)
            {
                // The weight-class index picks the rankings table, and rows follow its
                // FighterRankings order.
                LeagueFighterRankings rankings = actualLeague.Rankings[m_WeightClassIndex];
                if(rankings != null)
                {
                    bool includeInterimChamp = rankings.HasInterimChamp;
                    for(int i = 0; i<league.Second.NumFighters; i++)
                    {
                        RankingEntry entry = m_RankingEntries[i];
                        if(entry != null)
                        {
                            // A ranking without a Fighter object falls back to the player's
                            // fighter with that ID; if none is found the row is set with a null
                            // fighter.
                            Fighter fighter = rankings.FighterRankings[i].Fighter;
                            if(fighter == null)
                            {
                                //We can access the player data to get fighter info as they are in the league
                                PlayerFighterInfo playerFighter = PlayerData.GetFighter(rankings.FighterRankings[i].FighterID);
                                if (playerFighter != null)
                                {
                                    fighter = playerFighter.Fighter;
                                }
                            }

                            //In case we're viewing a lower league, activate ourselves on this refresh
                            entry.gameObject.SetActive(true);
                            entry.SetData(i, fighter, includeInterimChamp);
                        }
                    }

                    //for leagues that don't have as many fighters, ensure they're hidden
                    if(league.Second.NumFighters < m_HighestNumFighters)
                    {
                        // E.g. with a largest league of 20 and this one of 15, rows 15 to 19 are
                        // hidden.
                        for(int i = league.Second.NumFighters; i<m_HighestNumFighters; i++)
                        {
                            RankingEntry entry = m_RankingEntries[i];
                            if (entry != null)
                            {
                                entry.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }

            //Get the important league name out
            LocUtils.SetTranslatedStringOnUI(m_LeagueName, league.Second.Name);
        }
    }

    private void ExitToMain()
    {
        Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.MAIN);
    }

    public override void SetupFooterButtons()
    {
        // Back returns to the main screen.
        FooterButtonsControl.SetLHSButtonFull("Back",ExitToMain,ColourPaletteType.NEGATIVE_BUTTON);
    }
}
