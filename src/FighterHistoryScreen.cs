/*
 * Lists a fighter's past fights in the shared scroll list. SetFighter stores the fighter; Show
 * titles the list, fills the header and adds one row for each history entry in the player data;
 * Hide closes the list and clears the fighter. Because Hide clears the fighter, SetFighter must be
 * called before every Show, or the list stays empty.
 */
using UnityEngine;

using TMPro;
using System.Collections.Generic;

using I2.Loc;

public class FighterHistoryScreen : ScreenBaseComponent
{
    public FighterHeader m_FighterHeader;

    public GameObject m_FightPrefab;

    private PlayerFighterInfo m_Fighter;

    public string m_TitleTag = "FighterHistoryTitle";

    public override bool ShowDefaultScreenHeader
    {
        get
        {
            return false;
        }
    }

    public override bool SubMenu
    {
        get
        {
            return true;
        }
    }

    public void SetFighter(PlayerFighterInfo fighter)
    {
        m_Fighter = fighter;
    }

    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);

        SharedScrollListManager.Show(m_TitleTag, true, EScrollRectConfig.WithPersonHeader);

        if (m_Fighter != null)
        {
            if (m_FighterHeader != null)
            {
                m_FighterHeader.SetFighter(m_Fighter, true);
            }

            PopulateHistory();
        }
    }

    public override void Hide(EScreen screenReplacingThis)
    {
        base.Hide(screenReplacingThis);

        SharedScrollListManager.Hide();

        m_Fighter = null;
    }

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetLHSButtonFull("Back", BackToDetails, ColourPaletteType.NEGATIVE_BUTTON);
    }

    private void BackToDetails()
    {
        // m_Fighter is read as an argument before the call, so the details screen receives the
        // fighter even if this screen's Hide clears it during the transition.
        ScreenFlowManager.Instance.ShowFighterDetailsScreen(m_Fighter, false, true);
    }

    private void PopulateHistory()
    {
        if (m_Fighter != null)
        {
            // Entries come from the player data, looked up by the fighter's ID, and are added in
            // list order.
            List<FighterHistoryEntry> history = PlayerData.GetHistoryForFighter(m_Fighter.Fighter.ID);
            for (int i = 0; i < history.Count; i++)
            {
                AddEntry(history[i]);
            }
        }
    }

    private void AddEntry(FighterHistoryEntry entry)
    {
        if (entry != null)
        {
            // Each row is created from the prefab by the shared list. Null entries and rows
            // without a FighterHistoricalFight are skipped, and every row is given the fighter's
            // current weight class.
            GameObject newChild = SharedScrollListManager.AddNewEntryToList(ref m_FightPrefab, "offer");

            if (newChild != null)
            {
                FighterHistoricalFight fight = newChild.GetComponent<FighterHistoricalFight>();
                if (fight != null)
                {
                    fight.SetEntry(entry, m_Fighter.Fighter.WeightClass);
                }
            }
        }
    }
}
