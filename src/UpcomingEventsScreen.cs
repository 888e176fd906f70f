/*
 * Fills the shared scroll list with the player's booked fights, either for the current month or,
 * when ShowAllFights is set, all of them with a month heading inserted whenever the month changes.
 * An empty list gets one placeholder entry whose text depends on the mode. Hiding the screen also
 * hides the shared list, and the single footer button returns to the main screen, advancing the
 * tutorial at the coach-hiring stage.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

public class UpcomingEventsScreen : ScreenBaseComponent
{
    public GameObject m_EventPrefab;
    public GameObject m_NoEventsPrefab;

    public string m_TitleTag = "UpcomingEventsTitleFormat";
    public string m_TitleTagAll = "UpcomingEventsTitleAll";
    public string m_NoEventsTag = "UpcomingEventsNoEvents";
    public string m_NoEventsAtAllTag = "UpcomingEventsNoEventsAtAll";
    public string m_ShowAllFightsHelpTextTag = "UpcomingEventsShowAll";

    public override bool ShowDefaultScreenHeader
    {
        get { return false; }
    }

    public override bool SubMenu
    {
        get { return true; }
    }

    /// <summary>
    /// Set before Show; it selects the title, the fight source, the placeholder text, the help text
    /// and the footer label.
    /// </summary>
    public bool ShowAllFights
    {
        set;
        get;
    }

    public override string HelpTextTag
    {
        get
        {
            if(ShowAllFights)
            {
                return m_ShowAllFightsHelpTextTag;
            }
            return base.HelpTextTag;
        }
    }

    /// <summary>
    /// Checks only the current month's bookings, whatever ShowAllFights is set to.
    /// </summary>
    public bool ShouldShow()
    {
        var bouts = PlayerData.GetBookedFightsForMonth();
        if (bouts != null && bouts.Count > 0)
        {
            return true;
        }
        return false;
    }

    public override void Show(EScreen screenReplacing)
    {
        base.Show(screenReplacing);

        // Only the month title is formatted with the current date; the all-fights title tag is
        // passed as is.
        string monthString = ShowAllFights ? m_TitleTagAll : LocUtils.GetTermTranslationWithParameters(m_TitleTag, new List<string>() { PlayerData.CurrentDateString() });
        SharedScrollListManager.Show(monthString, true, EScrollRectConfig.WithNoHeader);
        SharedScrollListManager.SetTitleStyle(TextStyleType.EVENT_TITLE);

        var bouts = ShowAllFights ? PlayerData.GetAllBookedFights() : PlayerData.GetBookedFightsForMonth();
        int length = bouts != null ? bouts.Count : 0;

        // Starts at -1 so that the first fight's month differs from it and gets a heading; after
        // that a heading appears whenever a fight's month differs from the last heading's month.
        int currentDateMonth = -1;

        if (length > 0)
        {
            for (int i = 0; i < length; ++i)
            {
                var curFight = bouts[i];
                // Null entries are skipped without touching the month tracking.
                if (curFight != null)
                {
                    //--- Add a divider if we're in the show all mode and its a new month
                    if (ShowAllFights && curFight.DateMonth != currentDateMonth)
                    {
                        string dateString = PlayerData.DateString(curFight.DateMonth, curFight.DateYear);

                        currentDateMonth = curFight.DateMonth;

                        SharedScrollListManager.AddTextLineToList(dateString);
                    }

                    //--- Add the fight
                    AddEntryForBout(bouts[i]);
                }
            }
        }
        else if (m_NoEventsPrefab != null)
        {
            // The placeholder needs an assigned prefab; with none, an empty list shows only the
            // title.
            GameObject entry = SharedScrollListManager.AddNewEntryToList(ref m_NoEventsPrefab, "noEvent");
            if (entry != null)
            {
                LineOfTextEntry lineOfText = entry.GetComponent<LineOfTextEntry>();
                if (lineOfText != null)
                {
                    lineOfText.SetText(ShowAllFights ? m_NoEventsAtAllTag : m_NoEventsTag);
                }
            }
        }
    }

    private void AddEntryForBout(BoutAgreement bout)
    {
        // Adds one row and hands it the bout, passing null as the second argument; nothing is
        // added if the prefab, the new entry or its UpcomingEventEntry is missing.
        if (bout != null && m_EventPrefab != null)
        {
            GameObject entry = SharedScrollListManager.AddNewEntryToList(ref m_EventPrefab, "event");
            if (entry != null)
            {
                var entryControl = entry.GetComponent<UpcomingEventEntry>();
                if (entryControl != null)
                {
                    entryControl.SetData(bout, null);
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
        // The label reads Back in all-fights mode and Next otherwise, but both call Exit.
        FooterButtonsControl.SetRHSButtonFull(ShowAllFights ? "Back" : "Next", Exit, ColourPaletteType.POSITIVE_BUTTON);
    }

    private void Exit()
    {
        if (TutorialManager.Stage == TutorialStage.HireCoach_AdvancingMonth)
        {
            TutorialManager.Advance();
        }

        ScreenFlowManager.Instance.ShowScreen(EScreen.MAIN);
    }
}
